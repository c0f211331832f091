/*
 * Declares enumerations for character and game states, selection steps, jobs, statuses, sounds,
 * music, textures, weapons and weather, holding no logic of their own. Members without an explicit
 * value are numbered from zero in declaration order, so inserting or reordering one renumbers
 * every later member. Several lists place a Count member after their entries, whose value equals
 * the number of entries before it, and others end in a None or NoJob placeholder.
 */
namespace GrandClassMelee
{
    
    /// <summary>
    /// Numbered from Idle as 0 to PhysicalAbility as 11, so a zero-initialized field of this type
    /// reads as Idle.
    /// </summary>
    public enum CharacterState{
        Idle,
        Walking,
        Attacking,
        Strafing,
        Parry,
        Struck,
        Casting,
        FinishCast,
        Dying,
        Dead,
        Dash,
        PhysicalAbility
    }
	
    /// <summary>
    /// Off is 0, so default(Difficulty) is Off; Easy 1, Medium 2 and Hard 3 rise in order, so
    /// levels can be compared with &lt; and &gt;.
    /// </summary>
    public enum Difficulty {
        Off,
        Easy,
        Medium,
        Hard
    }
    
    /// <summary>
    /// Values are left 0, down 1, right 2, up 3, so the underlying number follows this order rather
    /// than alphabetical order.
    /// </summary>
    public enum Direction {
        left,
        down,
        right,
        up
    }
	
    /// <summary>
    /// Every entry has an explicit value from 0 to 51 with no gaps, so Count is implicitly 52; a
    /// new entry inserted before Count with value 52 moves Count to 53 automatically.
    /// </summary>
    public enum EffectTexture
    {
        AOEFire=0,
        Aura=1,
        AstralRingBack=2,
        AstralRingFront=3,
        AutumnGrassMove=4,
        AutumnLeaf=5,
        BlueRing=6,
        Explosion=7,
        FireTrail=8,
        GreenAura=9,
        ArrowExplosion=10,
        GreenRing=11,
        GroundExplosion=12,
        Whirlwind=13,
        Gale=14,
        HitGlint=15,
        HolyAura=16,
        HolyAuraEnd=17,
        Leaf=18,
        WormHole=19,
        SlowAura=20,
        SlowAuraEnd=21,
        HallowedBlow=22,
        HealingAura=23,
        HealingAuraEnd=24,
        LineExplosion=25,
        CastFlash=26,
        MegaMuzzleFlashMap=27,
        MuzzleFlash=28,
        BowMuzzleFlash=29,
        ParryGlint=30,
        RainDown=31,
        RedAura=32,
        RedRing=33,
        RoundExplosion=34,
        Shadow=35,
        Shift=36,
        SmokeExplosion=37,
        SmokeyGroundExplosion=38,
        SpringGrassMove=39,
        SpringLeaf=40,
        SummerGrassMove=41,
        SummerLeaf=42,
        TriangleExplosion=43,
        WaterMove=44,
        WinterGrassMove=45,
        WinterLeaf=46,
        YellowAura=47,
        YellowRing=48,
        KaiBeamExplosion=49,
        WhiteFireExplosion=50,
        ShadowblastExplosion=51,
        Count
    }
	
    /// <summary>
    /// Spring through Winter are 2 to 5 here but 1 to 4 in Season, so converting between the two by
    /// number is off by one.
    /// </summary>
    public enum GameMusic{
        Menu1,
        Menu2,
        Spring,
        Summer,
        Autumn,
        Winter
    }
	
    /// <summary>
    /// Back is 0 and None is last at 45, so a default-initialized GameSound is Back, not None.
    /// </summary>
    public enum GameSound
    {
        Back,
        Beast,
        BeastDie,
        BeastStruck,
        BigBlow,
        Block,
        Bog,
        Buff1,
        Buff2,
        Buff3,
        Casting,
        Death,
        Dodge,
        Fire1,
        Fizzle,
        Deflect,
        Potion,
        Fire2,
        Grass,
        Heal1,
        Heal2,
        Land,
        Jump,
        Magic1,
        Magic2,
        Magic3,
        Magic4,
        Magic5,
        Move,
        Parry,
        Pierce,
        Rain,
        Rush,
        Select,
        Shoot,
        Shout,
        SkelDie,
        SkelStruck,
        Spear,
        Staff,
        Summon,
        Strike,
        Sword,
        Water,
        Wind,
        None
    }
	
