using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Describes a Job to be played in Grand Class Melee.
    /// </summary>
    public class Job
    {
        #region Fields and Properties

        string name;
        /// <summary>
        /// The Name of the job.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Jobs is the identifier enum, unlike this Job class.
        /// </summary>
        Jobs jobID;
        /// <summary>
        /// An ID corresponding to Job.
        /// </summary>
        public Jobs JobID
        {
            get { return jobID; }
            set { jobID = value; }
        }

        Texture2D image;
        /// <summary>
        /// Portrait of the job.
        /// </summary>
        public Texture2D Image
        {
            get { return image; }
            set { image = value; }
        }

        Personality personality;
        /// <summary>
        /// A description of the character's playstyle.
        /// </summary>
        public Personality Personality
        {
            get { return personality; }
            set { personality = value; }
        }

        int stamina;
        /// <summary>
        /// The stamina rating of the Job.
        /// </summary>
        public int Stamina
        {
            get { return stamina; }
            set { stamina = value; }
        }

        int speed;
        /// <summary>
        /// The speed rating of the Job.
        /// </summary>
        public int Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        Ability ability;
        /// <summary>
        /// The information of the Job's Ability.
        /// <see cref="Ability"/>
        /// </summary>
        public Ability Ability
        {
            get { return ability; }
            set { ability = value; }
        }

        /// <summary>
        /// NextJobs lists the jobs that can follow this one; it is never null after either
        /// constructor.
        /// </summary>
        Jobs[] nextJobs;
        /// <summary>
        /// An array of the Jobs that follow the current Job.
        /// </summary>
        public Jobs[] NextJobs
        {
            get { return nextJobs; }
            set { nextJobs = value; }
        }

        Weapon weapon;
        /// <summary>
        /// The equipped weapon of the current character.
        /// <see cref="Weapon"/>
        /// </summary>
        public Weapon Weapon
        {
            get { return weapon; }
            set { weapon = value; }
        }
        #endregion
        #region GameSound
        GameSound sound;
        /// <summary>
        /// The taunt the job makes.
        /// </summary>
        public GameSound GameSound
        {
            get { return sound; }
            set { sound = value; }
        }
        #endregion

        /// <summary>
        /// Constructor for the Job Class.
        /// </summary>
        public Job(string name, Jobs JobID, Personality personality, int stamina,
            int speed, Weapon weapon, Ability ability, params Jobs[] nextJobs)
        {
            // The setters store values as given; there is no range check on stamina or speed.
            Name = name;
            this.JobID = JobID;
            this.Personality = personality;
            Stamina = stamina;
            Speed = speed;
            this.Ability = ability;
            // With params, a call that passes no follow-up jobs gets an empty array, not null.
            this.NextJobs = nextJobs;
            this.Weapon = weapon;
        }

        /// <summary>
        /// Default, mostly never used constructor for an empty job.
        /// </summary>
        public Job() :
            this("", Jobs.NoJob, Personality.Melee, 0, 0, Weapon.Sword, new Ability(), new Jobs[0])
        {
        }
    }
}
