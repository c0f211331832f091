/*
 * Models one fighter during a round: its job, two abilities, stats, statuses and the sprites that
 * show them, advanced once per frame. StartRound must run before Update or Draw, since it builds
 * the sprites, the status list and both stat-change lists they use. Input-side methods (tryMove,
 * tryAttack, tryDash, BeginCasting, DoTechnique, TryParry, Struck) set CharacterState, the three
 * availability flags and a moveTimer/moveVector pair. Update counts every timer down by the
 * frame's milliseconds, applies status effects, moves the sprite and returns states to Idle as
 * their timers run out. Attack and Speed are recomputed on each read, and Draw renders everything
 * from the same shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    /// <summary>
    /// Most int timers below hold milliseconds and are counted down in Update. A value above zero
    /// means the matching effect or state is still running.
    /// </summary>
    public class Character
    {
        protected ScreenManager screenManager;
        /// <summary>
        /// Source of the other fighters that auras reach, of the shared effect list that
        /// projectiles go into, and of the isPlaying team table that picks the ring colour.
        /// </summary>
        protected CharacterManager characterManager;
        protected SoundManager soundManager;
        protected ImageManager imageManager;
        /// <summary>
        /// Picks the start corner, the team ring, and the slot other fighters use for their
        /// per-player aura timers.
        /// </summary>
        PlayerIndex playerIndex;
        /// <summary>
        /// Seeded in the main constructor and used to pick Teleport destinations. Resurrect uses
        /// its own unseeded Random instead.
        /// </summary>
        Random random;

        /// <summary>
        /// Set by holyStrike, jump and leap. While true, the shadow keeps its own Y, terrain and
        /// aura speed effects are skipped, the weapon is hidden and the body is drawn raised by
        /// height.
        /// </summary>
        bool leaping;
        /// <summary>
        /// Cleared when an attack, dash or idle transition ends; this class never sets it to true.
        /// </summary>
        public bool hasHit = false;

        /// <summary>
        /// The job's own ability. ability2 is the one passed to StartRound.
        /// </summary>
        Ability ability1;
        Ability ability2;
        /// <summary>
        /// The ability chosen by BeginCasting, activated when castTimer runs out in Update.
        /// </summary>
        Ability castingAbility;

        /// <summary>
        /// Holds the real CharacterState, Position, Direction and colour. Several properties below
        /// only forward to it, so they need StartRound to have created it.
        /// </summary>
        PlayerSprite playerSprite;
        WeaponSprite weaponSprite;

        /// <summary>
        /// Set by DoTechnique. It picks the per-frame behaviour while in PhysicalAbility, decides
        /// whether a whirlwind is drawn, and is read by CanBeParried.
        /// </summary>
        Technique currentTechnique;

        int score;
        /// <summary>
        /// Base attack. StartRound sets it to 2, and the end of every attack, dash or technique
        /// sets it back to 2.
        /// </summary>
        int attack;
        /// <summary>
        /// Current hit points, capped at stamina by heals. Damage in ChangeStat has no lower clamp,
        /// so it can fall below zero.
        /// </summary>
        int health;
        /// <summary>
        /// Maximum hit points. It starts equal to health at job.Stamina.
        /// </summary>
        int stamina;

        /// <summary>
        /// Base speed from the job, in hundredths. The Speed property divides it by 100.
        /// </summary>
        float speed;

        Job job;

        /// <summary>
        /// While above zero, Update moves Position by moveVector times 3 times Speed each frame.
        /// tryMove refreshes it to 40 or 80 ms, so movement stops shortly after input stops.
        /// </summary>
        int moveTimer;
        /// <summary>
        /// Time left in FinishCast before Update returns to Idle.
        /// </summary>
        int finishCastTimer;
        /// <summary>
        /// A 200 ms cooldown started when a dash ends. It blocks tryDash and multiplies Speed by
        /// 0.4 while it runs.
        /// </summary>
        int dashTimer;
        /// <summary>
        /// Remaining cast time in the Casting state. tryMove, tryAttack, tryDash, parries and hits
        /// all zero it.
        /// </summary>
        int castTimer;
        /// <summary>
        /// After Heroism's shield is spent, time until Update grants a new OneAttackImmune.
        /// </summary>
        int heroTimer = 0;
        /// <summary>
        /// Interval for HealingAura's self-heal, reset to 4000 ms after each heal.
        /// </summary>
        int healingTimer = 0;
        /// <summary>
        /// Set to 500 ms by a permanent Speed change; Draw floats the speed icon while it runs.
        /// powerTimer does the same for Attack.
        /// </summary>
        int speedTimer = 0;
        int powerTimer = 0;
        /// <summary>
        /// Ability cooldowns. An ability is ready when its timer is at or below zero. Update keeps
        /// counting past zero until the value reaches -250 or lower, which is also the value
        /// StartRound sets.
        /// </summary>
        int coolDownTimer1;
        int coolDownTimer2;
        /// <summary>
        /// Duration of knockback in Struck, of recoil in Parry, and of the slide a dead body makes
        /// when hit.
        /// </summary>
        int struckTimer;
        /// <summary>
        /// Post-hit invulnerability. Struck is ignored while it is above zero, and Draw flickers
        /// the sprite.
        /// </summary>
        int blinkingTimer;
        /// <summary>
        /// How long Draw shows the hallowed blow effect; hallowedBlow sets it to 80 ms.
        /// </summary>
        int blowTimer = 0;
        /// <summary>
        /// Total length of the running technique. When it is no longer positive, the
        /// PhysicalAbility branch in Update ends the technique.
        /// </summary>
        int physicalAbilityTimer1;
        /// <summary>
        /// Per-technique sub-timer: the whirlwind turn interval, or the phase clock for HolyStrike.
        /// jump and leap hold it at zero so their arc step runs every frame.
        /// </summary>
        int physicalAbilityTimer2;

        /// <summary>
        /// Direction and size of the current displacement. Its scale depends on the state: times 3
        /// times Speed under moveTimer, times 8 per frame while struck, times 6 when dead or
        /// recoiling from a parry.
        /// </summary>
        Vector2 moveVector;

        /// <summary>
        /// Arrows still queued by AddArrow. Update fires one whenever arrowShotTimer has run out
        /// and counts this down.
        /// </summary>
        int arrowsToShoot;
        int arrowShotTimer;
        /// <summary>
        /// Stat changes carried by every arrow fired from the current queue.
        /// </summary>
        StatChange[] arrowStatChange;

        /// <summary>
        /// Raw availability flags. The public properties also check state and stun statuses, so
        /// read those rather than these.
        /// </summary>
        bool moveAvailable;
        bool castAvailable;
        bool attackAvailable;
        /// <summary>
        /// Whether the hit being taken grants invulnerability. When the knockback ends, Update
        /// turns it into an 800 ms blinkingTimer.
        /// </summary>
        bool blinking;

        /// <summary>
        /// A facing change asked for while movement was locked. Update applies it once
        /// moveAvailable is true again.
        /// </summary>
        Direction? nextDirection;

        public bool IsCastingPrimary { get { return isCastingPrimary; } }
        /// <summary>
        /// Which slot's cooldown is started when the current cast activates.
        /// </summary>
        bool isCastingPrimary;

        /// <summary>
        /// Terrain flags that are public and set from outside this class. Water takes priority over
        /// grass in Speed.
        /// </summary>
        public bool isGrass = false;
        public bool isWater = false;
        /// <summary>
        /// Becomes true in Update once the terrain ripple sprite exists; StartRound clears it. It
        /// also gates the WildWalker bonuses in Attack and Speed.
        /// </summary>
        public bool isAnimation = false;

        /// <summary>
        /// Cooldown in seconds stored by BeginCasting, already halved under Halftime. It becomes
        /// milliseconds when the cast activates.
        /// </summary>
        double cooldown;

        /// <summary>
        /// Looping movement sound. Update pauses it when moveTimer has run out and plays it again
        /// while moving.
        /// </summary>
        SoundEffectInstance movingSound;

        Path path;

        /// <summary>
        /// Stat changes with a duration, removed when they expire or are cured.
        /// </summary>
        List<TimedStat> timedStatChanges;
        /// <summary>
        /// Changes added with duration 0. Only StartRound clears this list. Both lists are folded
        /// into Attack and Speed on every read.
        /// </summary>
        List<TimedStat> perminantStatChanges;

        /// <summary>
        /// The icon chosen by Update from the status list by a fixed priority. Draw shows it above
        /// the head.
        /// </summary>
        Sprite statusSprite;
        Sprite auraSprite;
        /// <summary>
        /// Grass or water ripple drawn at the feet once the character first stands on such terrain.
        /// </summary>
        Sprite waterGrass;
        /// <summary>
        /// Short-lived aura or flash shown until buffTimer runs out, after which Update sets it
        /// back to null.
        /// </summary>
        Sprite buffSprite;
        Sprite healSprite;
        Sprite speedSprite;
        Sprite powerSprite;
        Sprite whirlwindSprite;
        Sprite castFlashSprite;
        /// <summary>
        /// Drawn centred on the character while blowTimer runs.
        /// </summary>
        DirectionalSprite hallowedBlowSpirte;

        /// <summary>
        /// False means Update should choose the status icon again. It is cleared whenever statuses
        /// are removed or the shield is spent.
        /// </summary>
        bool hasSprite = false;
        /// <summary>
        /// Once set, the aura sprite stays until StartRound or Resurrect clears the flag.
        /// </summary>
        bool hasAuraSprite = false;

        /// <summary>
        /// Lifetime of buffSprite in milliseconds.
        /// </summary>
        int buffTimer;

        StatusList statusList;

        public SoundEffectInstance MovingSound
        {
            get { return movingSound; }
            set { movingSound = value; }
        }

        public bool CastAvailable
        {
            get
            {
                // Casting needs the raw flag plus a state that is not dead, dying, struck,
                // finishing a cast or dashing. Stun and Selfstun both block it.
                return CharacterState != CharacterState.Dead &&
                       CharacterState != CharacterState.Dying &&
                       CharacterState != CharacterState.Struck &&
                       CharacterState != CharacterState.FinishCast &&
                       CharacterState != CharacterState.Dash &&
                       castAvailable &&
                       !StatusList.Contains(Status.Stun) &&
                       !StatusList.Contains(Status.Selfstun);
            }
        }

        public bool Leaping
        {
            get
            {
                return leaping;
            }
        }

        /// <summary>
        /// If set, it replaces weaponSprite when a physical ability ends and is then cleared.
        /// </summary>
        WeaponSprite tempWeapon;

        public Technique CurrentTechnique
        {
            get { return currentTechnique; }
        }

        /// <summary>
        /// HolyAura time accumulated against each enemy, one slot per PlayerIndex. Each slot resets
        /// to zero when that enemy leaves range or is hit.
        /// </summary>
        int auraTimer1;
        int auraTimer2;
        int auraTimer3;
        int auraTimer4;

        /// <summary>
        /// Drives the rising heal icon, which is set to 500 ms whenever a heal lands below maximum.
        /// </summary>
        int healTimer;
        /// <summary>
        /// Cast flash length, set to half the cast time in milliseconds.
        /// </summary>
        int castFlashTimer;

        /// <summary>
        /// HealingAura time accumulated for each ally, one slot per PlayerIndex.
        /// </summary>
        int healingauraTimer1;
        int healingauraTimer2;
        int healingauraTimer3;
        int healingauraTimer4;

        /// <summary>
        /// Set each frame by an enemy's SlowAura, cleared when out of its range or when that enemy
        /// starts dying. It multiplies Speed by 0.75.
        /// </summary>
        public bool isSlowedByAura;

        /// <summary>
        /// Vertical draw offset during a jump or leap. Negative values lift the sprite because Draw
        /// adds it to Y.
        /// </summary>
        public float height;

        public Job Job
        {
            get { return job; }
            set { job = value; }
        }

        public Path Path
        {
            get { return path; }
            set { path = value; }
        }

        public Ability PrimaryAbility
        {
            get { return ability1; }
            set { ability1 = value; }
        }

        public Ability SecondaryAbility
        {
            get { return ability2; }
            set { ability2 = value; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public int Health
        {
            get { return health; }
            set { health = value; }
        }

        public int Stamina
        {
            get { return stamina; }
            set { stamina = value; }
        }

        public WeaponSprite WeaponSprite
        {
            get { return weaponSprite; }
        }

        /// <summary>
        /// StartRound appends the primary ability each round; this class never clears the list.
        /// </summary>
        public List<Ability> PreviousAbility = new List<Ability>();

        public PlayerIndex PlayerNumber
        {
            get { return playerIndex; }
        }

        /// <summary>
        /// Stored on the player sprite, so reading or writing it before StartRound has nothing to
        /// forward to.
        /// </summary>
        public CharacterState CharacterState
        {
            get { return playerSprite.CharacterState; }
            set { playerSprite.CharacterState = value; }
        }

        public PlayerSprite PlayerSprite
        {
            get { return playerSprite; }
        }

        public int StruckTimer
        {
            get { return struckTimer; }
        }

        public int CastTimer
        {
            get { return castTimer; }
        }

        public int CoolDownTimer1
        {
            get { return coolDownTimer1; }
            set { coolDownTimer1 = value; }
        }

        public int CoolDownTimer2
        {
            get { return coolDownTimer2; }
            set { coolDownTimer2 = value; }
        }

        public int Attack
        {
            get
            {
                // Multipliers scale only the base attack; flat additions are added afterwards.
                // Example: base 2, ExtraAttack at full health (+2), and a timed Attack multiplier
                // of 1.5 give (int)(2 × 1.5 + 2) = 5.
                double addition = 0;
                double multiplier = 1;
                if (statusList.Contains(Status.ExtraAttack))
                {
                    // ExtraAttack counts only while health is at or above stamina, which means at
                    // full health.
                    if (health >= stamina)
                    {
                        addition += 2;
                    }
                }
                // WildWalker only adds while the terrain ripple exists, that is, after the
                // character has touched grass or water.
                if (statusList.Contains(Status.WildWalker) && isAnimation)
                {
                    addition += 2;
                }
                foreach (TimedStat tS in timedStatChanges)
                {
                    if (tS.Stat == Stat.Attack)
                    {
                        if (tS.IsMultiply) multiplier *= tS.Amount;
                        else addition += tS.Amount;
                    }
                }
                foreach (TimedStat tS in perminantStatChanges)
                {
                    if (tS.Stat == Stat.Attack)
                    {
                        if (tS.IsMultiply) multiplier *= tS.Amount;
                        else addition += tS.Amount;
                    }
                }
                // The cast to int truncates, so 2 × 1.25 + 0 = 2.5 gives 2.
                return (int)((attack * multiplier) + addition);
            }
            set { attack = value; }
        }

        public double Speed
        {
            get
            {
                // The result is a multiplier on the 3 pixels per frame that Update moves. Example:
                // job speed 100 on water, without WeatherImmune, while strafing gives 1 × 0.85 ×
                // 0.7 = 0.595.
                double addition = 0;
                double multiplier = 1;
                if (CharacterState == CharacterState.Strafing)
                {
                    multiplier *= 0.85;
                }
                // The dash cooldown that follows each dash slows the character to 40% for its 200
                // ms.
                if (dashTimer > 0)
                {
                    multiplier *= 0.4;
                }
                // While airborne, the water, grass, WildWalker and slow-aura terms are skipped;
                // strafing, dash and stat changes still apply.
                if (!leaping)
                {
                    if (!statusList.Contains(Status.WeatherImmune))
                    {
                        if (isWater) multiplier *= 0.7;
                        else if (isGrass) multiplier *= 0.85;
                    }
                    if (statusList.Contains(Status.WildWalker) && isAnimation)
                    {
                        multiplier *= 2;
                    }
                    if (isSlowedByAura)
                    {
                        multiplier *= 0.75;
                    }
                }
                foreach (TimedStat tS in timedStatChanges)
                {
                    if (tS.Stat == Stat.Speed)
                    {
                        if (tS.IsMultiply) multiplier *= tS.Amount;
                        else addition += tS.Amount;
                    }
                }
                foreach (TimedStat tS in perminantStatChanges)
                {
                    if (tS.Stat == Stat.Speed)
                    {
                        if (tS.IsMultiply) multiplier *= tS.Amount;
                        else addition += tS.Amount;
                    }
                }
                // Flat speed additions are also in hundredths. The result is clamped to the range
                // 0.25 to 3, so base 200 with WildWalker (4.0) is read as 3.
                return Math.Max(Math.Min(((speed / 100f) * multiplier) + (addition / 100), 3), 0.25);
            }
        }

        public Vector2 Position
        {
            get { return PlayerSprite.Position; }
            set { PlayerSprite.Position = value; }
        }

        public Vector2 ShadowPosition
        {
            get { return PlayerSprite.ShadowPosition; }
            set { playerSprite.ShadowPosition = value; }
        }

        public Vector2 MiddlePosition
        {
            get 
            {
                // The getter returns the centre of the sprite rectangle using integer halves. The
                // setter writes the given value to Position unchanged.
                Rectangle rectangle = PlayerSprite.Rectangle;
                return new Vector2(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
            }
            set { PlayerSprite.Position = value; }
        }

        public Direction Direction
        {
            get { return playerSprite.Direction; }
            // The weapon's facing is kept in step with the body's, so the sprites must exist
            // before this setter is used.
            set 
            {
                playerSprite.Direction = value;
                weaponSprite.Direction = value;
            }
        }

        public Direction? NextDirection
        {
            get
            {
                if (nextDirection.HasValue) return nextDirection.Value;
                else return null;
            }
            set
            {
                nextDirection = value;
            }
        }

        public Color Color
        {
            get { return playerSprite.color; }
            set { playerSprite.color = value; }
        }

        public StatusList StatusList
        {
            get { return statusList; }
        }

        public bool AttackAvailable
        {
            // Selfstun blocks attacks and casting but not movement; Stun blocks all three.
            get { return attackAvailable && !statusList.Contains(Status.Stun) && !statusList.Contains(Status.Selfstun); }
        }

        public bool MoveAvailable
        {
            // Only Stun blocks movement; Selfstun does not.
            get { return moveAvailable && !statusList.Contains(Status.Stun); }
        }

        public bool CanBeParried
        {
            // Parrying is refused only during HolyStrike while its phase timer, which holyStrike
            // starts at 540, has not dropped below zero.
            get { return ! (currentTechnique == Technique.HolyStrike && physicalAbilityTimer2 >= 0); }
        }

        public Character(ScreenManager screenManager, PlayerIndex playerNumber, Path path, int seed)
        {
            // Caches the managers and seeds the Teleport random source. StartRound must still run
            // before the first Update or Draw.
            this.screenManager = screenManager;
            this.characterManager = screenManager.CharacterManager;
            this.soundManager = screenManager.SoundManager;
            this.imageManager = screenManager.ImageManager;
            this.playerIndex = playerNumber;
            this.random = new Random(seed);
            this.path = path;
        }

        public Character()
        {
            // Leaves the managers and sprites unset; only Path gets a value.
            path = Path.None;
        }

        public void StartRound(Job job, Ability ability2)
        {
            // Resets all per-round state. The order matters: the sprites are created before the
            // Direction setter and Position are used further down.
            ability1 = job.Ability;
            this.ability2 = ability2;
            height = 0;
            movingSound = null;
            // Frames 5, 9 and 8 of the status sheet are the heal, speed and power pop-ups that
            // Draw floats upward.
            healSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 5, new Point(20, 20), 4);
            speedSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 9, new Point(20, 20), 4);
            powerSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 8, new Point(20, 20), 4);
            castFlashSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.CastFlash), new Point(77, 51), 4);
            whirlwindSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.Whirlwind), new Point(87, 87), 4);
            hallowedBlowSpirte = new DirectionalSprite(imageManager.GetEffectTexture(EffectTexture.HallowedBlow),new Point(98,98), 4);
            // Aura accumulators restart so a new round does not inherit partial progress toward a
            // hit or heal.
            auraTimer4 = auraTimer3 = auraTimer2 = auraTimer1 = 0;
            healingauraTimer4 = healingauraTimer3 = healingauraTimer2 = healingauraTimer1 = 0;
            castFlashTimer = 0;
            isSlowedByAura = isAnimation = leaping = false;
            buffSprite = auraSprite = statusSprite = null;
            isGrass = isWater = hasSprite = hasAuraSprite = false;
            tempWeapon = null;
            powerTimer = healingTimer = blowTimer = speedTimer = 0;
            // Fresh lists drop every status and stat change from the previous round.
            statusList = new StatusList();
            timedStatChanges = new List<TimedStat>();
            perminantStatChanges = new List<TimedStat>();

            this.job = job;

            // Empty slots are filled with a blank Ability, so later reads of Name and Trigger have
            // an object to work on.
            if (PrimaryAbility == null)
                PrimaryAbility = new Ability();

            if (SecondaryAbility == null)
                SecondaryAbility = new Ability();

            // A Gale in either slot adds WeatherImmune, which removes the water and grass slowdown
            // in Speed. Gale in both slots adds it twice.
            if (PrimaryAbility.Name == "Gale")
                statusList.Add(new TimedStatus(Status.WeatherImmune, 0));

            if (SecondaryAbility.Name == "Gale")
                statusList.Add(new TimedStatus(Status.WeatherImmune, 0));

            // A placeholder until BeginCasting picks a real ability.
            castingAbility = new Ability();
            weaponSprite = new WeaponSprite(imageManager.GetWeaponTexture(this.Job.Weapon));
            playerSprite = new PlayerSprite(screenManager, job.Image);
            playerSprite.shadow = imageManager.GetEffectTexture(EffectTexture.Shadow);

            // isPlaying holds a 1-based team number for each player, so 1 picks blue and 4 picks
            // yellow. Any other value leaves teamring unset.
            switch (characterManager.isPlaying[(int)playerIndex]-1)
            {
                case 0:
                    playerSprite.teamring = imageManager.GetEffectTexture(EffectTexture.BlueRing);
                    break;
                case 1:
                    playerSprite.teamring = imageManager.GetEffectTexture(EffectTexture.RedRing);
                    break;
                case 2:
                    playerSprite.teamring = imageManager.GetEffectTexture(EffectTexture.GreenRing);
                    break;
                case 3:
                    playerSprite.teamring = imageManager.GetEffectTexture(EffectTexture.YellowRing);
                    break;
            }
            //Changing the starting deploy position of the character depending on playerID: player 1 top left, player 2 top right,
            //player 3 bottom left and player 4 bottom right


            Vector2 startPosition = Vector2.Zero;
            // The right-hand corners sit 350 px in from the window width, and the bottom corners
            // sit 170 px up from its height.
            switch (PlayerNumber)
            {
                case PlayerIndex.One:
                    startPosition = new Vector2(300, 120);
                    this.Direction = Direction.down;
                    break;
                case PlayerIndex.Two:
                    startPosition = new Vector2(screenManager.windowWidth - 350, 120);
                    this.Direction = Direction.down;
                    break;
                case PlayerIndex.Three:
                    startPosition = new Vector2(300, screenManager.windowHeight - 170);
                    this.Direction = Direction.up;
                    break;
                case PlayerIndex.Four:
                    startPosition = new Vector2(screenManager.windowWidth - 350, screenManager.windowHeight - 170);
                    this.Direction = Direction.up;
                    break;
            }

            Position = startPosition;
            // Depth is the start Y as a fraction of the window height; for example, 120 in a 720
            // px window gives about 0.167.
            playerSprite.Depth = startPosition.Y / screenManager.windowHeight;

            // Each round begins at full health, with the cap equal to the job's stamina.
            health = job.Stamina;
            stamina = job.Stamina;
            speed = job.Speed;
            attack = 2;

            // Passive abilities are activated once per round here. The bool tells Activate which
            // slot is firing.
            if (PrimaryAbility.Trigger == Trigger.Passive)
                PrimaryAbility.Activate(playerIndex, characterManager, true);
            if (SecondaryAbility.Trigger == Trigger.Passive)
                SecondaryAbility.Activate(playerIndex, characterManager, false);

            // Statuses granted by the passives above are already in statusList when the character
            // becomes able to act.
            attackAvailable = castAvailable = moveAvailable = true;

            CharacterState = CharacterState.Idle;

            struckTimer = castTimer = blinkingTimer = 0;

            nextDirection = null;

            // Both cooldowns start at the -250 floor, so both abilities are ready at once.
            coolDownTimer1 = coolDownTimer2 = -250;
            PreviousAbility.Add(PrimaryAbility);
        }

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            // Effect sprites animate every frame even when hidden, so their timers only gate
            // drawing.
            healSprite.Update(gameTime);
            speedSprite.Update(gameTime);
            powerSprite.Update(gameTime);
            castFlashSprite.Update(gameTime);
            whirlwindSprite.Update(gameTime);

            hallowedBlowSpirte.Update(gameTime);

            if (auraSprite != null)
                auraSprite.Update(gameTime);
            // Integer milliseconds of this frame, used by every timer below. Movement, by
            // contrast, is per frame and not scaled by this.
            int elapsedTime = gameTime.ElapsedGameTime.Milliseconds;

            if (blinkingTimer > 0)
                blinkingTimer -= elapsedTime;

            if (castFlashTimer > 0)
                castFlashTimer -= elapsedTime;

            if (buffTimer > 0)
                buffTimer -= elapsedTime;
            if (moveTimer > 0)
                moveTimer -= elapsedTime;

            if (healTimer > 0)
                healTimer -= elapsedTime;

            // Cooldowns keep counting below zero until they reach the floor, unlike the other
            // timers, which stop once they are no longer positive.
            if (coolDownTimer1 > -250)
                coolDownTimer1 -= elapsedTime;
            if (coolDownTimer2 > -250)
                coolDownTimer2 -= elapsedTime;

            if (finishCastTimer > 0)
                finishCastTimer -= elapsedTime;

            if (dashTimer > 0)
                dashTimer -= elapsedTime;

            if (heroTimer > 0)
                heroTimer -= elapsedTime;

            if (blowTimer > 0)
                blowTimer -= elapsedTime;

            if (healingTimer > 0)
                healingTimer -= elapsedTime;

            if (speedTimer > 0)
                speedTimer -= elapsedTime;

            if (powerTimer > 0)
                powerTimer -= elapsedTime;

            if (physicalAbilityTimer1 > 0)
                physicalAbilityTimer1 -= elapsedTime;
            if (physicalAbilityTimer2 > 0)
                physicalAbilityTimer2 -= elapsedTime;

            if (arrowShotTimer > 0)
                arrowShotTimer-=elapsedTime;

            // Timed stat changes to drop are collected here and removed after the tick loop,
            // because a List cannot be changed inside its own foreach. Curenegative adds to this
            // list too.
            List<TimedStat> removeStats = new List<TimedStat>();

            if (statusList.Count > 0)
            {
                // Resurrect fires only once the character is fully Dead, not while Dying. It
                // removes itself, clears both icons and revives at a random spot with half of
                // maximum health; for example, stamina 7 gives 3.
                if (statusList.Contains(Status.Resurrect))
                {
                    if (CharacterState == CharacterState.Dead)
                    {
                        statusList.Remove(Status.Resurrect);
                        statusSprite = null;
                        hasSprite = hasAuraSprite = false;
                        Random rand = new Random();
                        Position = new Vector2(rand.Next(clientBounds.Width), rand.Next(0, clientBounds.Height));
                        Health = stamina / 2;
                        Live();
                        soundManager.PlaySound(GameSound.Buff3);
                    }
                }

                // All remaining status effects are skipped while dead.
                if (CharacterState != CharacterState.Dead)
                {
                    // Heroism grants a fresh OneAttackImmune once heroTimer has run out.
                    // ChangeStat spends the shield and restarts heroTimer.
                    if (statusList.Contains(Status.Heroism))
                    {
                        if (!statusList.Contains(Status.OneAttackImmune))
                        {
                            if (heroTimer <= 0)
                            {

                                statusList.Add(new TimedStatus(Status.OneAttackImmune, 0));
                                soundManager.PlaySound(GameSound.Buff2);
                                hasSprite = false;
                            }
                        }
                    }

                    // Self-heal of 1 point every 4000 ms, paused while dying. The icon shows only
                    // if health was below maximum before the heal.
                    if (statusList.Contains(Status.HealingAura))
                    {
                        if (healingTimer <= 0 && CharacterState != CharacterState.Dying)
                        {
                            if (Health < stamina) healTimer = 500;
                            health = Math.Min(health + 1, stamina);
                            healingTimer = 4000;
                        }
                    }

                    // Curenegative removes every Stun and itself, and queues every timed stat
                    // change whose amount is zero or negative for removal after the tick loop.
                    if (statusList.Contains(Status.Curenegative))
                    {
                        statusList.RemoveAll(Status.Stun);
                        statusList.RemoveAll(Status.Curenegative);
                        hasSprite = false;
                        foreach (TimedStat tS in timedStatChanges)
                        {
                            if (tS.Amount <= 0)
                            {
                                removeStats.Add(tS);
                            }
                        }
                    }

                    // A Worm Hole in either slot resets the other slot's cooldown to zero. The
                    // Worm Hole sprite is shown for 360 ms.
                    if (statusList.Contains(Status.Cooldownfinish))
                    {
                        statusList.Remove(Status.Cooldownfinish);
                        if (PrimaryAbility.Name=="Worm Hole") coolDownTimer2 = 0;
                        if (SecondaryAbility.Name == "Worm Hole") coolDownTimer1 = 0;

                        buffSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.WormHole), new Point(64, 64), 6);
                        buffTimer = 6 * 60;
                    }

                    // Leaves a smoke effect at the old centre, then redraws random points inside
                    // the client bounds until one is more than 200 px from the current Position.
                    if (statusList.Contains(Status.Teleport))
                    {
                        characterManager.EffectList.Add(new Effect(imageManager.GetEffectTexture(EffectTexture.SmokeyGroundExplosion), new Point(92, 60), 5,
                            MiddlePosition, Vector2.Zero, 0, true));
                        statusList.Remove(Status.Teleport);
                        Vector2 newPosition = new Vector2(random.Next(clientBounds.Width),random.Next(clientBounds.Height));
                        while (Vector2.Distance(newPosition, Position) <= 200)
                            newPosition = new Vector2(random.Next(clientBounds.Width), random.Next(clientBounds.Height));
                        Position = newPosition;
                    }

                    // Sets strong weather blowing the way the character faces and shows the Gale
                    // sprite for 360 ms.
                    if (statusList.Contains(Status.WeatherChange))
                    {
                        statusList.Remove(Status.WeatherChange);
                        screenManager.weather = WeatherStrength.Strong;
                        screenManager.weatherDirection = Direction;
                        buffSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.Gale), new Point(64, 64), 6);
                        buffTimer = 6 * 60;
                    }

                    // Moves Position 150 px along the facing direction. The Shift effect is placed
                    // 15 px below the start centre and faced the same way.
                    if (statusList.Contains(Status.Blink))
                    {
                        statusList.Remove(Status.Blink);
                        Effect shiftEffect = new Effect(imageManager.GetEffectTexture(EffectTexture.Shift), new Point(255, 255), 5,
                            new Vector2(MiddlePosition.X, MiddlePosition.Y + 15), Vector2.Zero, 0, true);
                        shiftEffect.Direction = Direction;
                        characterManager.EffectList.Add(shiftEffect);
                        Vector2 newPosition = Position;
                        switch (Direction)
                        {
                            case Direction.down:
                                newPosition.Y += 150;
                                break;
                            case Direction.up:
                                newPosition.Y -= 150;
                                break;
                            case Direction.right:
                                newPosition.X += 150;
                                break;
                            case Direction.left:
                                newPosition.X -= 150;
                                break;
                        }
                        Position = newPosition;
                    }

                    // Each enemy that stays within 175 px collects time; at 2000 ms it takes a
                    // 1-point magical, blinking hit and its timer restarts. At 16 ms frames that
                    // is 125 frames in range.
                    if (statusList.Contains(Status.HolyAura))
                    {
                        foreach (Character c in characterManager.EnemyCharacters(PlayerNumber))
                        {
                            // The four per-player fields are copied into t and written back
                            // afterwards, because they are separate fields rather than an array.
                            int t = 0;
                            switch (c.PlayerNumber)
                            {
                                case PlayerIndex.One:
                                    t = auraTimer1;
                                    break;
                                case PlayerIndex.Two:
                                    t = auraTimer2;
                                    break;
                                case PlayerIndex.Three:
                                    t = auraTimer3;
                                    break;
                                case PlayerIndex.Four:
                                    t = auraTimer4;
                                    break;
                            }
                            float distance = Vector2.Distance(c.Position, Position);
                            // Struck may refuse the hit (for example while the target blinks), but
                            // the timer still restarts.
                            if (distance <= 175)
                            {
                                t+=elapsedTime;
                                if (t >= 2000)
                                {
                                    t = 0;
                                    c.Struck(Vector2.Zero, Stat.Health, 0, -1, false, true,true);
                                }
                            }
                            else t = 0;
                            switch (c.PlayerNumber)
                            {
                                case PlayerIndex.One:
                                    auraTimer1 = t;
                                    break;
                                case PlayerIndex.Two:
                                    auraTimer2 = t;
                                    break;
                                case PlayerIndex.Three:
                                    auraTimer3 = t;
                                    break;
                                case PlayerIndex.Four:
                                    auraTimer4 = t;
                                    break;
                            }
                        }
                    }
                    // Allies other than this character that are alive and within 175 px gain 1
                    // health for every 4000 ms they stay in range.
                    if (statusList.Contains(Status.HealingAura))
                    {
                        foreach (Character c in characterManager.FriendlyCharacters(PlayerNumber))
                        {
                            if (c != this && c.CharacterState != CharacterState.Dead && c.CharacterState != CharacterState.Dying)
                            {
                                int t = 0;
                                switch (c.PlayerNumber)
                                {
                                    case PlayerIndex.One:
                                        t = healingauraTimer1;
                                        break;
                                    case PlayerIndex.Two:
                                        t = healingauraTimer2;
                                        break;
                                    case PlayerIndex.Three:
                                        t = healingauraTimer3;
                                        break;
                                    case PlayerIndex.Four:
                                        t = healingauraTimer4;
                                        break;
                                }
                                float distance = Vector2.Distance(c.Position, Position);
                                if (distance <= 175)
                                {
                                    t+=elapsedTime;
                                    if (t >= 4000)
                                    {
                                        t = 0;
                                        // Heals through the ally's fields directly, capped at its
                                        // maximum. The ally's heal icon shows only if it is still
                                        // below maximum afterwards.
                                        c.Health = Math.Min(c.health + 1, c.stamina);
                                        if (c.Health < c.stamina) c.healTimer = 500;
                                    }
                                }
                                else t = 0;
                                switch (c.PlayerNumber)
                                {
                                    case PlayerIndex.One:
                                        healingauraTimer1 = t;
                                        break;
                                    case PlayerIndex.Two:
                                        healingauraTimer2 = t;
                                        break;
                                    case PlayerIndex.Three:
                                        healingauraTimer3 = t;
                                        break;
                                    case PlayerIndex.Four:
                                        healingauraTimer4 = t;
                                        break;
                                }
                            }
                        }
                    }
                    // Marks each enemy as slowed or not every frame. While this character is Dying
                    // the loop is skipped, and tryDie clears the flags.
                    if (statusList.Contains(Status.SlowAura))
                    {
                        if (CharacterState != CharacterState.Dying)
                        {
                            foreach (Character c in characterManager.EnemyCharacters(PlayerNumber))
                            {
                                float distance = Vector2.Distance(c.Position, Position);
                                if (distance <= 175) c.isSlowedByAura = true;
                                else c.isSlowedByAura = false;
                            }
                        }
                    }
                }
            }

            foreach (TimedStat tS in timedStatChanges)
            {
                // A Health change with a duration ticks 1 point at a time, every |Duration /
                // Amount| seconds, with Count tracking ticks done. Example: Duration 3, Amount -3
                // gives a tick each 1000 ms, at 1000, 2000 and 3000 ms of its timer.
                tS.Update(elapsedTime);
                if (tS.Stat == Stat.Health)
                {
                    // These ticks write Health directly, so the damage reductions in ChangeStat do
                    // not apply to them.
                    if (tS.Timer >= Math.Abs(((tS.Duration/tS.Amount) * (tS.Count + 1))) * 1000) 
                    {
                        if (tS.Amount > 0)
                        {
                            if (Health < stamina) healTimer = 500;
                            Health = Math.Min(Health + 1, Stamina);
                        }
                        else Health = Math.Max(Health - 1, 0);
                        tS.Count += 1;
                    }
                }
                if (tS.DurationOver) removeStats.Add(tS);
            }
            foreach (TimedStat tS in removeStats)
            {
                timedStatChanges.Remove(tS);
            }

            List<TimedStatus> removeStatus = new List<TimedStatus>();

            // Only statuses marked ToUpdate age and expire. Removing any status clears hasSprite
            // so the icon is chosen again.
            foreach (TimedStatus tS in statusList.statusList)
            {
                if (tS.ToUpdate)
                {
                    tS.Update(gameTime.ElapsedGameTime.Milliseconds);
                    if (tS.DurationOver)
                        removeStatus.Add(tS);
                }
            }
            foreach (TimedStatus tS in removeStatus)
            {
                statusList.statusList.Remove(tS);
                hasSprite = false;
            }

            // Knockback pushes 8 × moveVector per frame until struckTimer runs out. The character
            // then dies if health is zero or below; otherwise it returns to Idle, starting 800 ms
            // of invulnerability if the hit was a blinking one.
            if (CharacterState == CharacterState.Struck)
            {
                if (struckTimer > 0)
                {
                    struckTimer -= elapsedTime;
                    Position = Position + moveVector * 8;
                }
                else
                {
                    if (health <= 0)
                        tryDie();
                    else
                    {
                        if (blinking)
                            blinkingTimer = 800;
                        CharacterState = CharacterState.Idle;
                        moveAvailable = true;
                        castAvailable = true;
                        attackAvailable = true;
                    }
                }
            }

            if (moveTimer > 0)
            {
                // Frame-based step: with Speed 1 and moveVector (1,0), each frame moves 3 px
                // right. While airborne the shadow follows only this X part.
                Position = Position + moveVector * (float)(3 * Speed);
                if (leaping)
                {
                    Vector2 v = new Vector2(moveVector.X * (float)(3 * Speed),0);
                    playerSprite.ShadowPosition += v;

                }
            }
            else
            {
                // tryIdle itself refuses in Casting, FinishCast, Dash and PhysicalAbility, and
                // while movement is locked.
                tryIdle();
            }

            if (moveAvailable && nextDirection.HasValue)
            {
                // A facing change queued while locked is applied at the first frame movement is
                // free again.
                Direction = (Direction)nextDirection;
                nextDirection = null;
            }

            // On the ground the shadow sits under the body. Airborne, only X is synced, and the
            // technique branch below moves the shadow's Y.
            if (!leaping)
            {
                ShadowPosition = Position;
            }
            else
            {
                ShadowPosition = new Vector2(Position.X, ShadowPosition.Y);
            }


            weaponSprite.Direction = Direction;

            if (movingSound != null)
            {
                if (! (moveTimer > 0))
                    movingSound.Pause();
                else if (movingSound.State != SoundState.Playing)
                    movingSound.Play();
            }

            // A hit on a dead body only starts a 120 ms slide of 6 × moveVector per frame.
            if (CharacterState == CharacterState.Dead)
            {
                if(struckTimer>0)
                {
                    struckTimer -= elapsedTime;
                    Position = Position + moveVector * 6;
                }
            }

            // Parry recoil moves only in the last 120 ms of struckTimer: a 200 ms parry stands
            // still for 80 ms, then slides. With KnockbackImmune, the 60 ms parry has a zero
            // vector.
            if (CharacterState == CharacterState.Parry)
            {
                if (struckTimer > 0)
                {
                    struckTimer -= elapsedTime;
                    if (struckTimer < 120)
                        Position += moveVector * 6;
                }
                else
                {
                    CharacterState = CharacterState.Idle;
                    moveAvailable = true;
                    castAvailable = true;
                    attackAvailable = true;
                }
            }

            // An attack ends when the body animation reports Done. A Slash-triggered ability then
            // begins casting, with the primary slot checked first.
            if (CharacterState == CharacterState.Attacking)
            {
                if (PlayerSprite.Done)
                {
                    attackAvailable = true;
                    moveAvailable = true;
                    castAvailable = true;
                    CharacterState = CharacterState.Idle;
                    hasHit = false;
                    attack = 2;
                    if (PrimaryAbility.Trigger == Trigger.Slash)
                        PrimaryAbility.BeginCasting(PlayerNumber, characterManager, true);
                    else if (SecondaryAbility.Trigger == Trigger.Slash)
                        SecondaryAbility.BeginCasting(PlayerNumber, characterManager, false);
                }
            }

            if (CharacterState == CharacterState.Dash)
            {
                // The dash ends when its 200 ms of movement run out. It then fires the same Slash
                // trigger as an attack and starts the dash cooldown.
                if (moveTimer <= 0)
                {
                    attackAvailable = true;
                    moveAvailable = true;
                    castAvailable = true;
                    CharacterState = CharacterState.Idle;
                    attack = 2;
                    hasHit = false;
                    if (PrimaryAbility.Trigger == Trigger.Slash)
                        PrimaryAbility.BeginCasting(PlayerNumber, characterManager, true);
                    else if (SecondaryAbility.Trigger == Trigger.Slash)
                        SecondaryAbility.BeginCasting(PlayerNumber, characterManager, false);
                    dashTimer = 200;
                }
            }

            if (CharacterState == CharacterState.Casting)
            {
                // Movement is freed during the cast once the 120 ms slide from BeginCasting ends,
                // but any tryMove with a direction abandons the cast.
                if (castTimer > 0)
                {
                    castTimer -= elapsedTime;
                    if (moveTimer <= 0) moveAvailable = true;
                }
                else
                {
                    {
                        castAvailable = false;
                        attackAvailable = false;

                        // The cast requires castingAbility to be a CastableAbility; any other type
                        // would throw an InvalidCastException here.
                        CastableAbility cA = (CastableAbility)castingAbility;
                        // The flash lasts half the cast time; for example, Casttime 2 gives 1000
                        // ms.
                        castFlashTimer = (int)(cA.Casttime * 500);

                        CharacterState = CharacterState.FinishCast;
                        // Activate runs before FinishCastTime is read, and the slot's cooldown is
                        // converted from seconds to milliseconds.
                        castingAbility.Activate(playerIndex, characterManager, isCastingPrimary);
                        finishCastTimer = castingAbility.FinishCastTime;

                        if (isCastingPrimary)
                        {
                            coolDownTimer1 = (int)(cooldown * 1000);
                        }
                        else
                        {
                            coolDownTimer2 = (int)(cooldown * 1000);
                        }
                    }
                }
            }

            if (CharacterState == CharacterState.FinishCast)
            {
                // FinishCast always returns to Idle with all actions unlocked when its timer runs
                // out.
                if (finishCastTimer <= 0)
                {
                    CharacterState = CharacterState.Idle;
                    castAvailable = true;
                    attackAvailable = true;
                    moveAvailable = true;
                }
            }
            playerSprite.Update(gameTime, clientBounds);
            // The weapon is anchored 3 px above the body centre and only animates while attacking.
            weaponSprite.Position = new Vector2(MiddlePosition.X, MiddlePosition.Y - 3);
            if (CharacterState == CharacterState.Attacking)
                weaponSprite.Update(gameTime);

            if (buffSprite!=null)
            {
                buffSprite.Update(gameTime);
                if (buffTimer<=0)
                {
                    buffSprite = null;
                }
            }

            // The first matching status in this order wins: DamageHalf, ReflectDamage, Resurrect,
            // OneAttackImmune or NoDamage (same frame), KnockbackImmune, Stun, Selfstun. With none
            // of these, hasSprite stays false and the check repeats next frame.
            if (!hasSprite)
            {
                if (StatusList.Count > 0)
                {
                    hasSprite = true;
                    if (StatusList.Contains(Status.DamageHalf))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 6, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.ReflectDamage))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 7, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.Resurrect))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 0, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.OneAttackImmune))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 4, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.NoDamage))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 4, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.KnockbackImmune))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 1, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.Stun))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 2, new Point(20, 20), 4);
                    else if (StatusList.Contains(Status.Selfstun))
                        statusSprite = new Sprite(imageManager.GetMenuTexture(MenuTexture.statuses), 3, new Point(20, 20), 4);
                    else
                        hasSprite = false;
                }
            }

            // Aura priority is HolyAura, then HealingAura, then SlowAura. The frame of 352 px
            // matches the 175 px reach used above.
            if (!hasAuraSprite)
            {
                if (StatusList.Count > 0)
                {
                    hasAuraSprite = true;
                    if (StatusList.Contains(Status.HolyAura))
                        auraSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.HolyAura), 0, new Point(352, 352), 4);
                    else if (StatusList.Contains(Status.HealingAura))
                        auraSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.HealingAura), 0, new Point(352, 352), 4);
                    else if (StatusList.Contains(Status.SlowAura))
                        auraSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.SlowAura), 0, new Point(352, 352), 4);
                    else
                        hasAuraSprite = false;
                }
            }

            // The red aura is rebuilt every slowed frame with a 50 ms life, so it vanishes soon
            // after the character leaves the slow aura.
            if (isSlowedByAura)
            {
                buffSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.RedAura), new Point(64, 64), 6, 40);
                buffTimer = 1 * 50;
            }

            if (hasSprite)
            {
                statusSprite.Update(gameTime);
            }

            if (CharacterState == CharacterState.PhysicalAbility)
            {
                if (physicalAbilityTimer1 > 0)
                {
                    switch (currentTechnique)
                    {
                        case Technique.Whirlwind:
                        case Technique.GreaterWhirlwind:
                            // Every 25 ms the facing steps down, left, up, right. The first turn
                            // comes 13 ms in, from the value the whirlwind methods set.
                            if (physicalAbilityTimer2 <= 0)
                            {
                                physicalAbilityTimer2 = 25;
                                Direction = Turn(Direction);
                            }
                            break;
                        case Technique.Jump:
                            if (physicalAbilityTimer2 <= 0)
                            {
                                // Height follows a per-frame arc: with 500 ms left the step is -6
                                // (rising), at 250 ms it is 0, at 0 ms it is +6. The sprite
                                // therefore goes up and comes back to about where it started.
                                height += (-12 * physicalAbilityTimer1 / 500f) + 6;
                                Vector2 v = new Vector2(0, moveVector.Y * (float)(3 * Speed));
                                playerSprite.ShadowPosition += v;
                                // Holding the sub-timer at zero makes this step run every frame
                                // for the whole jump.
                                physicalAbilityTimer2 = 0;
                            }
                            break;
                        case Technique.Leap:
                            if (physicalAbilityTimer2 <= 0)
                            {
                                // Same arc as Jump, stretched over 750 ms, so the step is zero at
                                // 375 ms left.
                                height += (-12 * physicalAbilityTimer1 / 750f) + 6;
                                Vector2 v = new Vector2(0, moveVector.Y * (float)(3 * Speed));
                                playerSprite.ShadowPosition += v;
                                physicalAbilityTimer2 = 0;
                            }
                            break;
                        case Technique.HolyStrike:
                            // During the first 300 ms (sub-timer from 540 down to 240), timer1
                            // runs from 400 to 100 and the Y step moves from -4 to +4, a small
                            // hop.
                            if (physicalAbilityTimer2 >= 240)
                            {
                                Position = new Vector2(Position.X, Position.Y + ((-8 * (physicalAbilityTimer1 - 100) / 300f) + 4));
                                Vector2 v = new Vector2(0, moveVector.Y * (float)(3 * Speed));
                                playerSprite.ShadowPosition += v;
                            }
                            else
                            {
                                // Once the hop is over, every frame of the remaining time forces
                                // an attack and spawns a lunge projectile.
                                forceAttack();
                                Vector2 middle = MiddlePosition;
                                switch (Direction)
                                {
                                    case Direction.down:
                                        // The lunge starts two sprite lengths plus 10 px ahead of
                                        // the centre.
                                        middle.Y += PlayerSprite.Rectangle.Height * 2 + 10;
                                        break;
                                    case Direction.up:
                                        middle.Y -= PlayerSprite.Rectangle.Height * 2 + 10;
                                        break;
                                    case Direction.right:
                                        middle.X += PlayerSprite.Rectangle.Width * 2 + 10;
                                        break;
                                    case Direction.left:
                                        middle.X -= PlayerSprite.Rectangle.Width * 2 + 10;
                                        break;
                                }
                                StatChange[] damage = new StatChange[1] { new StatChange(Stat.Health, 2,false) };
                                ProjectileEffect holyStrike = new ProjectileEffect(damage, Target.Enemy, PlayerNumber, imageManager.GetProjectileTexture(ProjectileTexture.Lunge), new Point(79, 79), 5,
                                    middle, moveVector/100, 300,false,ProjectileTexture.Lunge);
                                holyStrike.Direction = Direction;
                                soundManager.PlaySound(GameSound.Fire2);
                                characterManager.EffectList.Add(holyStrike);
                            }
                            break;
                    }
                }
                else
                {
                    // Jump and Leap end by landing: a ground-pound projectile with one Health
                    // change of 2 goes at the body centre, and height returns to zero.
                    if (currentTechnique==Technique.Jump||currentTechnique==Technique.Leap)
                    {
                        soundManager.PlaySound(GameSound.Land);
                        StatChange[] damage = new StatChange[1] { new StatChange(Stat.Health, 2,false) };
                        ProjectileEffect groundPound = new ProjectileEffect(damage, Target.Enemy, PlayerNumber, imageManager.GetProjectileTexture(ProjectileTexture.GroundPound), new Point(87, 66), 4,
                                    MiddlePosition, moveVector / 100, 240, false, ProjectileTexture.GroundPound);
                        characterManager.EffectList.Add(groundPound);
                        height = 0;
                    }
                    // Every technique ends here, unlocking all actions and restoring the base
                    // attack of 2.
                    attackAvailable = true;
                    moveAvailable = true;
                    castAvailable = true;
                    CharacterState = CharacterState.Idle;
                    if (tempWeapon != null) weaponSprite = tempWeapon;
                    tempWeapon = null;
                    attack = 2;
                    leaping = false;
                }
            }
            else leaping = false;

            if (arrowsToShoot > 0 && arrowShotTimer <= 0)
            {
                // Each arrow locks the character in FinishCast for 240 ms, and the next arrow
                // waits the same 240 ms.
                CharacterState = CharacterState.FinishCast;
                finishCastTimer = 240;
                arrowShotTimer = 240;
                Vector2 startingPos = MiddlePosition;
                // This local shadows the field, so firing does not change the character's own
                // movement.
                Vector2 moveVector = Vector2.Zero;
                int frameCount = 2;
                int arrowDuration = 600 ;
                Point frameSize = new Point(25, 25);
                float arrowSpeed = 15;
                bool destroyedOnHit = true;
                int arcHeight = 2;
                Vector2 muzzleFlashPos = MiddlePosition;
                switch (Direction)
                {
                    case Direction.down:
                        moveVector.Y += arrowSpeed;
                        // Arrows start two sprite lengths ahead and travel 15 px per frame. The
                        // muzzle flash sits 20 px out, or 30 px when facing up.
                        startingPos.Y += PlayerSprite.Rectangle.Height*2;
                        muzzleFlashPos.Y += 20;
                        break;
                    case Direction.up:
                        moveVector.Y -= arrowSpeed;
                        startingPos.Y -= PlayerSprite.Rectangle.Height * 2;
                        muzzleFlashPos.Y -= 30;
                        break;
                    case Direction.right:
                        moveVector.X += arrowSpeed;
                        startingPos.X += PlayerSprite.Rectangle.Width * 2;
                        muzzleFlashPos.X += 20;
                        break;
                    case Direction.left:
                        moveVector.X -= arrowSpeed;
                        startingPos.X -= PlayerSprite.Rectangle.Width * 2;
                        muzzleFlashPos.X -= 20;
                        break;
                }
                ProjectileEffect arrow = new ProjectileEffect(arrowStatChange, Target.Enemy, PlayerNumber, screenManager.ImageManager.GetProjectileTexture(ProjectileTexture.Arrow), frameSize, frameCount,
                    startingPos, moveVector, arrowDuration, destroyedOnHit,ProjectileTexture.Arrow, arcHeight);
                Effect muzzleFlash = new Effect(characterManager.ImageManager.GetEffectTexture(EffectTexture.BowMuzzleFlash), new Point(25, 25), 3, muzzleFlashPos, Vector2.Zero, 0, true);
                screenManager.SoundManager.PlaySound(GameSound.Shoot);
                arrow.Direction = Direction;
                muzzleFlash.Direction = Direction;
                characterManager.EffectList.Add(arrow);
                characterManager.EffectList.Add(muzzleFlash);
                arrowsToShoot--;
            }

            // The terrain ripple is built once, the first frame grass or water is touched. Grass
            // texture follows the season, and water is checked second, so it wins when both flags
            // are set.
            if (!isAnimation)
            {
                if (isGrass)
                {
                    EffectTexture grassTexture;
                    switch (screenManager.currentSeason)
                    {
                        case Season.Autumn:
                            grassTexture = EffectTexture.AutumnGrassMove;
                            break;
                        case Season.Spring:
                            grassTexture = EffectTexture.SpringGrassMove;
                            break;
                        case Season.Summer:
                            grassTexture = EffectTexture.SummerGrassMove;
                            break;
                        default:
                            grassTexture = EffectTexture.WinterGrassMove;
                            break;
                    }
                    waterGrass = new Sprite(imageManager.GetEffectTexture(grassTexture), new Point(35, 20), 4);
                    isAnimation = true;
                }
                if (isWater)
                {
                    waterGrass = new Sprite(imageManager.GetEffectTexture(EffectTexture.WaterMove), new Point(35, 20), 4);
                    isAnimation = true;
                }
            }
            else
            {
                // After the ripple exists, it is only animated here and never rebuilt.
                waterGrass.Update(gameTime);
            }

            // This catches deaths from damage over time and aura hits that do not go through the
            // struck state; a struck character dies once its knockback ends.
            if (health <= 0 && CharacterState != CharacterState.Struck)
                tryDie();
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // While invulnerable, each 150 ms cycle shows 100 ms normal and 50 ms blinking. Once
            // the timer is zero or negative, C#'s sign-keeping remainder stays under 100, so the
            // sprite draws normally.
            if (blinkingTimer % 150 < 100)
            {
                if (leaping) playerSprite.Draw(gameTime, spriteBatch,height,0.2f);
                else playerSprite.Draw(gameTime, spriteBatch);
            }
            else
                playerSprite.DrawBlinking(gameTime, spriteBatch);
            // The weapon shows during attacks, parries, dashes and techniques, but never while
            // airborne. Only plain attacks are drawn without the inFront flag.
            bool isWeaponDrawn = (CharacterState == CharacterState.Attacking || CharacterState == CharacterState.Parry ||
                CharacterState == CharacterState.Dash || CharacterState == CharacterState.PhysicalAbility) && !leaping;
            bool inFront = (CharacterState == CharacterState.Parry || CharacterState == CharacterState.Dash ||
                CharacterState == CharacterState.PhysicalAbility) && !leaping;
            weaponSprite.Direction = Direction;
            if (isWeaponDrawn)
            {
                // A positive timed Attack change swaps a sword or spear for its energy texture
                // just for this draw. The default texture is put back right after.
                Texture2D defaultTex = weaponSprite.textureImage;
                bool attackBoost = false;
                foreach (TimedStat t in timedStatChanges) if (t.Stat == Stat.Attack && t.Amount > 0) attackBoost = true;
                if (attackBoost)
                {
                    switch (Job.Weapon)
                    {
                        case Weapon.Sword:
                            weaponSprite.textureImage = imageManager.GetWeaponTexture(Weapon.Enersword);
                            break;
                        case Weapon.Spear:
                            weaponSprite.textureImage = imageManager.GetWeaponTexture(Weapon.EnerSpear);
                            break;
                    }
                }
                // Facing up or right places the weapon at the body depth plus 0.01; other facings
                // use minus 0.005.
                if (Direction == Direction.up || Direction == Direction.right)
                    weaponSprite.Draw(gameTime, spriteBatch, PlayerSprite.Depth + .01f, inFront);
                else
                weaponSprite.Draw(gameTime, spriteBatch, PlayerSprite.Depth - .005f, inFront);
                weaponSprite.textureImage = defaultTex;
            }
            if (CharacterState == CharacterState.PhysicalAbility)
            {
                // The whirlwind is drawn centred on the body with its origin at half the frame
                // size.
                if (currentTechnique == Technique.Whirlwind || currentTechnique == Technique.GreaterWhirlwind)
                    whirlwindSprite.Draw(gameTime, spriteBatch, MiddlePosition, new Vector2(whirlwindSprite.FrameSize.X, whirlwindSprite.FrameSize.Y) / 2, playerSprite.Depth - .01f);
            }
            // No overlays are drawn while dead or dying.
            if (CharacterState != CharacterState.Dead && CharacterState != CharacterState.Dying)
            {
                if (buffSprite != null)
                    buffSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X, Position.Y + height), Vector2.Zero, 0.01f);

                if (blowTimer > 0)
                {
                    hallowedBlowSpirte.Direction = Direction;
                    hallowedBlowSpirte.Draw(gameTime, spriteBatch, new Vector2(MiddlePosition.X - (hallowedBlowSpirte.FrameSize.X / 2), MiddlePosition.Y - (hallowedBlowSpirte.FrameSize.Y / 2)), Vector2.Zero, 0.0001f);
                }

                // The heal icon rises as healTimer falls: integer 500/40 = 12 gives a -13 px
                // offset at the start and -25 px at the end.
                if (healTimer > 0)
                {
                    healSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X + playerSprite.FrameSize.X / 2 - healSprite.FrameSize.X / 2,
                        Position.Y + healTimer / 40 - 25 + height), Vector2.Zero, 0.0001f);
                }

                if (speedTimer > 0)
                {
                    speedSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X + playerSprite.FrameSize.X / 2 - speedSprite.FrameSize.X / 2,
                        Position.Y + speedTimer / 40 - 25 + height), Vector2.Zero, 0.0001f);
                }

                if (powerTimer > 0)
                {
                    powerSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X + playerSprite.FrameSize.X / 2 - powerSprite.FrameSize.X / 2,
                        Position.Y + powerTimer / 40 - 25 + height), Vector2.Zero, 0.0001f);
                }

                if (castFlashTimer > 0)
                {
                    // The cast flash is centred on the body and nudged 10 px down.
                    castFlashSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X + playerSprite.FrameSize.X / 2 - castFlashSprite.FrameSize.X / 2,
                        Position.Y + playerSprite.FrameSize.Y / 2 - castFlashSprite.FrameSize.Y / 2 + 10 + height), Vector2.Zero, 0.51f);
                }

                // The ripple is drawn at the feet just behind the body, and hidden while airborne.
                if (isAnimation && !Leaping) waterGrass.Draw(gameTime, spriteBatch, new Vector2(MiddlePosition.X - 17, MiddlePosition.Y + 7), Vector2.Zero, playerSprite.Depth - 0.0001f);
                if (hasSprite)
                    statusSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X + playerSprite.FrameSize.X / 2 - statusSprite.FrameSize.X / 2,
                        Position.Y - 10 + height), Vector2.Zero, 0.001f);

                if (hasAuraSprite)
                    auraSprite.Draw(gameTime, spriteBatch, new Vector2(Position.X + playerSprite.FrameSize.X / 2 - auraSprite.FrameSize.X / 2,
                        Position.Y + playerSprite.FrameSize.Y / 2 - auraSprite.FrameSize.Y / 2 + height), Vector2.Zero, 0.8f);
            }
        }

        //Sets the vector that the character will move towards and sets the state to walking or strafing.

        public void tryMove(Vector2 vec, bool isStrafing)
        {
            // A zero vector does nothing. Strafing refreshes movement for 40 ms and walking for 80
            // ms. FinishCast keeps its state while moving, and FastAttack lets an attack keep
            // playing while it moves.
            if (MoveAvailable && vec != Vector2.Zero)
            {
                // Moving during a cast zeroes castTimer and switches the state to Walking, so the
                // Casting branch in Update never activates the ability.
                if (CharacterState == CharacterState.Casting)
                {
                    castAvailable = false;
                    castTimer = 0;
                }
                else castAvailable = true;
                if (isStrafing)
                {
                    if (CharacterState != CharacterState.Strafing && CharacterState != CharacterState.FinishCast)
                        if (!(statusList.Contains(Status.FastAttack) && CharacterState == CharacterState.Attacking))
                            CharacterState = CharacterState.Strafing;
                    moveTimer = 40;
                    moveVector = vec;
                }
                else
                {
                    if (CharacterState != CharacterState.Walking && CharacterState != CharacterState.FinishCast)
                        if (!(statusList.Contains(Status.FastAttack) && CharacterState == CharacterState.Attacking))
                            CharacterState = CharacterState.Walking;
                    moveTimer = 80;
                    moveVector = vec;
                }
            }
            else if (CharacterState == CharacterState.Dead)
            {
                // A dead body is pushed by the truncated 3 × Speed, so Speed 0.9 gives 2 px per
                // unit and the 0.25 minimum gives 0.
                playerSprite.Position += vec * (int)(3 * Speed);
            }
            else if (statusList.Contains(Status.FastAttack) && CharacterState == CharacterState.Attacking && vec != Vector2.Zero )
            {
                moveTimer = 80;
                moveVector = vec;
            }
        }

        public void forceMove(Vector2 vec)
        {
            // Pushes the body 8 px per unit of vec with no state or availability check.
            playerSprite.Position += vec * 8f;
        }

        public void setNextLookingDir(Direction dir)
        {
            // Cantturn ignores the request. Otherwise facing changes at once if movement is free,
            // or is queued for Update.
            if (!(StatusList.Contains(Status.Cantturn)))
            {
                if (moveAvailable)
                {
                    Direction = dir;
                    weaponSprite.Direction = dir;
                }
                else nextDirection = dir;
            }
        }

        public bool TryParry(Vector2 vec)
        {
            // A parry already in progress refuses a second one and returns false. It otherwise
            // locks all actions and cancels any cast.
            if (CharacterState != CharacterState.Parry)
            {
                CharacterState = CharacterState.Parry;
                moveAvailable = false;
                castAvailable = false;
                attackAvailable = false;
                castTimer = 0;
                if (StatusList.Contains(Status.KnockbackImmune))
                {
                    moveVector = Vector2.Zero;
                    struckTimer = 60;
                }
                else
                {
                    moveVector = vec;
                    struckTimer = 200;
                }
                moveTimer = 0;
                return true;
            }
            else return false;
        }

        public void ForceParry(Vector2 vec)
        {
            // Unlike TryParry, this ignores the current state and KnockbackImmune, and always
            // recoils with vec over 200 ms.
            CharacterState = CharacterState.Parry;
            moveAvailable = false;
            castAvailable = false;
            attackAvailable = false;
            castTimer = 0;
            moveVector = vec;
            struckTimer = 200;
            moveTimer = 0;
        }

        public bool Struck(Vector2 vec, Stat stat, double duration, double amount, bool multiply, bool blinking, bool isMagic)
        {
            // Hits are refused while invulnerable, already struck, dying, or in a PhysicalAbility,
            // so techniques act as armour. The return value tells callers whether the hit landed.
            if (blinkingTimer <= 0 && CharacterState != CharacterState.Struck && CharacterState != CharacterState.Dying && CharacterState != CharacterState.PhysicalAbility)
            {
                if (CharacterState == CharacterState.Dead)
                {
                    // A dead target only slides for 120 ms and reports the hit as not landed.
                    moveVector = vec;
                    struckTimer = 120;
                    return false;
                }
                else
                {
                    screenManager.SoundManager.PlaySound(GameSound.Strike);
                    this.blinking = blinking;
                    // Knockback tiers: KnockbackImmune gives 60 ms with no push, HalfKnockback
                    // gives 90 ms at half the vector, and a normal hit gives 180 ms at full
                    // vector.
                    if (StatusList.Contains(Status.KnockbackImmune))
                    {
                        moveVector = Vector2.Zero;
                        struckTimer = 60;
                    }
                    else if (statusList.Contains(Status.HalfKnockback))
                    {
                        moveVector = vec / 2;
                        struckTimer = 90;
                    }
                    else
                    {
                        moveVector = vec;
                        struckTimer = 180;
                    }
                    moveTimer = 0;
                    CharacterState = CharacterState.Struck;
                    moveAvailable = false;
                    castAvailable = false;
                    attackAvailable = false;
                    castTimer = 0;
                    // The stat change comes last, so its damage reductions see the statuses as
                    // they stood before any state reset.
                    ChangeStat(stat, duration, amount, multiply, isMagic);
                    return true;
                }
            }
            else return false;
        }

        public bool tryAttack()
        {
            // Without FastAttack, the attack carries half of the last movement vector for 120 ms.
            // With FastAttack the full vector is kept, and tryMove can keep steering.
            if (AttackAvailable)
            {
                GameSound weaponSound = GameSound.Select;
                switch (job.Weapon)
                {
                    case Weapon.Sword:
                        weaponSound = GameSound.Sword;
                        break;
                    case Weapon.Spear:
                        weaponSound = GameSound.Spear;
                        break;
                    case Weapon.Staff:
                        weaponSound = GameSound.Staff;
                        break;
                }
                screenManager.SoundManager.PlaySound(weaponSound);
                attackAvailable = false;
                moveAvailable = false;
                castAvailable = false;
                castTimer = 0;
                CharacterState = CharacterState.Attacking;
                WeaponSprite.ResetAnimation();
                nextDirection = null;
                if (statusList.Contains(Status.FastAttack))
                {
                    moveTimer = 120;
                }
                else
                {
                    moveVector /= 2;
                    moveTimer = 120;
                }
                return true;
            }
            else return false;
        }

        public void forceAttack()
        {
            // Same as tryAttack but skips the AttackAvailable check and returns nothing;
            // HolyStrike uses it mid-technique.
            GameSound weaponSound = GameSound.Select;
            switch (job.Weapon)
            {
                case Weapon.Sword:
                    weaponSound = GameSound.Sword;
                    break;
                case Weapon.Spear:
                    weaponSound = GameSound.Spear;
                    break;
                case Weapon.Staff:
                    weaponSound = GameSound.Staff;
                    break;
            }
            screenManager.SoundManager.PlaySound(weaponSound);
            attackAvailable = false;
            moveAvailable = false;
            castAvailable = false;
            castTimer = 0;
            CharacterState = CharacterState.Attacking;
            WeaponSprite.ResetAnimation();
            nextDirection = null;
            if (statusList.Contains(Status.FastAttack))
            {
                moveTimer = 120;
            }
            else
            {
                moveVector /= 2;
                moveTimer = 120;
            }
        }

        //Makes the character dash in the direction it is facing
        public void tryDash()
        {
            // Dashing uses AttackAvailable rather than a movement check and also needs the
            // post-dash cooldown to have ended. The dash moves 1.5 × 3 × Speed px per frame for
            // 200 ms.
            if (AttackAvailable && dashTimer <= 0)
            {
                screenManager.SoundManager.PlaySound(GameSound.Rush);
                attackAvailable = false;
                moveAvailable = false;
                castAvailable = false;
                switch (Direction)
                {
                    case Direction.down:
                        moveVector = new Vector2(0, 1.5f);
                        break;
                    case Direction.up:
                        moveVector = new Vector2(0, -1.5f);
                        break;
                    case Direction.left:
                        moveVector = new Vector2(-1.5f, 0);
                        break;
                    case Direction.right:
                        moveVector = new Vector2(1.5f, 0);
                        break;
                }
                castTimer = 0;
                nextDirection = null;
                CharacterState = CharacterState.Dash;
                moveTimer = 200;
                WeaponSprite.ResetAnimation();
            }
        }

        //Starts casting the primary or secondary ability if it is off cooldown.
        public void BeginCasting(double casttime, double cooldown, bool isPrimaryAbility)
        {
            // The cooldown of the slot being cast decides whether the cast may start.
            int cooldownTimer;
            if (isPrimaryAbility)
                cooldownTimer = coolDownTimer1;
            else
                cooldownTimer = coolDownTimer2;

            if (cooldownTimer <= 0)
            {
                if (CastAvailable)
                {
                    isCastingPrimary = isPrimaryAbility;
                    if (isPrimaryAbility)
                        castingAbility = PrimaryAbility;
                    else
                        castingAbility = SecondaryAbility;
                    castAvailable = false;
                    moveAvailable = false;
                    CharacterState = CharacterState.Casting;
                    // Cast time arrives in seconds. moveVector is halved and given 120 ms, so the
                    // caster slides briefly into the cast.
                    castTimer = (int)(casttime * 1000);
                    nextDirection = null;
                    moveVector /= 2;
                    moveTimer = 120;

                    this.cooldown = cooldown;

                    // Halftime halves both the cast and the cooldown: a 2 s cast with an 8 s
                    // cooldown becomes 1000 ms and 4 s.
                    if (statusList.Contains(Status.Halftime))
                    {
                        this.cooldown = cooldown / 2;
                        castTimer = (int)(casttime * 500);
                    }

                    // A zero or negative cast time activates at once and goes straight to
                    // FinishCast, using the possibly halved cooldown.
                    if (casttime <= 0)
                    {

                        castAvailable = false;
                        attackAvailable = false;

                        CharacterState = CharacterState.FinishCast;
                        castingAbility.Activate(playerIndex, characterManager, isCastingPrimary);
                        finishCastTimer = castingAbility.FinishCastTime;

                        if (isCastingPrimary)
                        {
                            coolDownTimer1 = (int)(this.cooldown * 1000);
                        }
                        else
                        {
                            coolDownTimer2 = (int)(this.cooldown * 1000);
                        }
                        

                    }
                }
            }
        }

        //Called by character to return to idle
        public void tryIdle()
        {
            // The state only becomes Idle when movement is free and moveTimer has run out, which
            // also keeps attacking, struck, parrying and dead characters in their states.
            if (CharacterState != CharacterState.Casting)
                if (CharacterState != CharacterState.FinishCast)
                    if (CharacterState != CharacterState.Dash)
                        if (CharacterState != CharacterState.PhysicalAbility)
                            if (moveAvailable && moveTimer <= 0)
                            {
                                // Clearing moveVector means a later attack or cast that halves it
                                // starts from rest.
                                moveVector = Vector2.Zero;
                                CharacterState = CharacterState.Idle;
                                leaping = false;
                                hasHit = false;
                            }
        }

        //Sets character to dying
        public void tryDie()
        {
            // Runs only once per death. Dying locks movement and attacks, and CastAvailable
            // already refuses while Dying.
            if (CharacterState != CharacterState.Dying && CharacterState != CharacterState.Dead)
            {
                screenManager.SoundManager.PlaySound(GameSound.Death);
                CharacterState = CharacterState.Dying;
                blinkingTimer = 0;
                struckTimer = 0;
                moveAvailable = false;
                attackAvailable = false;
                // A Death-triggered ability fires, with the primary slot checked first.
                if (PrimaryAbility.Trigger == Trigger.Death) PrimaryAbility.Activate(PlayerNumber, characterManager, true);
                else if (SecondaryAbility.Trigger == Trigger.Death) SecondaryAbility.Activate(playerIndex, characterManager, false);
                // If an aura was shown, its end animation plays at the body centre, using the same
                // priority as the aura sprite.
                if (hasAuraSprite)
                {
                    if (StatusList.Contains(Status.HolyAura))
                        characterManager.EffectList.Add(new Effect(imageManager.GetEffectTexture(EffectTexture.HolyAuraEnd), new Point(352, 352), 4, MiddlePosition, Vector2.Zero, 0, true));
                    else if (StatusList.Contains(Status.HealingAura))
                        characterManager.EffectList.Add(new Effect(imageManager.GetEffectTexture(EffectTexture.HealingAuraEnd), new Point(352, 352), 4, MiddlePosition, Vector2.Zero, 0, true));
                    else if (StatusList.Contains(Status.SlowAura))
                        characterManager.EffectList.Add(new Effect(imageManager.GetEffectTexture(EffectTexture.SlowAuraEnd), new Point(352, 352), 4, MiddlePosition, Vector2.Zero, 0, true));
                }
                // Every enemy's slow flag is cleared, since this character's aura loop stops while
                // it is Dying.
                foreach (Character c in characterManager.EnemyCharacters(PlayerNumber)) c.isSlowedByAura = false;
            }
        }

        public void Live()
        {
            // Returns to Idle with all actions free and no invulnerability; Resurrect uses it
            // after restoring health and position.
            CharacterState = CharacterState.Idle;
            blinkingTimer = 0;
            struckTimer = 0;
            moveAvailable = true;
            attackAvailable = true;
            castAvailable = true;
        }

        public void ChangeStat(Stat stat, double duration, double amount, bool multiply, bool magic)
        {
            // A positive duration, in seconds, makes the change timed. A non-Health timed change
            // also sets the buff aura lifetime to the same duration.
            if (duration > 0)
            {
                timedStatChanges.Add(new TimedStat(stat, duration, amount, multiply));
                if (stat != Stat.Health)
                {
                    buffTimer = (int)(duration * 1000);
                    // A positive Speed change shows a yellow aura, and any amount of zero or below
                    // shows red. A positive change to another stat leaves the current buff sprite
                    // in place with the new lifetime.
                    if (amount > 0)
                    {
                        if (stat == Stat.Speed)
                            buffSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.YellowAura), new Point(64, 64), 6, 40);
                    }
                    else
                        buffSprite = new Sprite(imageManager.GetEffectTexture(EffectTexture.RedAura), new Point(64, 64), 6, 40);
                }
            }
            else
            {
                if (multiply)
                {
                    // An instant multiplier on Health scales current health and caps it at
                    // maximum. A Stamina multiplier scales both values without a cap.
                    if (stat == Stat.Health)
                        Health = Math.Min((int)(amount * Health), Stamina);
                    else if (stat == Stat.Stamina)
                    {
                        Health = (int)(amount * Health);
                        Stamina = (int)(amount * Stamina);
                    }
                    else
                    {
                        // Any other stat is kept as a permanent change, and Speed or Attack
                        // changes float their icon for 500 ms.
                        perminantStatChanges.Add(new TimedStat(stat, 0, amount, multiply));
                        if (stat == Stat.Speed)
                            speedTimer = 5 * 100;
                        else if (stat == Stat.Attack)
                            powerTimer = 5 * 100;
                    }
                }
                else
                {
                    if (stat == Stat.Health)
                    {
                        if (amount < 0)
                        {
                            // Reductions stack in order. Example: a magical -4 with DamageHalf and
                            // DamageHalfMagical becomes -2, then -1. DamageCap cuts any hit to -1,
                            // but only while the target is not moving.
                            if (statusList.Contains(Status.DamageHalf))
                                amount /= 2;
                            if (StatusList.Contains(Status.DamageCap) && moveTimer <= 0)
                                amount /= Math.Abs(amount);
                            if (magic && statusList.Contains(Status.DamageHalfMagical))
                                amount /= 2;
                            if (!magic && statusList.Contains(Status.DamageHalfPhysical))
                                amount /= 2;
                            if (magic && statusList.Contains(Status.MagicImmune))
                                amount = 0;
                            if (!magic && statusList.Contains(Status.PhysicalImmune))
                                amount = 0;
                            // A OneAttackImmune shield absorbs this hit, is removed, and clears
                            // the icon.
                            if (statusList.Contains(Status.OneAttackImmune))
                            {
                                amount = 0;
                                StatusList.RemoveAll(Status.OneAttackImmune);
                                hasSprite = false;
                                // With Heroism, the Heroism ability's cooldown and the shield
                                // regrowth both restart at 10 s, or 5 s under Halftime. The
                                // Sentinel job keeps it in the primary slot, other jobs in the
                                // secondary.
                                if (statusList.Contains(Status.Heroism))
                                {
                                    int halftime = 1;
                                    if (StatusList.Contains(Status.Halftime)) halftime = 2;
                                    if (Job.JobID == Jobs.Sentinel)
                                        coolDownTimer1 = 10 * 1000 / halftime;
                                    else
                                        coolDownTimer2 = 10 * 1000 / halftime;
                                    heroTimer = 10 * 1000 / halftime;
                                }
                            }
                            if (statusList.Contains(Status.NoDamage))
                                amount = 0;
                        }
                        // The amount is truncated toward zero, so -1.5 deals 1 and -0.5 deals
                        // nothing. Heals are capped at maximum, but damage is not clamped at zero;
                        // Update handles death at zero or below.
                        if (amount > 0 && (int)amount < stamina) healTimer = 500;
                        Health = Math.Min((int)amount + Health, Stamina);
                    }
                    else if (stat == Stat.Stamina)
                    {
                        // A flat Stamina change raises or lowers both current and maximum health
                        // by the same amount.
                        Health += (int)amount;
                        Stamina += (int)amount;
                        healTimer = 500;
                    }
                    else
                    {
                        perminantStatChanges.Add(new TimedStat(stat, 0, amount, multiply));
                        if (stat == Stat.Speed)
                            speedTimer = 5 * 100;
                        else if (stat == Stat.Attack)
                            powerTimer = 5 * 100;
                    }
                }
            }
        }

        public void addStatus(Status status, double duration)
        {
            // Adds the status without clearing hasSprite, so an icon that is already showing is
            // not swapped.
            StatusList.Add(new TimedStatus(status, duration));
        }

        public void DoTechnique(Technique technique)
        {
            // The technique is recorded before dispatch, because Update and CanBeParried read it.
            // All actions are then locked until Update ends the technique when
            // physicalAbilityTimer1 runs out.
            currentTechnique = technique;
            switch (technique)
            {
                case Technique.LeapSlash:
                    leapSlash();
                    break;
                case Technique.Desecrate:
                    desecrate();
                    break;
                case Technique.HallowedBlow:
                    hallowedBlow();
                    break;
                case Technique.HolyStrike:
                    holyStrike();
                    break;
                case Technique.Jump:
                    jump();
                    break;
                case Technique.Leap:
                    leap();
                    break;
                case Technique.RegalThrust:
                    regalThrust();
                    break;
                case Technique.Whirlwind:
                    whirlwind();
                    break;
                case Technique.GreaterWhirlwind:
                    greaterwhirlwind();
                    break;

            }
            attackAvailable = false;
            moveAvailable = false;
            castAvailable = false;
        }

        //Do physicalAbility
        void desecrate()
        {
            // A 2 s slow advance at 0.5 units per step. The body animation ping-pongs columns 0 to
            // 3 and back on row 3, at speed 20.
            physicalAbilityTimer1 = 2000;
            moveTimer = 2000;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0f, .5f);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0f, -.5f);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-.5f, 0f);
                    break;
                case Direction.right:
                    moveVector = new Vector2(.5f, 0f);
                    break;
            }
            List<Point> desecrateFrames = new List<Point>();
            desecrateFrames.Add(new Point(0, 3));
            desecrateFrames.Add(new Point(1, 3));
            desecrateFrames.Add(new Point(2, 3));
            desecrateFrames.Add(new Point(3, 3));
            desecrateFrames.Add(new Point(2, 3));
            desecrateFrames.Add(new Point(1, 3));
            playerSprite.physicalAnimationSpeed = 20;
            playerSprite.physicalAbilityList = desecrateFrames;
        }

        void hallowedBlow()
        {
            // A 0.1 s +2 Attack boost backs an 80 ms lunge at 6 units, which is 18 px per frame at
            // Speed 1. The blow effect is drawn for the same 80 ms.
            timedStatChanges.Add(new TimedStat(Stat.Attack, .1, 2, false));
            GameSound weaponSound = GameSound.Select;
            switch (job.Weapon)
            {
                case Weapon.Sword:
                    weaponSound = GameSound.Sword;
                    break;
                case Weapon.Spear:
                    weaponSound = GameSound.Spear;
                    break;
                case Weapon.Staff:
                    weaponSound = GameSound.Staff;
                    break;
            }
            screenManager.SoundManager.PlaySound(weaponSound);
            attackAvailable = false;
            moveAvailable = false;
            castAvailable = false;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0, 6);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0, -6);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-6, 0);
                    break;
                case Direction.right:
                    moveVector = new Vector2(6, 0);
                    break;
            }
            castTimer = 0;
            nextDirection = null;
            CharacterState = CharacterState.PhysicalAbility;
            moveTimer = 80;
            blowTimer = physicalAbilityTimer1 = 80;
            WeaponSprite.ResetAnimation();
        }

        void holyStrike()
        {
            // A 400 ms technique whose 540 ms phase timer splits it into a 300 ms hop and a strike
            // phase. It moves 3 units per step for 500 ms and counts as airborne.
            physicalAbilityTimer1 = 400;
            physicalAbilityTimer2 = 540;
            moveTimer = 500;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0f, 3f);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0f, -3f);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-3f, 0f);
                    break;
                case Direction.right:
                    moveVector = new Vector2(3f, 0f);
                    break;
            }
            List<Point> frame = new List<Point>();
            frame.Add(new Point(0, 2));
            frame.Add(new Point(1, 2));
            frame.Add(new Point(2, 2));
            frame.Add(new Point(3, 2));
            playerSprite.physicalAbilityList = frame;
            playerSprite.physicalAnimationSpeed = 40;

            leaping = true;
            CharacterState = CharacterState.PhysicalAbility;
        }

        void jump()
        {
            // A 500 ms airborne move at 3 units per step. The sub-timer at zero makes the height
            // arc update every frame.
            physicalAbilityTimer1 = 500;
            physicalAbilityTimer2 = 0;
            moveTimer = 500;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0f, 3f);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0f, -3f);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-3f, 0f);
                    break;
                case Direction.right:
                    moveVector = new Vector2(3f, 0f);
                    break;
            }
            List<Point> frame = new List<Point>();
            frame.Add(new Point(0, 2));
            frame.Add(new Point(1, 2));
            frame.Add(new Point(2, 2));
            frame.Add(new Point(3, 2));
            playerSprite.physicalAbilityList = frame;
            playerSprite.physicalAnimationSpeed = 40;

            leaping = true;
            CharacterState = CharacterState.PhysicalAbility;
        }

        void leap()
        {
            // The same as jump but 750 ms long, which makes a longer and flatter arc.
            physicalAbilityTimer1 = 750;
            physicalAbilityTimer2 = 0;
            moveTimer = 750;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0f, 3f);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0f, -3f);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-3f, 0f);
                    break;
                case Direction.right:
                    moveVector = new Vector2(3f, 0f);
                    break;
            }
            List<Point> frame = new List<Point>();
            frame.Add(new Point(0, 2));
            frame.Add(new Point(1, 2));
            frame.Add(new Point(2, 2));
            frame.Add(new Point(3, 2));
            playerSprite.physicalAbilityList = frame;
            playerSprite.physicalAnimationSpeed = 40;

            leaping = true;
            CharacterState = CharacterState.PhysicalAbility;
        }

        void regalThrust()
        {
            // A 200 ms thrust at 3 units per step, with all actions locked and the weapon
            // animation restarted.
            physicalAbilityTimer1 = 200;
            moveTimer = 200;
            screenManager.SoundManager.PlaySound(GameSound.Pierce);
            attackAvailable = false;
            moveAvailable = false;
            castAvailable = false;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0, 3);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0, -3);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-3, 0);
                    break;
                case Direction.right:
                    moveVector = new Vector2(3, 0);
                    break;
            }
            castTimer = 0;
            nextDirection = null;
            CharacterState = CharacterState.PhysicalAbility;
            WeaponSprite.ResetAnimation();
        }

        void whirlwind()
        {
            // A 1 s spin drifting 0.75 units per step on a single held frame. The facing turns
            // every 25 ms in Update.
            physicalAbilityTimer1 = 1000;
            moveTimer = 1000;
            physicalAbilityTimer2 = 13;
            List<Point> frame = new List<Point>();
            frame.Add(new Point(3, 3));
            playerSprite.physicalAbilityList = frame;
            screenManager.SoundManager.PlaySound(GameSound.Sword);
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0, .75f);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0, -.75f);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-.75f, 0);
                    break;
                case Direction.right:
                    moveVector = new Vector2(.75f, 0);
                    break;
            }
            CharacterState = CharacterState.PhysicalAbility;
        }

        void greaterwhirlwind()
        {
            // A 1.5 s spin drifting 1.5 units per step, twice the drift of the plain whirlwind.
            physicalAbilityTimer1 = 1500;
            moveTimer = 1500;
            physicalAbilityTimer2 = 13;
            List<Point> frame = new List<Point>();
            frame.Add(new Point(3, 3));
            playerSprite.physicalAbilityList = frame;
            screenManager.SoundManager.PlaySound(GameSound.Sword);
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0, 1.5f);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0, -1.5f);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-1.5f, 0);
                    break;
                case Direction.right:
                    moveVector = new Vector2(1.5f, 0);
                    break;
            }
            CharacterState = CharacterState.PhysicalAbility;
        }

        void leapSlash()
        {
            // A 400 ms lunge at 2 units per step with the weapon's swing sound, ended by the
            // PhysicalAbility branch in Update.
            GameSound weaponSound = GameSound.Select;
            switch (job.Weapon)
            {
                case Weapon.Sword:
                    weaponSound = GameSound.Sword;
                    break;
                case Weapon.Spear:
                    weaponSound = GameSound.Spear;
                    break;
                case Weapon.Staff:
                    weaponSound = GameSound.Staff;
                    break;
            }
            screenManager.SoundManager.PlaySound(weaponSound);
            attackAvailable = false;
            moveAvailable = false;
            castAvailable = false;
            switch (Direction)
            {
                case Direction.down:
                    moveVector = new Vector2(0, 2);
                    break;
                case Direction.up:
                    moveVector = new Vector2(0, -2);
                    break;
                case Direction.left:
                    moveVector = new Vector2(-2, 0);
                    break;
                case Direction.right:
                    moveVector = new Vector2(2, 0);
                    break;
            }
            castTimer = 0;
            nextDirection = null;
            CharacterState = CharacterState.PhysicalAbility;
            moveTimer = 400;
            WeaponSprite.ResetAnimation();
        }

        Direction Turn(Direction direction)
        {
            // Cycles facing down, left, up, right and back to down; the whirlwind uses it for its
            // spin.
            Direction newDirection = Direction.down;
            switch (direction)
            {
                case Direction.down:
                    newDirection = Direction.left;
                    break;
                case Direction.left:
                    newDirection = Direction.up;
                    break;
                case Direction.up:
                    newDirection = Direction.right;
                    break;
                case Direction.right:
                    newDirection = Direction.down;
                    break;
            }
            return newDirection;
        }

        public void AddArrow(int arrowCount, StatChange[] statChanges)
        {
            // Replaces any pending volley. The first arrow leaves after 240 ms and the rest follow
            // every 240 ms, all carrying these stat changes.
            arrowShotTimer = 240;
            arrowsToShoot = arrowCount;
            arrowStatChange = statChanges;
        }

        public override string ToString()
        {
            // Returns the computed Attack value as text.
            return "" + Attack;
        }
    }
}