    /// <summary>
    /// None is 0, so an unset GameState field reads as None.
    /// </summary>
    public enum GameState {
        None,
        Started,
        Logo,
        Menu,
        PlayLocal,
        PlayNetwork,
        JobSelection,
        Battle,
        Victory,
        Options
    }
	
    /// <summary>
    /// Adept is 0 and NoJob comes last, so a default-initialized Jobs value is Adept rather than
    /// NoJob, and NoJob's value equals the number of jobs listed before it.
    /// </summary>
    public enum Jobs {
        Adept,
        Page,
        Chronomancer,
        Archmagus,
        Celestial,
        Apprentice,
        Disciple,
        Marauder,
        Neophyte,
        Savant,
        Squire,
        Vagabond,
        Acolyte,
        Bandit,
        Bowyer,
        DarkKnight,
        Initiate,
        ManatArms,
        Mercenary,
        Militia,
        Mystic,
        Pikeman,
        Redeemed,
        Scribe,
        Soothsayer,
        Swordsman,
        TaintedSoul,
        Abjurer,
        Apothecary,
        Archer,
        Barbarian,
        Bard,
        Brigand,
        Druid,
        Fencer,
        Friar,
        Gallant,
        Ghoul,
        Grimblade,
        Halberdier,
        Necromancer,
        Pirate,
        Savage,
        Seer,
        Sharpshooter,
        Soldier,
        Sorcerer,
        Thief,
        Transmuter,
        Warrior,
        Assassin,
        Blademaster,
        Bonedancer,
        Buccaneer,
        Cavalier,
        Channeler,
        Chemist,
        Doctor,
        Evoker,
        Hunter,
        Knight,
        Lich,
        Mage,
        Marksman,
        Minion,
        Minstrel,
        Monk,
        Paladin,
        Phalanx,
        Prophet,
        Rogue,
        Samurai,
        Sentinel,
        Slayer,
        Specter,
        Vampire,
        Zealot,
        Alchemist,
        Beastmaster,
        BlackKnight,
        Bombardier,
        Champion,
        Cleric,
        Devourer,
        Enchanter,
        Fiend,
        Geomancer,
        Gladiator,
        Guardian,
        HolyKnight,
        Infiltrator,
        Lancer,
        Magus,
        Oracle,
        Ranger,
        Sadist,
        Sensei,
        Shadowblade,
        SoulLord,
        Psionic,
        Thaumaturge,
        Troubadour,
        Animist,
        Avatar,
        Crusader,
        Curate,
        Demon,
        Dragoon,
        DreadKnight,
        Eldritch,
        Elementalist,
        Hellspawn,
        Ninja,
        Priest,
        Raider,
        Saboteur,
        Shaman,
        Stormblade,
        TempleKnight,
        TimeMage,
        Transcendent,
        Valewalker,
        Virtuoso,
        Warden,
        Witch,
        Angel,
        CraftKeeper,
        DarkRanger,
        Deathstalker,
        Devil,
        EarthMage,
        Fallen,
        Golem,
        GrandHarlequin,
        Kaiser,
        Mediator,
        Preserver,
        Reaver,
        Templar,
        Unbound,
        Valiant,
        Vicar,
        Warlock,
        Wizard,
        Archangel,
        Archdevil,
        Defender,
        Devout,
        Diplomat,
        Diviner,
        Flayer,
        Lightblade,
        Nightblade,
        ShadowMage,
        Spiritmonger,
        Summoner,
        Thane,
        Titan,
        NoJob
    }
	
    /// <summary>
    /// Explicit values run from 0 to 25 without gaps, so Count is 26; names keep their mixed casing
    /// exactly as listed.
    /// </summary>
    public enum MenuTexture
    {
        AbilityIcons=0,
        aButton=1,
        CastbarFrame=2,
        CastbarFrameBlue=3,
        CastbarFrameYellow=4,
        abilitymechanics=5,
        HeartFrame=6,
        arrow=7,
        background=8,
        backgroundcenter=9,
        bButton=10,
        blank=11,
        border=12,
        box=13,
        CastcoolBar=14,
        CastBar=15,
        title=16,
        gradient=17,
        icons=18,
        icons2=19,
        players=20,
        statuses=21,
        winningScreen=22,
        classtree=23,
        controls=24,
        gamerules=25,
        Count
    }
	
