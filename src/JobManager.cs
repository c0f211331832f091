/*
 * Builds a branching job progression of eight rounds, each job carrying one ability, and registers
 * the rounds into a JobList. The owner constructs JobManager with the Game, assigns ImageManager,
 * calls Initialize to create the Light, Dark and Balance lists, and then calls addRound with a
 * zero-based round index. addRound dispatches to one private builder per round. Each builder
 * creates a fresh Job array and hands it, with its round index, to the Light list's addRound. Each
 * job's nextJobs names jobs from the following round, so the rounds link into a tree that ends at
 * round 7, whose jobs list none.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
	/// <summary>
	/// Holds three JobLists along with the Game and ImageManager they are built from. All three
	/// lists stay null until Initialize runs.
	/// </summary>
	public class JobManager
	{
		/// <summary>
		/// Set once by the constructor and used only to reach Game.Content in Initialize and
		/// LoadContent.
		/// </summary>
		Microsoft.Xna.Framework.Game Game;
		/// <summary>
		/// Created in Initialize under the name "Light". Every addRoundN builder in this class
		/// writes into this list.
		/// </summary>
		private JobList light;
		/// <summary>
		/// Read-only access to the list. It returns null before Initialize has run.
		/// </summary>
		public JobList Light
		{
			get
			{
				return light;
			}
		}
		/// <summary>
		/// Created in Initialize under the name "Dark". No builder in this class adds rounds to it.
		/// </summary>
		private JobList dark;
		/// <summary>
		/// Returns null before Initialize has run.
		/// </summary>
		public JobList Dark
		{
			get
			{
				return dark;
			}
		}
		/// <summary>
		/// Created in Initialize under the name "Balance". No builder in this class adds rounds to
		/// it.
		/// </summary>
		private JobList balance;
		/// <summary>
		/// Returns null before Initialize has run.
		/// </summary>
		public JobList Balance
		{
			get
			{
				return balance;
			}
		}

		/// <summary>
		/// Public so the owner can set it before calling Initialize. Initialize passes the
		/// reference held at that moment to each JobList constructor, so assigning a different
		/// ImageManager afterwards does not change what the three lists already received.
		/// </summary>
		public ImageManager ImageManager;

		/// <summary>
		/// Stores the game only. Light, Dark and Balance remain null until Initialize is called.
		/// </summary>
		public JobManager(Microsoft.Xna.Framework.Game game)
		{
			Game = game;
		}

		/// <summary>
		/// Builds new lists on every call. Calling it a second time replaces all three, so rounds
		/// added to the earlier Light list are no longer reachable through this manager.
		/// </summary>
		public void Initialize()
		{
			ContentManager Content = Game.Content;
			light = new JobList("Light", ImageManager);
			dark = new JobList("Dark", ImageManager);
			balance = new JobList("Balance", ImageManager);
		}

		/// <summary>
		/// Maps a zero-based round index to its builder: 0 runs addRound1, 3 runs addRound4, and 7
		/// runs addRound8. Any other value, including negatives and 8 or more, matches no case and
		/// returns without adding anything. Initialize must run first, or the builder calls
		/// addRound on a null light list and throws NullReferenceException. Each call builds new
		/// Job objects, so calling the same index twice hands a second, identical set of
		/// definitions to JobList.addRound.
		/// </summary>
		public void addRound(int round)
		{
			switch (round)
			{
				case 0:
					addRound1();
					break;
				case 1:
					addRound2();
					break;
				case 2:
					addRound3();
					break;
				case 3:
					addRound4();
					break;
				case 4:
					addRound5();
					break;
				case 5:
					addRound6();
					break;
				case 6:
					addRound7();
					break;
				case 7:
					addRound8();
					break;
			}
		}

		/// <summary>
		/// Round 0, the entry tier of five jobs. Neighbouring entries share a successor, which
		/// chains this tier into round 1: Squire and Neophyte both lead to Swordsman, Neophyte and
		/// Apprentice both lead to Militia, and so on. Scribe is reached only from Savant.
		/// </summary>
		private void addRound1()
		{
			JobList jobs = light;
			// This is one less than the method name's number, and it is the index JobList.addRound
			// receives.
			int round = 0;
			// Each Job takes a display name, its Jobs value, a Personality, two numbers, a Weapon,
			// one ability and nextJobs. Passive abilities take no cast time or cooldown, while
			// Castable ones take both. For example, Sprint applies Speed with modifier 1.5,
			// isMultiplied true and seconds 5, while Durable's Stamina ×1.5 passes no seconds.
			// Magic Bolt pairs a projectile with Stat.None and modifier 0, which matches its
			// described knockback with no damage.
			Job[] allJobs = new Job[]{
				new Job("Squire", Jobs.Squire, Personality.Melee, 6, 90, Weapon.Sword, new PassiveStatAbility(name: "Durable", description: "Gives you 1.5x hearts.", icon: 1, trigger: Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(stat: Stat.Stamina, modifier: 1.5, isMultiplied: true)), nextJobs: new Jobs[]{Jobs.Pikeman, Jobs.Swordsman}),
				new Job("Neophyte", Jobs.Neophyte, Personality.Melee, 6, 100, Weapon.Sword, new PassiveStatAbility(name: "Runed Sword", description: "Your normal slash can parry special attacks and deflect ranged attacks.", icon: 6, trigger: Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(Status.Deflect)), nextJobs: new Jobs[]{Jobs.Swordsman, Jobs.Militia}),
				new Job("Apprentice", Jobs.Apprentice, Personality.Speed, 6, 100, Weapon.Sword, new CastableStatAbility(name: "Sprint", description: "Gives a short burst of extra speed for 5 seconds.", icon: 4, trigger: Trigger.Active, gameSound: GameSound.Buff2, casttime: 0, cooldown: 8, target: Target.Self, new StatChange(stat: Stat.Speed, modifier: 1.5, isMultiplied: true, seconds: 5)), nextJobs: new Jobs[]{Jobs.Militia, Jobs.Bowyer}),
				new Job("Page", Jobs.Page, Personality.Melee, 6, 100, Weapon.Staff, new PassiveStatAbility(name: "Ardor", description: "Gives you a passive 25% bonus to speed.", icon: 4, trigger: Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(stat: Stat.Speed, modifier: 1.25, isMultiplied: true)), nextJobs: new Jobs[]{Jobs.Bowyer, Jobs.Acolyte}),
				new Job("Savant", Jobs.Savant, Personality.Magic, 6, 100, Weapon.Staff, new ProjectileAbility(name: "Magic Bolt", description: "Fires a blast that knocks an enemy back, dealing no damage.", icon: 9, trigger: Trigger.Active, gameSound: GameSound.Magic5, casttime: 0, cooldown: 0.5, target: Target.Enemy, projectile: ProjectileTexture.MagicBolt, new StatChange(stat: Stat.None, modifier: 0, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Acolyte, Jobs.Scribe})
			};
			// Registers this round's array under its index. The array is built fresh for each
			// call, and this class keeps no reference to it.
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Round 1, six jobs, each reached from round 0. Abilities react to events through their
		/// Trigger. For example, Staunch uses Trigger.Parry to apply DamageHalf for 2.0 seconds
		/// after a parry, whereas round 0's passives use Trigger.Passive.
		/// </summary>
		private void addRound2()
		{
			JobList jobs = light;
			int round = 1;
			// Health changes are given as a plain modifier with isMultiplied false. Pray's
			// description says 1 heart and it passes 2, while Shoot says 1/2 a heart and passes 1.
			// Lunge is a PhysicalAbility, which takes a cooldown and a Technique instead of
			// StatChanges.
			Job[] allJobs = new Job[]{
				new Job("Pikeman", Jobs.Pikeman, Personality.Melee, 6, 90, Weapon.Spear, new PassiveStatAbility(name: "Staunch", description: "When you parry an attack, you take half damage for 2 seconds.", 1, Trigger.Parry, GameSound.None, Target.Self, new StatChange(status: Status.DamageHalf, seconds: 2.0)), nextJobs: new Jobs[]{Jobs.Halberdier}),
				new Job("Swordsman", Jobs.Swordsman, Personality.Melee, 6, 90, Weapon.Sword, new PhysicalAbility("Lunge", "Leap through the air and slash.", 6, Trigger.Active, gameSound: GameSound.None, cooldown: 5.0, Technique.HolyStrike), nextJobs: new Jobs[]{Jobs.Fencer, Jobs.Soldier}),
				new Job("Militia", Jobs.Militia, Personality.Melee, 8, 100, Weapon.Sword, new PassiveStatAbility(name: "Steadfast", description: "When you hit or parry, you do not get knocked back.", 5, Trigger.Passive, GameSound.None, Target.Self, new StatChange(status: Status.KnockbackImmune)), nextJobs: new Jobs[]{Jobs.Soldier, Jobs.Gallant}),
				new Job("Bowyer", Jobs.Bowyer, Personality.Speed, 6, 110, Weapon.Sword, new ProjectileAbility(name: "Shoot", description: "Fires a short ranged arrow that hits for 1/2 a heart.", icon: 7, trigger: Trigger.Active, GameSound.Shoot, casttime: 0, cooldown: 3, target: Target.Enemy, projectile: ProjectileTexture.Arrow, new StatChange(stat: Stat.Health, modifier: 1, false)), nextJobs: new Jobs[]{Jobs.Archer, Jobs.Friar}),
				new Job("Acolyte", Jobs.Acolyte, Personality.Magic, 6, 100, Weapon.Staff, new CastableStatAbility(name: "Pray", description: "Heals you for 1 heart.", icon: 10, trigger: Trigger.Active, GameSound.Heal1, casttime: 1.5, cooldown: 3, target: Target.Self, new StatChange(stat: Stat.Health, modifier: 2, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Friar, Jobs.Disciple}),
				new Job("Scribe", Jobs.Scribe, Personality.Magic, 6, 100, Weapon.Staff, new ProjectileAbility(name: "Fireball", description: "Shoots a fireball that does 1 heart of damage.", icon: 9, trigger: Trigger.Active, gameSound: GameSound.Magic1, casttime: 0.5, cooldown: 0.05, target: Target.Enemy, projectile: ProjectileTexture.Fireball, new StatChange(stat: Stat.Health, modifier: 2, false)), nextJobs: new Jobs[]{Jobs.Apothecary, Jobs.Sorcerer})
			};
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Round 2, nine jobs. Successors are shared unevenly: Halberdier and Fencer both lead to
		/// Phalanx, while Friar and Sorcerer each list a single next job.
		/// </summary>
		private void addRound3()
		{
			JobList jobs = light;
			int round = 2;
			// Riposte combines Trigger.Parry with a timed multiplier, Speed ×2.0 for 0.9 seconds.
			// Passives such as Slow Aura and Finesse carry only a Status, leaving their effect to
			// whatever code reads that Status. Mettle and Fortitude Potion both add 2 to
			// Stat.Stamina without multiplying, unlike Durable's ×1.5 in round 0.
			Job[] allJobs = new Job[]{
				new Job("Halberdier", Jobs.Halberdier, Personality.Melee, 10, 90, Weapon.Spear, new PhysicalAbility("Whirlwind", "Performs a rotating sword techinque that hits for 1 heart.", 6, Trigger.Active, gameSound: GameSound.Sword, cooldown: 5.0, Technique.Whirlwind), nextJobs: new Jobs[]{Jobs.Cavalier, Jobs.Phalanx}),
				new Job("Fencer", Jobs.Fencer, Personality.Melee, 10, 90, Weapon.Sword, new PassiveStatAbility(name: "Riposte", description: "Gain double speed when you parry for 1 second.", 5, Trigger.Parry, GameSound.None, Target.Self, new StatChange(stat: Stat.Speed, modifier: 2.0, isMultiplied: true, seconds: 0.9)), nextJobs: new Jobs[]{Jobs.Phalanx}),
				new Job("Soldier", Jobs.Soldier, Personality.Melee, 10, 90, Weapon.Sword, new PassiveStatAbility(name: "Slow Aura", description: "Slows all enemies who stand near you.", 6, Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(status: Status.SlowAura, seconds: 0)), nextJobs: new Jobs[]{Jobs.Paladin, Jobs.Samurai}),
				new Job("Gallant", Jobs.Gallant, Personality.Speed, 8, 100, Weapon.Sword, new PassiveStatAbility(name: "Finesse", description: "Allows you to move while attacking", 6, Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(status: Status.FastAttack)), nextJobs: new Jobs[]{Jobs.Samurai, Jobs.Sentinel}),
				new Job("Archer", Jobs.Archer, Personality.Speed, 8, 110, Weapon.Sword, new ProjectileAbility(name: "Volley", description: "Shoots three arrows in a row that each hit for 1 heart.", icon: 7, trigger: Trigger.Active, GameSound.Shoot, casttime: 0, cooldown: 10, target: Target.Enemy, projectile: ProjectileTexture.ThreeArrow, new StatChange(stat: Stat.Health, modifier: 2, false)), nextJobs: new Jobs[]{Jobs.Sentinel, Jobs.Marksman}),
				new Job("Friar", Jobs.Friar, Personality.Magic, 10, 100, Weapon.Staff, new CastableStatAbility(name: "Mettle", description: "Raises your max health by 1 heart.", icon: 10, trigger: Trigger.Active, GameSound.Heal1, casttime: 0, cooldown: 20, target: Target.Self, new StatChange(stat: Stat.Stamina, modifier: 2, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Monk}),
				new Job("Disciple", Jobs.Disciple, Personality.Magic, 10, 100, Weapon.Staff, new ProjectileAbility(name: "Pillar of Light", description: "Creates a column of light that damages enemies in it.", icon: 2, trigger: Trigger.Active, GameSound.Magic1, casttime: 0.5, cooldown: 3, target: Target.Enemy, projectile: ProjectileTexture.LumaPillars, new StatChange(stat: Stat.Health, modifier: 2, false)), nextJobs: new Jobs[]{Jobs.Monk, Jobs.Doctor}),
				new Job("Apothecary", Jobs.Apothecary, Personality.Magic, 8, 100, Weapon.Staff, new CastableStatAbility(name: "Fortitude Potion", description: "Brew a potion that raises your max health by 1 heart.", icon: 10, trigger: Trigger.Active, gameSound: GameSound.Potion, casttime: 1, cooldown: 8, target: Target.Self, new StatChange(stat: Stat.Stamina, modifier: 2, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Doctor, Jobs.Chemist}),
				new Job("Sorcerer", Jobs.Sorcerer, Personality.Magic, 8, 100, Weapon.Staff, new ProjectileAbility(name: "Scorch", description: "Shoots a weak fireball that hits for half a heart.", 9, Trigger.Active, gameSound: GameSound.Fire2, casttime: 0, cooldown: 2, target: Target.Enemy, projectile: ProjectileTexture.Scorch, new StatChange(stat: Stat.Health, modifier: 1, false)), nextJobs: new Jobs[]{Jobs.Mage})
			};
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Round 3, ten jobs, the largest tier. Cavalier and Phalanx both lead only to Champion,
		/// and Chemist and Mage share Alchemist.
		/// </summary>
		private void addRound4()
		{
			JobList jobs = light;
			int round = 3;
			// A single ability can pass several StatChanges. Charge applies Speed ×2.0,
			// KnockbackImmune and PhysicalImmune, each for 2 seconds, and Dream Soul pairs Speed
			// ×2.0 with MagicImmune for 7. Marksman passes 0.4 and 0.05 positionally, in the slots
			// other ProjectileAbility calls name casttime and cooldown. Additive Attack changes
			// appear as Cry of War's 2 for 10 seconds and Great Focus's 4 for 7.
			Job[] allJobs = new Job[]{
				new Job("Cavalier", Jobs.Cavalier, Personality.Melee, 14, 100, Weapon.Spear, new CastableStatAbility(name: "Charge", description: "Makes you a quick, unstoppable force for 2 seconds.", 5, Trigger.Active, GameSound.Rush, casttime: 0, cooldown: 10, target: Target.Self, new StatChange(stat: Stat.Speed, modifier: 2.0, isMultiplied: true, seconds: 2), new StatChange(status: Status.KnockbackImmune, seconds: 2), new StatChange(status: Status.PhysicalImmune, seconds: 2)), nextJobs: new Jobs[]{Jobs.Champion}),
				new Job("Phalanx", Jobs.Phalanx, Personality.Melee, 12, 90, Weapon.Sword, new CastableStatAbility(name: "Cry of War", description: "A mighty cry that makes your attacks hit for 2 hearts for 10 seconds.", 1, Trigger.Active, GameSound.Shout, casttime: 0, cooldown: 12, target: Target.Self, new StatChange(stat: Stat.Attack, modifier: 2, isMultiplied: false, seconds: 10)), nextJobs: new Jobs[]{Jobs.Champion}),
				new Job("Paladin", Jobs.Paladin, Personality.Melee, 12, 90, Weapon.Sword, new PassiveStatAbility(name: "Healing Aura", description: "Heals you, and any ally near you, for 1/2 heart every 4 seconds.", 10, Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(status: Status.HealingAura)), nextJobs: new Jobs[]{Jobs.HolyKnight}),
				new Job("Samurai", Jobs.Samurai, Personality.Speed, 12, 100, Weapon.Sword, new CastableStatAbility(name: "Great Focus", description: "Gives a buff that makes your attacks hit for 3 hearts for 7 seconds.", icon: 1, trigger: Trigger.Active, GameSound.Buff3, casttime: 0, cooldown: 15, target: Target.Self, new StatChange(stat: Stat.Attack, modifier: 4, isMultiplied: false, seconds: 7)), nextJobs: new Jobs[]{Jobs.Sensei, Jobs.HolyKnight}),
				new Job("Sentinel", Jobs.Sentinel, Personality.Melee, 14, 90, Weapon.Sword, new CastableStatAbility(name: "Heroism", description: "Immune to one hit, then vulnerable for 10 seconds.", icon: 1, trigger: Trigger.Passive, gameSound: GameSound.None, casttime: 0, cooldown: 10, target: Target.Self, new StatChange(status: Status.OneAttackImmune, seconds: 0), new StatChange(status: Status.Heroism, seconds: 0)), nextJobs: new Jobs[]{Jobs.Lancer, Jobs.Ranger}),
				new Job("Marksman", Jobs.Marksman, Personality.Speed, 10, 110, Weapon.Sword, new ProjectileAbility(name: "Bow", description: "Quickly shoots an arrow that hits for 1 heart.", 7, Trigger.Active, GameSound.Shoot, 0.4, 0.05, Target.Enemy, ProjectileTexture.Arrow, new StatChange(stat: Stat.Health, modifier: 2, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Ranger}),
				new Job("Monk", Jobs.Monk, Personality.Speed, 12, 100, Weapon.Staff, new CastableStatAbility(name: "Dream Soul", description: "Doubles your speed and makes you immune to magic.", icon: 3, trigger: Trigger.Active, GameSound.Buff3, casttime: 0, cooldown: 15, target: Target.Self, new StatChange(stat: Stat.Speed, modifier: 2.0, isMultiplied: true, seconds: 7), new StatChange(status: Status.MagicImmune, seconds: 7)), nextJobs: new Jobs[]{Jobs.Sensei, Jobs.Cleric}),
				new Job("Doctor", Jobs.Doctor, Personality.Magic, 10, 100, Weapon.Staff, new CastableStatAbility(name: "Operate", description: "Quickly heals 1/2 a heart with no cooldown.", 10, Trigger.Active, gameSound: GameSound.Heal2, casttime: 1, cooldown: 0.05, target: Target.Self, new StatChange(stat: Stat.Health, modifier: 1, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Curate}),
				new Job("Chemist", Jobs.Chemist, Personality.Magic, 10, 100, Weapon.Staff, new CastableStatAbility(name: "Speed Potion", description: "Brew yourself a potion that makes you go +10% faster.", icon: 4, trigger: Trigger.Active, GameSound.Potion, casttime: 1, cooldown: 10, target: Target.Self, new StatChange(stat: Stat.Speed, modifier: 1.1, isMultiplied: true)), nextJobs: new Jobs[]{Jobs.Alchemist}),
				new Job("Mage", Jobs.Mage, Personality.Magic, 10, 100, Weapon.Staff, new ProjectileAbility(name: "Fireblast", description: "Creates a column of fire that damages enemies in it.", icon: 2, trigger: Trigger.Active, GameSound.Magic1, casttime: 0.5, cooldown: 2, target: Target.Enemy, projectile: ProjectileTexture.Fireblast, new StatChange(stat: Stat.Health, modifier: 4, false)), nextJobs: new Jobs[]{Jobs.Alchemist, Jobs.Magus})
			};
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Round 4, nine jobs. Sensei is the only job in the whole tree with three successors:
		/// Temple Knight, Transcendent and Dragoon.
		/// </summary>
		private void addRound5()
		{
			JobList jobs = light;
			int round = 4;
			// Kai Beam is the first BeamAbility and takes beam: ProjectileTexture.KaiBeam. It has
			// a Health modifier of 8 against a described 4 hearts. Lancer's bare 3 fills the slot
			// other PhysicalAbility calls name cooldown. Holy Armour's bare 1.5 and 30 fill
			// casttime and cooldown, and its DamageHalf change passes 30 in the slot other status
			// changes name seconds. Temporal Shatter applies Status.Teleport to Target.Enemy,
			// while round 5's Teleport applies the same status to Target.Self.
			Job[] allJobs = new Job[]{
				new Job("Champion", Jobs.Champion, Personality.Melee, 16, 100, Weapon.Spear, new PhysicalAbility("Greater Whirlwind", "Performs a powerful rotating sword techinque.", 6, Trigger.Active, gameSound: GameSound.Sword, cooldown: 5.0, Technique.GreaterWhirlwind), nextJobs: new Jobs[]{Jobs.Crusader, Jobs.TempleKnight}),
				new Job("Holy Knight", Jobs.HolyKnight, Personality.Melee, 14, 90, Weapon.Sword, new PassiveStatAbility(name: "Holy Aura", description: "Hurts enemies near you 1/2 heart every two seconds.", 8, Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(status: Status.HolyAura)), nextJobs: new Jobs[]{Jobs.TempleKnight, Jobs.Transcendent}),
				new Job("Sensei", Jobs.Sensei, Personality.Melee, 14, 100, Weapon.Sword, new BeamAbility(name: "Kai Beam", description: "Shoots a beam that damages enemies for 4 hearts.", icon: 9, trigger: Trigger.Active, GameSound.Magic2, casttime: 1, cooldown: 12, target: Target.Enemy, beam: ProjectileTexture.KaiBeam, new StatChange(stat: Stat.Health, modifier: 8, false)), nextJobs: new Jobs[]{Jobs.TempleKnight, Jobs.Transcendent, Jobs.Dragoon}),
				new Job("Lancer", Jobs.Lancer, Personality.Speed, 16, 100, Weapon.Spear, new PhysicalAbility("Jump", "Jump through the air, hurting those you land near.", 5, Trigger.Active, GameSound.Jump, 3, Technique.Jump), nextJobs: new Jobs[]{Jobs.Transcendent, Jobs.Dragoon}),
				new Job("Ranger", Jobs.Ranger, Personality.Speed, 14, 110, Weapon.Sword, new PassiveStatAbility(name: "Wild Walker", description: "Doubles speed and attack when in tall grass and water.", 3, Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(status: Status.WildWalker)), nextJobs: new Jobs[]{Jobs.Valewalker, Jobs.Dragoon}),
				new Job("Cleric", Jobs.Cleric, Personality.Magic, 14, 100, Weapon.Staff, new CastableStatAbility(name: "Holy Armour", description: "Applies a buff that causes 1/2 damage from all attacks.", icon: 3, trigger: Trigger.Active, GameSound.Block, 1.5, 30, Target.Self, new StatChange(status: Status.DamageHalf, 30)), nextJobs: new Jobs[]{Jobs.Priest, Jobs.Psionic}),
				new Job("Curate", Jobs.Curate, Personality.Magic, 12, 100, Weapon.Staff, new CastableStatAbility(name: "Restore", description: "Restores 3 hearts over 3 seconds.", icon: 10, trigger: Trigger.Active, GameSound.Heal1, casttime: 0.75, cooldown: 10, Target.Self, new StatChange(stat: Stat.Health, modifier: 6, isMultiplied: false, seconds: 3)), nextJobs: new Jobs[]{Jobs.Priest, Jobs.Psionic}),
				new Job("Alchemist", Jobs.Alchemist, Personality.Magic, 12, 100, Weapon.Staff, new CastableStatAbility(name: "Strength Potion", description: "Brews a potion that increases your damage by 1 heart.", icon: 1, trigger: Trigger.Active, GameSound.Potion, casttime: 1, cooldown: 10, target: Target.Self, new StatChange(stat: Stat.Attack, modifier: 2, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Elementalist, Jobs.Chronomancer}),
				new Job("Magus", Jobs.Magus, Personality.Magic, 12, 100, Weapon.Staff, new CastableStatAbility(name: "Temporal Shatter", description: "Teleports all enemies to a random spot on the map.", icon: 8, trigger: Trigger.Active, GameSound.Magic3, casttime: 0, cooldown: 10, target: Target.Enemy, new StatChange(status: Status.Teleport)), nextJobs: new Jobs[]{Jobs.Elementalist, Jobs.Chronomancer})
			};
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Temple Knight's Penitence uses modifier 15 with isMultiplied false for "+15% speed". The
		/// other speed changes here pass a multiplier such as 1.5 with isMultiplied true, so the two
		/// forms are read differently.
		/// </summary>
		private void addRound6()
		{
			// Round 5, nine jobs. Templar is reached from both Crusader and Temple Knight, and
			// Kaiser from both Transcendent and Dragoon.
			JobList jobs = light;
			int round = 5;
			// Penitence is the only ability in this class that uses Trigger.Hit. Psionic Stun
			// targets enemies with three 2-second changes: Stun, KnockbackImmune and NoDamage.
			// Status-only changes such as Teleport, Blink, Resurrect and Cooldownfinish pass no
			// seconds argument. Trigleam is a ProjectileAbility with a Health modifier of 6,
			// described as 3 hearts.
			Job[] allJobs = new Job[]{
				new Job("Crusader", Jobs.Crusader, Personality.Melee, 18, 90, Weapon.Spear, new PhysicalAbility("Hallowed Blow", "Performs a swift thrust attack that hits for 2 hearts.", 6, Trigger.Active, gameSound: GameSound.BigBlow, cooldown: 6.0, Technique.HallowedBlow), nextJobs: new Jobs[]{Jobs.Angel, Jobs.Templar}),
				new Job("Temple Knight", Jobs.TempleKnight, Personality.Melee, 16, 90, Weapon.Sword, new PassiveStatAbility(name: "Penitence", description: "Gain +15% speed every time you're hit.", 4, Trigger.Hit, GameSound.None, Target.Self, new StatChange(stat: Stat.Speed, modifier: 15, isMultiplied: false)), nextJobs: new Jobs[]{Jobs.Templar}),
				new Job("Transcendent", Jobs.Transcendent, Personality.Speed, 14, 100, Weapon.Sword, new CastableStatAbility(name: "Teleport", description: "Teleport yourself to a random spot on the map.", 8, Trigger.Active, GameSound.Magic4, casttime: 0, cooldown: 6, target: Target.Self, new StatChange(status: Status.Teleport)), nextJobs: new Jobs[]{Jobs.Kaiser}),
				new Job("Dragoon", Jobs.Dragoon, Personality.Speed, 18, 100, Weapon.Sword, new PhysicalAbility("Leap", "Leap far through the air, hurting those you land near.", 5, Trigger.Active, GameSound.Jump, 3, Technique.Leap), nextJobs: new Jobs[]{Jobs.Kaiser, Jobs.Preserver}),
				new Job("Valewalker", Jobs.Valewalker, Personality.Speed, 14, 120, Weapon.Sword, new CastableStatAbility(name: "Shift", description: "Teleports yourself forward a short distance forward.", 8, Trigger.Active, GameSound.Magic4, casttime: 0, cooldown: 3, target: Target.Self, new StatChange(status: Status.Blink)), nextJobs: new Jobs[]{Jobs.Preserver}),
				new Job("Priest", Jobs.Priest, Personality.Magic, 14, 100, Weapon.Staff, new PassiveStatAbility(name: "Afterlife", description: "On death, resurrect to a random spot on the map with half max health.", 10, Trigger.Passive, GameSound.None, Target.Self, new StatChange(status: Status.Resurrect)), nextJobs: new Jobs[]{Jobs.Vicar}),
				new Job("Psionic", Jobs.Psionic, Personality.Magic, 14, 100, Weapon.Staff, new CastableStatAbility(name: "Psionic Stun", description: "Stuns all opponents for 2 seconds.", icon: 8, trigger: Trigger.Active, GameSound.Magic3, casttime: 0, cooldown: 12, target: Target.Enemy, new StatChange(status: Status.Stun, seconds: 2), new StatChange(status: Status.KnockbackImmune, seconds: 2), new StatChange(status: Status.NoDamage, seconds: 2)), nextJobs: new Jobs[]{Jobs.Vicar}),
				new Job("Chronomancer", Jobs.Chronomancer, Personality.Magic, 14, 110, Weapon.Staff, new CastableStatAbility(name: "Worm Hole", description: "Finishes the cooldown of your other ability.", icon: 8, trigger: Trigger.Active, GameSound.Magic5, casttime: 0, cooldown: 5, target: Target.Self, new StatChange(status: Status.Cooldownfinish)), nextJobs: new Jobs[]{Jobs.Wizard}),
				new Job("Elementalist", Jobs.Elementalist, Personality.Magic, 14, 100, Weapon.Staff, new ProjectileAbility(name: "Trigleam", description: "Shoots a magic beam that does 3 hearts of damage.", icon: 9, trigger: Trigger.Active, GameSound.Magic2, casttime: 0, cooldown: 9, target: Target.Enemy, projectile: ProjectileTexture.Trigleam, new StatChange(stat: Stat.Health, modifier: 6, false)), nextJobs: new Jobs[]{Jobs.Wizard})
			};
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Round 6, six jobs. Each of them lists two successors in the final round.
		/// </summary>
		private void addRound7()
		{
			JobList jobs = light;
			int round = 6;
			// Benediction mixes an additive Attack change of 2 with a Speed multiplier of 1.5,
			// both lasting 15 seconds, which its description reports as 2x damage and 1.5x speed.
			// Kaiser's three status changes pass 10 positionally in the seconds slot. White Fire
			// is a BeamAbility and Black Fire a ProjectileAbility, and both target Target.Enemy.
			Job[] allJobs = new Job[]{
				new Job("Angel", Jobs.Angel, Personality.Melee, 20, 90, Weapon.Spear, new CastableStatAbility(name: "Benediction", description: "Applies a buff that blesses you with 1.5x speed and 2x damage.", icon: 3, trigger: Trigger.Active, GameSound.Buff2, casttime: 0, cooldown: 25, target: Target.Self, new StatChange(stat: Stat.Attack, modifier: 2, isMultiplied: false, seconds: 15), new StatChange(stat: Stat.Speed, modifier: 1.5, isMultiplied: true, seconds: 15)), nextJobs: new Jobs[]{Jobs.Celestial, Jobs.Archangel}),
				new Job("Templar", Jobs.Templar, Personality.Melee, 18, 90, Weapon.Sword, new CastableStatAbility(name: "Blessed", description: "Casts a shield on you that protects from the next attack you receive.", icon: 1, trigger: Trigger.Active, gameSound: GameSound.Block, casttime: 0.75, cooldown: 7, target: Target.Self, new StatChange(status: Status.OneAttackImmune)), nextJobs: new Jobs[]{Jobs.Archangel, Jobs.Lightblade}),
				new Job("Kaiser", Jobs.Kaiser, Personality.Melee, 18, 90, Weapon.Sword, new CastableStatAbility(name: "Eye for an Eye", description: "Puts a reflective shield up that damages attackers that strike you.", icon: 5, trigger: Trigger.Active, GameSound.Block, casttime: 0, cooldown: 30, target: Target.Self, new StatChange(status: Status.ReflectDamage, 10), new StatChange(status: Status.HalfKnockback, 10), new StatChange(status: Status.DamageHalfPhysical, 10)), nextJobs: new Jobs[]{Jobs.Lightblade, Jobs.Diviner}),
				new Job("Preserver", Jobs.Preserver, Personality.Speed, 16, 110, Weapon.Sword, new CastableStatAbility(name: "Gale", description: "Shifts the wind to blow in the direction you're facing.", icon: 8, trigger: Trigger.Active, GameSound.Buff1, casttime: 0, cooldown: 3, target: Target.Self, new StatChange(status: Status.WeatherChange)), nextJobs: new Jobs[]{Jobs.Lightblade, Jobs.Diviner}),
				new Job("Vicar", Jobs.Vicar, Personality.Magic, 16, 100, Weapon.Staff, new BeamAbility(name: "White Fire", description: "Shoots a beam of fire that does 3 hearts of damage.", icon: 9, trigger: Trigger.Active, GameSound.Magic2, casttime: 1, cooldown: 6, target: Target.Enemy, beam: ProjectileTexture.WhiteFire, new StatChange(stat: Stat.Health, modifier: 6, false)), nextJobs: new Jobs[]{Jobs.Diviner, Jobs.Devout}),
				new Job("Wizard", Jobs.Wizard, Personality.Magic, 16, 100, Weapon.Staff, new ProjectileAbility(name: "Black Fire", description: "Shoots a black fireball that does 2 hearts of damage.", icon: 9, trigger: Trigger.Active, GameSound.Fire2, casttime: 0, cooldown: 6, target: Target.Enemy, projectile: ProjectileTexture.Blackfire, new StatChange(stat: Stat.Health, modifier: 4, false)), nextJobs: new Jobs[]{Jobs.Devout, Jobs.Archmagus})
			};
			jobs.addRound(round, allJobs);
		}

		/// <summary>
		/// Round 7, the final tier of six jobs. Every entry passes new Jobs[0], an empty array
		/// rather than null, which marks the end of the progression.
		/// </summary>
		private void addRound8()
		{
			JobList jobs = light;
			int round = 7;
			// Virtue passes NoDamage with a positional 5 in the seconds slot. Absolution is a
			// passive additive Attack change of 2, and Divine Mind carries only Status.Halftime.
			// Shadow Blast's 0.05 cooldown matches the near-zero cooldowns of Fireball, Bow and
			// Operate in earlier rounds.
			Job[] allJobs = new Job[]{
				new Job("Celestial", Jobs.Celestial, Personality.Melee, 20, 100, Weapon.Spear, new CastableStatAbility(name: "Virtue", description: "Summon a shield that reduces all damage to zero for 5 seconds.", icon: 1, trigger: Trigger.Active, gameSound: GameSound.Buff3, casttime: 0, cooldown: 15, target: Target.Self, new StatChange(status: Status.NoDamage, 5)), nextJobs: new Jobs[0]),
				new Job("Archangel", Jobs.Archangel, Personality.Melee, 20, 100, Weapon.Spear, new PassiveStatAbility(name: "Absolution", description: "Regular attacks do 2x damage.", 1, Trigger.Passive, GameSound.None, Target.Self, new StatChange(stat: Stat.Attack, modifier: 2, isMultiplied: false)), nextJobs: new Jobs[0]),
				new Job("Lightblade", Jobs.Lightblade, Personality.Melee, 20, 100, Weapon.Sword, new PassiveStatAbility(name: "Subduction", description: "Slows an enemy when you strike them.", 6, Trigger.Passive, GameSound.None, Target.Self, new StatChange(status: Status.Subduction)), nextJobs: new Jobs[0]),
				new Job("Diviner", Jobs.Diviner, Personality.Melee, 18, 110, Weapon.Sword, new PassiveStatAbility(name: "Divine Mind", description: "Halves all cast times and cool downs of your abilities.", 8, Trigger.Passive, gameSound: GameSound.None, target: Target.Self, new StatChange(status: Status.Halftime)), nextJobs: new Jobs[0]),
				new Job("Devout", Jobs.Devout, Personality.Melee, 18, 100, Weapon.Staff, new ProjectileAbility(name: "Flare", description: "Creates a powerful flare around you that hits for 4 hearts.", icon: 2, trigger: Trigger.Active, GameSound.Fire2, casttime: 0.4, cooldown: 6, target: Target.Enemy, projectile: ProjectileTexture.Flare, new StatChange(stat: Stat.Health, modifier: 8, false)), nextJobs: new Jobs[0]),
				new Job("Archmagus", Jobs.Archmagus, Personality.Magic, 18, 100, Weapon.Staff, new BeamAbility(name: "Shadow Blast", description: "Shoots a beam of dark fire that does 2 hearts of damage.", icon: 9, trigger: Trigger.Active, GameSound.Magic2, casttime: 1, cooldown: 0.05, target: Target.Enemy, beam: ProjectileTexture.Shadowblast, new StatChange(stat: Stat.Health, modifier: 4, false)), nextJobs: new Jobs[0])
			};
			// addRound has no case for an index above 7, so this is the last round that can be
			// registered.
			jobs.addRound(round, allJobs);
		}

        /// <summary>
        /// Reaches the same shared ContentManager as Initialize through the stored Game, and loads
        /// no assets itself.
        /// </summary>
        protected void LoadContent()
        {
            ContentManager Content = Game.Content;
        }

	}
}