    /// <summary>
    /// None is last at 3, so default(Path) is Light rather than None.
    /// </summary>
    public enum Path
    {
        Light,
        Balance,
        Dark,
        None
    }
	
    public enum Personality{
        Melee,
        Speed,
        Magic
    }
	
    public enum Pet{
        Golem,
        Skeleton,
        Wolf
    }
	
    /// <summary>
    /// Count is set to 14, the number of entries from Scorch at 0 through Shadowblast at 13.
    /// </summary>
    public enum ProjectileTexture
    {
        Scorch=0,
        Fireball=1,
        MagicBolt=2,
        Arrow=3,
        Trigleam=4,
        Blackfire=5,
        Fireblast=6,
        Flare=7,
        GroundPound=8,
        LumaPillars=9,
        Lunge=10,
        KaiBeam=11,
        WhiteFire=12,
        Shadowblast=13,
        Count=14,
        ThreeArrow=15
    }
	
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
	
    /// <summary>
    /// Random is 0 and is the default; the four seasons follow as 1 to 4.
    /// </summary>
    public enum Season
    {
        Random,
        Spring,
        Summer,
        Autumn,
        Winter
    }
	
    /// <summary>
    /// Unselected is 0 and the default; Computer is 6 and None is last at 7.
    /// </summary>
    public enum SelectionState{
        Unselected,
        ChoosingPath,
        ChoosingJob,
        ChoosingAbility,
        ChoosingTeam,
        Waiting,
        Computer,
        None
    }
    
    /// <summary>
    /// None is last at 4, so a default Stat is Stamina.
    /// </summary>
    public enum Stat {
        Stamina,
        Speed,
        Attack,
        Health,
        None
    }
    
    /// <summary>
    /// Values run 0 to 34 with no gaps and None is 34, so a zero-initialized Status means
    /// StunImmune, not None.
    /// </summary>
    public enum Status {
        StunImmune=0,
        MagicImmune=1,
        HalfKnockback=2,
        ExtraAttack=3,
        SlowAura=4,
        HolyAura=5,
        Subduction=6,
        Cooldownfinish=7,
        WeatherChange=8,
        Blink=9,
        Curenegative=10,
        Teleport=11,
        KnockbackImmune=12,
        Deflect=13,
        PhysicalImmune=14,
        KnockbackBig=15,
        Stun=16,
        Selfstun=17,
        DamageCap=18,
        ReflectDamage=19,
        DamageHalf=20,
        DamageHalfPhysical=21,
        DamageHalfMagical=22,
        WeatherImmune=23,
        PoisonImmune=24,
        Resurrect=25,
        FastAttack=26,
        WildWalker=27,
        OneAttackImmune=28,
        Halftime=29,
        Cantturn=30,
        NoDamage=31,
        Heroism=32,
        HealingAura=33,
        None=34
    }
    
    public enum Target {
        Self,
        Friendly,
        Enemy,
        None
    }
    
    /// <summary>
    /// Explicit values run 0 to 9, with Attack at 8 placed between Desecrate and GreaterWhirlwind.
    /// </summary>
    public enum Technique {
        Whirlwind=0,
        HolyStrike=1,
        Leap=2,
        Jump=3,
        LeapSlash=4,
        RegalThrust=5,
        HallowedBlow=6,
        Desecrate=7,
        Attack=8,
        GreaterWhirlwind=9
    }
    
    /// <summary>
    /// None is 7 and Passive is 0, so a default Trigger reads as Passive.
    /// </summary>
    public enum Trigger {
        Passive=0,
        Active=1,
        Hit=2,
        Strike=3,
        Death=4,
        Slash=5,
        Parry=6,
        None=7
    }
    
    /// <summary>
    /// Count is 5, one more than Enersword at 4, matching the number of weapon entries.
    /// </summary>
    public enum Weapon {
        Sword=0,
        Spear=1,
        Staff=2,
        EnerSpear=3,
        Enersword=4,
        Count=5
    }
    
    /// <summary>
    /// None is 0 and the default; the named strengths step by 200, so casting to int yields 200,
    /// 400 or 600 directly.
    /// </summary>
    public enum WeatherStrength {
        None=0,
        Weak=200,
        Medium=400,
        Strong=600
    }
}
