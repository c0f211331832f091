/*
 * Runs one round of a four-player arena fight. LoadContent picks the season, terrain, sounds and
 * starting weather, and builds a fading name tag for each fighter. Update then advances the clock,
 * wind, drifting leaves and live effects, and resolves beam and projectile hits, melee strikes,
 * parries, footstep sounds, obstacle collisions and body pushes. Draw renders the map, effects,
 * fighters and each player's HUD corner. HandleInput pauses on request or on an unplugged human
 * pad, and otherwise turns pad input into character actions. Effects that other code queues on
 * CharacterManager.EffectList are moved into this screen's EffectList every update. When the clock
 * expires or CharacterManager reports game over, updates stop and a ScoringScreen is pushed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace GrandClassMelee
{
    /// <summary>
    /// Shares round state with other code through static-looking members of ScreenManager (weather,
    /// weatherDirection, currentSeason, Round) and through CharacterManager, which owns every
    /// Character and the queue of newly spawned effects.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Created once in LoadContent and released in UnloadContent, so the terrain, sounds and
        /// leaf texture live exactly as long as this screen.
        /// </summary>
        ContentManager content;

        Rectangle clientBounds;

        SpriteFont gameFont;

        Texture2D border;
        Texture2D heart;
        Texture2D leaf;

        /// <summary>
        /// Remaining round time in milliseconds, copied from ScreenManager.gamePlayTimer. A
        /// negative start value means the round has no clock.
        /// </summary>
        int timer;
        /// <summary>
        /// Milliseconds left in which the name tags fade in. Once it reaches zero they fade out
        /// again.
        /// </summary>
        int playersTimer;

        /// <summary>
        /// Fixed in LoadContent from the starting timer. Both the countdown and the clock text
        /// depend on it.
        /// </summary>
        bool showClock;

        /// <summary>
        /// Name tag sprite per player slot, indexed by (int)PlayerNumber. A slot stays null when no
        /// character uses it, and Update and Draw skip null slots.
        /// </summary>
        Sprite[] players;

        int roundNumber;
        /// <summary>
        /// Milliseconds since the last leaf spawned. It is compared against a threshold that
        /// shrinks as the wind grows.
        /// </summary>
        int timeSinceLeaf = 0;
        /// <summary>
        /// Cleared when the round ends, so the end-of-round work and the ScoringScreen push happen
        /// only once.
        /// </summary>
        bool isUpdateable;

        /// <summary>
        /// Milliseconds since the wind last changed direction. It is paired with randomDirection to
        /// give a random change interval.
        /// </summary>
        int timeSinceWeatherDirection;
        int timeSinceWeatherStrength;
        /// <summary>
        /// Countdown to the next time the name tags are shown again. It starts at 20000 and is
        /// reloaded to 20000 each time it runs out.
        /// </summary>
        int timeSincePlayers;

        int timeSinceCloud;

        /// <summary>
        /// One flag per player, true while ability 1 is ready. A false-to-true flip is what fires
        /// the one-off ready flash over that player's castbar. cast2 does the same for ability 2.
        /// </summary>
        bool[] cast1;
        bool[] cast2;

        public int windowWidth;
        public int windowHeight;

        /// <summary>
        /// Debug switch. When set, Draw overlays translucent boxes for weapon, body and obstacle
        /// rectangles, plus each obstacle's depth.
        /// </summary>
        private bool drawHitBoxes = false;

        public SoundEffect grassSound;
        public SoundEffect rainSound;
        public SoundEffect windSound;
        public SoundEffect waterSound;

        private Terrain terrain;
        InputState inputState;

        List<PlayerIndex> ControllingPlayers = new List<PlayerIndex>();

        /// <summary>
        /// Forwards to the terrain's list, so obstacle collision and drawing always see whatever
        /// the terrain currently holds.
        /// </summary>
        private List<Obsticle> Obsticles { get { return terrain.Obsticles; } }

        /// <summary>
        /// Every live effect this screen updates and draws. AI characters are handed this same list
        /// object so they can read projectile positions.
        /// </summary>
        public List<Effect> EffectList = new List<Effect>();
        private List<Foliage> Foliage = new List<Foliage>();

        private Random random = new Random();

        /// <summary>
        /// Random jitter of 0–199 ms added to the leaf spawn interval. It starts at the field
        /// default of 0.
        /// </summary>
        private int randomLeaf;
        private int randomDirection;
        private int randomStrength;
        #endregion

        #region Initialization

        /// <summary>
        /// Only stores the round number and sets fixed values. Anything needing ScreenManager waits
        /// for LoadContent, which runs once the screen has been added.
        /// </summary>
        public GameplayScreen(int roundNumber)
        {
            this.roundNumber = roundNumber;
            
            // The screen fades in over half a second and out over one second. Draw darkens the
            // back buffer while TransitionPosition is above zero.
            TransitionOnTime = TimeSpan.FromSeconds(.5f);
            TransitionOffTime = TimeSpan.FromSeconds(1f);
            
            inputState = new InputState();

            isUpdateable = true;

            // Both ready flags start true, so no ready flash plays at the start. A flag first has
            // to drop to false when a cooldown begins.
            cast1 = new bool[4];
            cast2 = new bool[4];
            for (int i = 0; i < 4; i++) { cast1[i] = true; cast2[i] = true; }
        }

        /// <summary>
        /// Order matters here: the season must be resolved before the song, the terrain and the
        /// season-specific leaf texture are chosen from it.
        /// </summary>
        public override void LoadContent()
        {

            // Reuses an existing ContentManager if LoadContent runs again, rather than creating a
            // second one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = ScreenManager.Font;

            ScreenManager.weather = WeatherStrength.None;
            // The round starts with no wind but with a random direction already set, so the first
            // strength change has a direction to blow in.
            ScreenManager.weatherDirection = (Direction)random.Next(4);

            timer = ScreenManager.gamePlayTimer;

            // For example, a gamePlayTimer of 180000 gives a three-minute clock, while -1 hides
            // the clock and stops the countdown.
            showClock = timer >= 0;

            // The name tags fade in for the first 4 seconds of the round.
            playersTimer = 4000;
            
            ScreenManager.Round = roundNumber;
            players = new Sprite[4];
            for (int i = 0; i < 4; i++) players[i] = null;

            windowWidth = ScreenManager.windowWidth;
            windowHeight = ScreenManager.windowHeight;

            clientBounds = new Rectangle(0, 0, windowWidth, windowHeight);

            // A Random season is replaced by random.Next(4) + 1 cast to Season. The choice is
            // written back to ScreenManager, so the next round's cyclic advance starts from a
            // concrete season.
            if (ScreenManager.currentSeason == Season.Random)
                ScreenManager.currentSeason = (Season)(random.Next(4) + 1);
            MusicManager.ChangeSong(ScreenManager.currentSeason);

            terrain = new Terrain(content, ScreenManager.currentSeason, clientBounds);

            border = content.Load<Texture2D>("Images/Menu/border");

            heart = content.Load<Texture2D>("Images/Menu/icons2");
            leaf = content.Load<Texture2D>("Images/Effects/" + ScreenManager.currentSeason + "Leaf");

            grassSound = content.Load<SoundEffect>("Sounds/Grass");
            windSound = content.Load<SoundEffect>("Sounds/Wind");
            rainSound = content.Load<SoundEffect>("Sounds/Rain");
            waterSound = content.Load<SoundEffect>("Sounds/Water");

            // Starting jitter: the first wind direction change comes after 15–35 s and the first
            // strength change after 10–60 s.
            randomDirection = random.Next(20000);
            randomStrength = random.Next(50000);

            // The next reshowing of the name tags is 20 s away.
            timeSincePlayers = 20000;

            List<Character> characterList = CharacterManager.EveryCharacter;

            // Team mode is on when two different slots share the same positive isPlaying value.
            // For example, {1, 2, 1, 0} makes slots 0 and 2 teammates, so team becomes true. Any
            // value of 0 or below is ignored.
            bool team = false;
            for (int i = 0; i < 4; i++) for (int ii = 0; ii < 4; ii++) if (i != ii)
                        if (CharacterManager.isPlaying[i] > 0 && CharacterManager.isPlaying[ii] > 0)
                            if (CharacterManager.isPlaying[i] == CharacterManager.isPlaying[ii]) team = true;

            foreach (Character c in characterList)
            {
                // In free-for-all rounds each character's team ring is removed, so only team games
                // show rings.
                if (!team) c.PlayerSprite.teamring = null;
                // Each tag uses the players menu texture with frame size 60×60, selected by the
                // player number, and is tinted with the team color.
                players[(int)c.PlayerNumber] = new Sprite(ImageManager.GetMenuTexture(MenuTexture.players), (int)c.PlayerNumber, new Point(60,60), 1);
                players[(int)c.PlayerNumber].Color = CharacterManager.GetTeamColor(c.PlayerNumber);
                // Only the humans' pads pause the round when unplugged.
                if (!(c is AI)) ControllingPlayers.Add(c.PlayerNumber);
            }
            // Resets the game clock so the time spent loading is not counted as elapsed time in
            // the first Update.
            ScreenManager.Game.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            // Unloads everything loaded through this screen's content manager, including the
            // terrain, the sounds and the leaf texture.
            content.Unload();
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// All simulation, including the round-end checks, runs only while the screen is active and
        /// isUpdateable is true. Pausing, or ending the round, freezes the timers, the weather and
        /// the characters.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Every timer below advances by the ElapsedGameTime milliseconds of this frame.
            if (IsActive && isUpdateable)
            {
                timeSinceLeaf += gameTime.ElapsedGameTime.Milliseconds;
                timeSinceCloud += gameTime.ElapsedGameTime.Milliseconds;
                terrain.Update(gameTime);
                timeSinceWeatherDirection += gameTime.ElapsedGameTime.Milliseconds;
                timeSinceWeatherStrength += gameTime.ElapsedGameTime.Milliseconds;

                // playersTimer and timeSincePlayers count down, while the other timers count up.
                if (playersTimer > 0) playersTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (timeSincePlayers > 0) timeSincePlayers -= gameTime.ElapsedGameTime.Milliseconds;                

                // Every 20 s the tags get a fresh 2 s fade-in window.
                if (timeSincePlayers <= 0) { timeSincePlayers = 20000; playersTimer=2000; }

                // Fade-out drops alpha by 10 per update until it falls below 20, which is also
                // where Draw stops drawing the tag. For example, an alpha of 250 needs 24 updates
                // to reach 10.
                if (playersTimer <= 0)
                    for (int i = 0; i < 4; i++)
                        if (players[i] != null)
                            if (players[i].Color.A >= 20) { Color temp = players[i].Color; temp.A = (byte)Math.Max(temp.A - 10, 0); players[i].Color = temp; }

                // Fade-in adds 10 per update while alpha is below 240, clamped to 255. For
                // example, 235 becomes 245 and then stops.
                if (playersTimer > 0)
                    for (int i = 0; i < 4; i++)
                        if (players[i] != null)
                            if (players[i].Color.A < 240) { Color temp = players[i].Color; temp.A = (byte)Math.Min(temp.A  + 10, 255) ; players[i].Color = temp; }

                // The wind turns to one of the four directions at intervals of 15000 + 0–19999 ms,
                // so every 15–35 s. A new jitter is drawn each time.
                if (timeSinceWeatherDirection > 15000 + randomDirection)
                {
                    timeSinceWeatherDirection = 0;
                    randomDirection = random.Next(20000);
                    ScreenManager.weatherDirection = (Direction)random.Next(4);
                }

                // Wind strength is rerolled every 10–60 s.
                if (timeSinceWeatherStrength > 10000 + randomStrength)
                {
                    timeSinceWeatherStrength = 0;
                    randomStrength = random.Next(50000);
                    // chance is 0–9: values 0–4 give no wind (50%), 5–7 weak (30%), 8 medium (10%)
                    // and 9 strong (10%). The wind sound is played at 0.4, 0.8 or default volume,
                    // and is removed when the wind is calm.
                    int chance = random.Next(10);
                    if (chance < 5) { ScreenManager.weather = WeatherStrength.None; SoundManager.RemoveSound(GameSound.Wind); }
                    else if (chance < 8) { ScreenManager.weather = WeatherStrength.Weak; SoundManager.PlaySound(GameSound.Wind,.4f); }
                    else if (chance < 9) { ScreenManager.weather = WeatherStrength.Medium; SoundManager.PlaySound(GameSound.Wind,.8f); }
                    else if (chance <= 9) { ScreenManager.weather = WeatherStrength.Strong; SoundManager.PlaySound(GameSound.Wind); }
                }

                // The integer value of the current weather strength is subtracted from 600 ms, so
                // stronger settings shorten the wait between leaves. Another 0–199 ms of jitter is
                // added on top, and the jitter is redrawn with each leaf.
                if (timeSinceLeaf > 600 - (int)ScreenManager.weather + randomLeaf)
                {
                    randomLeaf = random.Next(200);
                    // Each leaf is created drifting in the current wind direction. In spring,
                    // rotationSpeed is set to 0 so the leaves don't spin.
                    Foliage newFoliage = new Foliage(leaf, new Point(30, 30), 10, ScreenManager.weatherDirection, false);
                    if (ScreenManager.currentSeason == Season.Spring)
                        newFoliage.rotationSpeed = 0;
                    Foliage.Add(newFoliage);
                    timeSinceLeaf = 0;
                }

                // Leaves are first collected and then removed, because removing from a List while
                // a foreach is enumerating it throws.
                List<Foliage> foliageToDelete = new List<Foliage>();
                foreach (Foliage foliage in Foliage)
                {
                    foliage.Update(gameTime);
                    // Every leaf is re-aimed at the current wind each update, so existing leaves
                    // follow a change of direction too.
                    foliage.ChangeDirection(ScreenManager.weatherDirection);
                    if (foliage.isOffscreen) foliageToDelete.Add(foliage);
                }

                foreach (Foliage foliage in foliageToDelete)
                {
                    Foliage.Remove(foliage);
                }

                // Effects leave the list in one of two ways. Those in effectsToDelete first spawn
                // their end effect. Those in effectsToExpire, which have drifted off screen, just
                // vanish.
                List<Effect> effectsToDelete = new List<Effect>();
                List<Effect> effectsToExpire = new List<Effect>();

                foreach (Effect effect in EffectList)
                {
                    effect.Update(gameTime);
                    // An effect expires once it is more than one frame size past any screen edge.
                    // For example, with a 45-pixel frame, that means X below -45 or above
                    // windowWidth + 45.
                    if (effect.Position.X < -effect.FrameSize.X || effect.Position.Y < -effect.FrameSize.Y
                            || effect.Position.X > ScreenManager.windowWidth + effect.FrameSize.X || effect.Position.Y > ScreenManager.windowHeight + effect.FrameSize.Y)
                    { if (!effectsToExpire.Contains(effect)) effectsToExpire.Add(effect); }

                    // The Contains checks keep each effect in a list once, even when several tests
                    // flag it in the same update.
                    if (effect.ToBeDeleted) { if (!effectsToDelete.Contains(effect)) effectsToDelete.Add(effect); }

                    // A beam applies its stat changes to every eligible target its rectangle
                    // overlaps. The check runs on every update in which they overlap, not once per
                    // cast.
                    if (effect is BeamEffect)
                    {
                        BeamEffect b = (BeamEffect)effect;

                        List<Character> characters;

                        // The beam's target kind picks who can be affected, relative to the
                        // caster's PlayerIndex. Any kind other than Enemy or Friendly affects
                        // everyone.
                        switch (b.target)
                        {
                            case Target.Enemy: characters = CharacterManager.EnemyCharacters(b.PlayerIndex);
                                break;

                            case Target.Friendly: characters = CharacterManager.FriendlyCharacters(b.PlayerIndex);
                                break;
                            default: characters = CharacterManager.EveryCharacter;
                                break;
                        }

                        foreach (Character target in characters)
                        {
                            if (b.BeamRectangle.Intersects(target.PlayerSprite.Rectangle) && !target.Leaping)
                            {
                                // The knockback direction points from the caster to the target.
                                Vector2 vector = target.Position - CharacterManager.Character(b.PlayerIndex).Position;
                                vector.Normalize();

                                // A living target is turned to face back along the beam. Dying and
                                // dead characters keep their facing.
                                if (target.CharacterState != CharacterState.Dying && target.CharacterState != CharacterState.Dead) target.Direction = OppositeDirection(b.Direction);

                                foreach (StatChange change in b.statChanges)
                                {
                                    // Health changes against enemies are negated, so a positive
                                    // Amount becomes damage. All other changes, including heals on
                                    // friends, pass Amount as given.
                                    if (change.Stat == Stat.Health && b.target == Target.Enemy)
                                    {
                                        // When Struck reports true, an explosion matching the beam
                                        // type is queued on CharacterManager.EffectList. That
                                        // explosion reaches this screen's list during the
                                        // character loop of the same update.
                                        if (target.Struck(vector, change.Stat, change.Duration, -change.Amount, change.IsMultiplied, change.Stat == Stat.Health,true))
                                        {
                                            switch (b.Beam)
                                            {
                                                case ProjectileTexture.WhiteFire: CharacterManager.EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.WhiteFireExplosion), new Point(45, 45), 5, target.MiddlePosition, Vector2.Zero, 0, true));
                                                    break;
                                                case ProjectileTexture.KaiBeam: CharacterManager.EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.KaiBeamExplosion), new Point(45, 45), 5, target.MiddlePosition, Vector2.Zero, 0, true));
                                                    break;
                                                case ProjectileTexture.Shadowblast: CharacterManager.EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.ShadowblastExplosion), new Point(45, 45), 5, target.MiddlePosition, Vector2.Zero, 0, true));
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                        target.Struck(vector, change.Stat, change.Duration, change.Amount, change.IsMultiplied, change.Stat == Stat.Health,true);
                                }
                            }
                        }
                    }

                    // Projectiles whose currentHeight is -25 or lower skip every collision test,
                    // with obstacles and with characters alike.
                    if (effect is ProjectileEffect)
                    {
                        ProjectileEffect p = (ProjectileEffect)effect;
                        if (p.currentHeight > -25)
                        {
                            foreach (Obsticle o in Obsticles)
                            {
                                // An obstacle only stops a projectile marked isDestroyed. Other
                                // projectiles pass through obstacles.
                                if (o.CanCollide && p.isDestroyed)
                                    if (p.Rectangle.Intersects(o.Rectangle))
                                        if (!effectsToDelete.Contains(effect)) effectsToDelete.Add(effect);
                            }

                            List<Character> characters;

                            switch (p.target)
                            {
                                case Target.Enemy: characters = CharacterManager.EnemyCharacters(p.PlayerIndex);
                                    break;

                                case Target.Friendly: characters = CharacterManager.FriendlyCharacters(p.PlayerIndex);
                                    break;
                                default: characters = CharacterManager.EveryCharacter;
                                    break;
                            }

                            foreach (Character target in characters)
                            {

                                if(target.CharacterState != CharacterState.Dead)
                                {

                                bool hit = true;

                                // A projectile is deflected when it touches the weapon of an
                                // attacking target that has Deflect, and its deflectTimer is not
                                // running. Fireblast, LumaPillars, Flare and GroundPound can never
                                // be deflected.
                                if (target.CharacterState == CharacterState.Attacking && target.StatusList.Contains(Status.Deflect)
                                    && p.Rectangle.Intersects(target.WeaponSprite.Rectangle) && p.deflectTimer <= 0
                                    && p.Projectile != ProjectileTexture.Fireblast
                                    && p.Projectile != ProjectileTexture.LumaPillars
                                    && p.Projectile != ProjectileTexture.Flare
                                    && p.Projectile != ProjectileTexture.GroundPound)
                                {
                                    // The speed is kept, and only the heading changes. For
                                    // example, a projectile moving (4, 0) that strikes a defender
                                    // facing up leaves at (0, -4). If the defender faces the
                                    // projectile's own direction, the vector is left as it was.
                                    Vector2 newVector = p.MovementVector;
                                    float newSpeed = p.MovementVector.Length();

                                    if (target.Direction != p.Direction)
                                    {
                                        switch (target.Direction)
                                        {
                                            case Direction.up: { newVector = new Vector2(0, -newSpeed); break; }
                                            case Direction.down: { newVector = new Vector2(0, newSpeed); break; }
                                            case Direction.left: { newVector = new Vector2(-newSpeed, 0); break; }
                                            case Direction.right: { newVector = new Vector2(newSpeed, 0); break; }
                                        }
                                    }

                                    // Ownership passes to the defender, so later enemy and
                                    // friendly checks treat the defender as the shooter. This
                                    // update's target list was already built, though, and is kept.
                                    p.Reset();
                                    CharacterManager.EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.ParryGlint), new Point(25, 25), 4, p.MiddlePosition, Vector2.Zero, 0, true));

                                    p.PlayerIndex = target.PlayerNumber;
                                    p.Direction = target.Direction;
                                    p.MovementVector = newVector;
                                    // While deflectTimer is above zero the deflect test fails, so
                                    // the same projectile can't be bounced again straight away.
                                    p.deflectTimer = 200;
                                    hit = false;
                                    SoundManager.PlaySound(GameSound.Deflect);
                                }

                                // hit is false only against the defender who just deflected it, so
                                // the rest of the target list is still checked.
                                if (hit && p.Rectangle.Intersects(target.PlayerSprite.Rectangle))
                                {
                                    // Leaping targets are skipped, so a projectile passes over a
                                    // character in mid-leap.
                                    if(target.Leaping) continue;

                                    Vector2 vector;

                                    // Knockback follows the projectile's travel. A projectile
                                    // moving slower than 1 pushes from its centre toward the
                                    // target's centre instead.
                                    if (p.MovementVector.Length() >= 1) vector = p.MovementVector;
                                    else vector = target.MiddlePosition - p.MiddlePosition;
                                    vector.Normalize();

                                    if (target.CharacterState != CharacterState.Dying && target.CharacterState != CharacterState.Dead) target.Direction = OppositeDirection(p.Direction);

                                    foreach (StatChange change in p.statChanges)
                                    {
                                        if (change.Stat == Stat.Health && p.target == Target.Enemy)
                                            target.Struck(vector, change.Stat, change.Duration, -change.Amount, change.IsMultiplied, change.Stat == Stat.Health, true);
                                        else
                                            target.Struck(vector, change.Stat, change.Duration, change.Amount, change.IsMultiplied, change.Stat == Stat.Health, true);

                                    }
                                    // Only projectiles marked isDestroyed are used up by a hit.
                                    // The others keep flying and can strike further targets.
                                    if (!effectsToDelete.Contains(effect) && p.isDestroyed) effectsToDelete.Add(effect);
                                    }
                                    
                                }
                            }
                        }
                    }
                }

                // Each projectile that is used up leaves an end effect matched to its type. Most
                // drift at an eighth of the projectile's velocity, so a projectile moving (8, 0)
                // leaves an explosion moving (1, 0). The arrow's end effect stays still and makes
                // no sound.
                foreach (Effect effect in effectsToDelete)
                {
                    if (effect is ProjectileEffect)
                    {
                        ProjectileEffect p = (ProjectileEffect)effect;
                        switch (p.Projectile)
                        {
                            case ProjectileTexture.Arrow:
                                {
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.ArrowExplosion), new Point(45, 45), 5, effect.Position, Vector2.Zero, 0, true));
                                    
                                    break;
                                }
                            case ProjectileTexture.Scorch:
                                {
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.RoundExplosion), new Point(45, 45), 5, effect.Position, p.MovementVector / 8f, 0, true));
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                            case ProjectileTexture.Fireball:
                                {
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.Explosion), new Point(45, 45), 5, effect.Position, p.MovementVector / 8, 0, true));
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                            case ProjectileTexture.MagicBolt:
                                {
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.SmokeExplosion), new Point(45, 45), 5, effect.Position, p.MovementVector / 8, 0, true));
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                            case ProjectileTexture.Blackfire:
                                {
                                    // Blackfire and Trigleam use a larger 61×61 end effect that is
                                    // given the projectile's direction.
                                    Effect e = new Effect(ImageManager.GetEffectTexture(EffectTexture.LineExplosion), new Point(61, 61), 7, effect.Position, p.MovementVector / 8, 0, true);
                                    e.Direction = p.Direction;
                                    EffectList.Add(e);
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                            case ProjectileTexture.Trigleam:
                                {
                                    Effect e = new Effect(ImageManager.GetEffectTexture(EffectTexture.TriangleExplosion), new Point(61, 61), 5, effect.Position, p.MovementVector / 8, 0, true);
                                    e.Direction = p.Direction;
                                    EffectList.Add(e);
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                            case ProjectileTexture.Fireblast:
                                {
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.SmokeyGroundExplosion), new Point(92, 60), 5, effect.Position, p.MovementVector / 8, 0, true));
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                            case ProjectileTexture.LumaPillars:
                                {
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.SmokeyGroundExplosion), new Point(92, 60), 5, effect.Position, p.MovementVector / 8, 0, true));
                                    SoundManager.PlaySound(GameSound.Fizzle);
                                    break;
                                }
                        }
                    }
                    // An effect that is both used up and off screen is in both lists. Removing it
                    // the second time just returns false.
                    EffectList.Remove(effect);
                }

                foreach (Effect effect in effectsToExpire)
                {
                    EffectList.Remove(effect);
                }


            // The clock runs only when the round started with a non-negative timer.
            if (showClock)
            {
                timer -= gameTime.ElapsedGameTime.Milliseconds;
                // Integer division makes the round end once fewer than 100 ms remain. For example,
                // 99 / 100 is 0.
                if (timer / 100 < 1)
                {
                    MusicManager.ChangeSong(GameMusic.Menu2);
                    SoundManager.RemoveSound(GameSound.Wind);
                    // The season advances in enum order and wraps from Winter back to Spring,
                    // ready for the next round. Footstep loops are stopped so they don't carry
                    // over into the scoring screen.
                    ScreenManager.currentSeason++;

                    foreach (Character character in CharacterManager.EveryCharacter)
                    {
                        if (character.MovingSound != null) character.MovingSound.Stop();
                    }

                    if (ScreenManager.currentSeason > Season.Winter) ScreenManager.currentSeason = Season.Spring;
                    isUpdateable = false;
                    // A timed-out round is scored with an empty winner list.
                    ScreenManager.AddScreen(new ScoringScreen(roundNumber, new List<PlayerIndex>()), null);
                }
            }
            
            // A finished fight goes through the same cleanup as a timeout, but passes
            // CharacterManager.Winner to the scoring screen.
            if (CharacterManager.GameOver)
            {
                MusicManager.ChangeSong(GameMusic.Menu2);
                SoundManager.RemoveSound(GameSound.Wind);
                foreach (Character character in CharacterManager.EveryCharacter)
                {
                    if (character.MovingSound != null) character.MovingSound.Stop();
                }

                ScreenManager.currentSeason++;
                if (ScreenManager.currentSeason > Season.Winter) ScreenManager.currentSeason = Season.Spring;
                isUpdateable = false;
                ScreenManager.AddScreen(new ScoringScreen(roundNumber, CharacterManager.Winner), null);
            }
            else
            {

            // In each pass of this loop one character updates, refreshes its HUD flash flags,
            // feels the wind, hands over newly spawned effects, and then resolves terrain sound,
            // combat, obstacles and body overlap against the others.
            List<Character> characterList = CharacterManager.EveryCharacter;

            foreach (Character c in characterList)
            {
                c.Update(gameTime, clientBounds);
                // The ready flash fires only on a false-to-true flip: the flag drops when
                // CoolDownTimer1 goes above zero, and rises again once the timer reaches zero or
                // below.
                if (!cast1[(int)c.PlayerNumber])
                {
                    if (c.CoolDownTimer1 <= 0)
                    {
                        cast1[(int)c.PlayerNumber] = true;
                        Vector2 healthPosition = Vector2.Zero;
                        switch (c.PlayerNumber)
                        {
                            case PlayerIndex.One: healthPosition = new Vector2(140, 30); break;
                            case PlayerIndex.Two: healthPosition = new Vector2(65 + windowWidth / 2, 30); break;
                            case PlayerIndex.Three: healthPosition = new Vector2(140, windowHeight - 56); break;
                            case PlayerIndex.Four: healthPosition = new Vector2(65 + windowWidth / 2, windowHeight - 56); break;
                        }
                        // The flash sits 387 px right of the player's HUD origin, just over the
                        // primary castbar that Draw places at +390. The secondary flash further
                        // down uses +276, next to the castbar at +280.
                        Vector2 vector = new Vector2(healthPosition.X + 387, healthPosition.Y - 8);
                        EffectList.Add(new Effect(ImageManager.GetMenuTexture(MenuTexture.CastbarFrameBlue), new Point(66, 34), 5, vector, Vector2.Zero, 0, true));

                    }
                }
                else
                    if (c.CoolDownTimer1 > 0) cast1[(int)c.PlayerNumber] = false;


                if (!cast2[(int)c.PlayerNumber])
                {
                    if (c.CoolDownTimer2 <= 0)
                    {
                        Vector2 healthPosition = Vector2.Zero;
                        cast2[(int)c.PlayerNumber] = true;
                        switch (c.PlayerNumber)
                        {
                            case PlayerIndex.One: healthPosition = new Vector2(140, 30); break;
                            case PlayerIndex.Two: healthPosition = new Vector2(65 + windowWidth / 2, 30); break;
                            case PlayerIndex.Three: healthPosition = new Vector2(140, windowHeight - 56); break;
                            case PlayerIndex.Four: healthPosition = new Vector2(65 + windowWidth / 2, windowHeight - 56); break;
                        }
                        Vector2 vector = new Vector2(healthPosition.X + 276, healthPosition.Y - 8);
                        EffectList.Add(new Effect(ImageManager.GetMenuTexture(MenuTexture.CastbarFrameYellow), new Point(66, 34), 5, vector, Vector2.Zero, 0, true));
                    }
                }
                else
                    if (c.CoolDownTimer2 > 0) cast2[(int)c.PlayerNumber] = false;

                // Wind moves each living, non-immune character by a fixed step per update, not
                // scaled by elapsed time. A strong wind blowing left, for example, lowers X by 1
                // on each update.
                if (c.CharacterState != CharacterState.Dead)
                {
                    if (ScreenManager.weather != WeatherStrength.None && !c.StatusList.Contains(Status.WeatherImmune))
                    {
                        float windPush;
                        switch (ScreenManager.weather)
                        {
                            case WeatherStrength.Strong: windPush = 1f; break;
                            case WeatherStrength.Medium: windPush = .6f; break;
                            case WeatherStrength.Weak: windPush = .2f; break;
                            default: windPush = 0; break;
                        }

                        Vector2 vect = c.Position;

                        switch (ScreenManager.weatherDirection)
                        {
                            case Direction.down: vect.Y += windPush; break;
                            case Direction.up: vect.Y -= windPush; break;
                            case Direction.left: vect.X -= windPush; break;
                            case Direction.right: vect.X += windPush; break;
                        }
                        c.Position = vect;
                    }
                }

                // Effects queued on CharacterManager.EffectList (by character updates, beam hits
                // or parries) are moved into this screen's list. The queue is then replaced with a
                // new empty list. Because this runs once per character, whatever each character's
                // Update spawns is collected in the same pass.
                for (int i = 0; i < CharacterManager.EffectList.Count; i++)
                    EffectList.Add(CharacterManager.EffectList.ElementAt(i));

                CharacterManager.EffectList = new List<Effect>();

                // The AI receives a reference to the live list, not a snapshot.
                if (c is AI) ((AI)c).ListOfProjectiles = EffectList;

                Rectangle PlayerRectangle = c.PlayerSprite.Rectangle;
                Rectangle WeaponRectangle;

                // During a dash the weapon's dash rectangle is used for every weapon test below.
                if (c.CharacterState == CharacterState.Dash)
                    WeaponRectangle = c.WeaponSprite.DashRectangle;
                else
                    WeaponRectangle = c.WeaponSprite.Rectangle;

                //Climate

                if (c.CharacterState != CharacterState.Dead && c.CharacterState != CharacterState.Dying)
                {
                    // Terrain is sampled at the character's centre point.
                    bool isGrass = terrain.isGrass(c.MiddlePosition);
                    bool isWater = terrain.isWater(c.MiddlePosition);
                    if (isWater)
                    {
                        // The isWater and isGrass flags mark a surface entry, so the looping sound
                        // is created only once, on the update the character steps onto that
                        // surface.
                        if (!c.isWater)
                        {
                            if (c.MovingSound != null)
                                c.MovingSound.Dispose();
                            c.isWater = true;
                            c.MovingSound = waterSound.CreateInstance();
                            c.MovingSound.Volume = SoundManager.Volume;
                            c.MovingSound.IsLooped = true;
                            c.MovingSound.Play();
                            c.isAnimation = false;
                        }
                    }
                    else
                        c.isWater = false;
                    // If a spot counts as both grass and water, the grass loop replaces the water
                    // loop, since it runs second.
                    if (isGrass)
                    {
                        if (!c.isGrass)
                        {
                            if (c.MovingSound != null)
                                c.MovingSound.Dispose();
                            c.isGrass = true;
                            c.MovingSound = grassSound.CreateInstance();
                            c.MovingSound.IsLooped = true;
                            c.MovingSound.Volume = SoundManager.Volume;
                            c.MovingSound.Play();
                            c.isAnimation = false;
                        }

                    }
                    else
                        c.isGrass = false;

                    // Off grass and water, the footstep loop is stopped, released and cleared. A
                    // later entry onto a surface then starts a fresh one.
                    if (!isGrass && !isWater)
                    {
                        if (c.MovingSound != null)
                            c.MovingSound.Dispose();
                        c.MovingSound = null;
                        c.isAnimation = false;
                    }

                    //Combat

                    foreach (Character enemy in CharacterManager.EnemyCharacters(c.PlayerNumber))
                    {
                        // The enemy's rectangles are computed before the self-check. Skipping c ==
                        // enemy keeps a character from striking itself.
                        Rectangle EnemyPlayerRectangle = enemy.PlayerSprite.Rectangle;
                        Rectangle EnemyWeaponRectangle;

                        if (enemy.CharacterState == CharacterState.Dash)
                            EnemyWeaponRectangle = enemy.WeaponSprite.DashRectangle;
                        else EnemyWeaponRectangle = enemy.WeaponSprite.Rectangle;

                        if (c == enemy) continue;

                        // A fighter counts as attacking while it is Attacking, in PhysicalAbility
                        // or Dashing, and is not leaping.
                        bool cAttack = ((c.CharacterState == CharacterState.Attacking || c.CharacterState == CharacterState.PhysicalAbility || c.CharacterState == CharacterState.Dash) && !c.Leaping);
                        bool eAttack = ((enemy.CharacterState == CharacterState.Attacking || enemy.CharacterState == CharacterState.PhysicalAbility || enemy.CharacterState == CharacterState.Dash) && !enemy.Leaping);

                        // A weapon overlapping the enemy's body is a strike. A weapon overlapping
                        // only the enemy's weapon is a clash.
                        if (WeaponRectangle.Intersects(EnemyPlayerRectangle) && !c.Leaping && !enemy.Leaping)
                        {
                            if (cAttack && enemy.CanBeParried)
                            {

                                // The vector points from the enemy toward the attacker. When the
                                // two share a position, it is replaced by a random vector in
                                // [-0.5, 0.5) on each axis before being normalized.
                                Vector2 vector = c.Position - enemy.Position;
                                if (vector.Length() <= 0) vector = new Vector2((float)random. NextDouble() - .5f, (float)random. NextDouble() - .5f);
                                vector.Normalize();

                                // The struck enemy is set to look back at the attacker on its next
                                // look change.
                                if (enemy.CharacterState != CharacterState.Dead) enemy.setNextLookingDir(OppositeDirection(c.Direction));

                                double time = 0;
                                // A normal strike deals c.Attack damage with zero duration.
                                // RegalThrust used as a physical ability instead deals a flat 10
                                // damage with a duration of 15.
                                double damage = -c.Attack;

                                if (c.CharacterState == CharacterState.PhysicalAbility && c.CurrentTechnique == Technique.RegalThrust)
                                {
                                    time = 15;
                                    damage = -10;
                                }

                                // KnockbackBig scales the vector down to a hundredth before it is
                                // passed on to Struck.
                                if (c.StatusList.Contains(Status.KnockbackBig))
                                    vector = vector * .01f;

                                // The enemy is pushed along -vector, away from the attacker. Only
                                // when Struck returns true do the follow-ups run: hasHit,
                                // reflected damage, the slow from Subduction, and the Strike and
                                // Hit triggered abilities.
                                if (enemy.Struck(-vector, Stat.Health, time, damage, false, true, (c.CharacterState == CharacterState.PhysicalAbility)))
                                {
                                    c.hasHit = true;
                                    // ReflectDamage turns the same damage back on the attacker. If
                                    // the attacker's own Struck returns false, it tries a parry
                                    // instead.
                                    if (enemy.StatusList.Contains(Status.ReflectDamage))
                                        if (!c.Struck(vector, Stat.Health, time, damage, false, true, true))
                                            c.TryParry(vector);

                                    // Subduction applies the speed change (10, .7f) to the struck
                                    // enemy.
                                    if (c.StatusList.Contains(Status.Subduction)) enemy.ChangeStat(Stat.Speed, 10, .7f, true, false);

                                    if (c.PrimaryAbility.Trigger == Trigger.Strike) c.PrimaryAbility.Activate(c.PlayerNumber, CharacterManager, true);
                                    if (c.SecondaryAbility.Trigger == Trigger.Strike) c.SecondaryAbility.Activate(c.PlayerNumber, CharacterManager, false);
                                    if (enemy.PrimaryAbility.Trigger == Trigger.Hit) enemy.PrimaryAbility.Activate(enemy.PlayerNumber, CharacterManager, true);
                                    if (enemy.SecondaryAbility.Trigger == Trigger.Hit) enemy.SecondaryAbility.Activate(enemy.PlayerNumber, CharacterManager, false);
                                }
                            }
                        }
                        else if (WeaponRectangle.Intersects(EnemyWeaponRectangle) && !c.Leaping && !enemy.Leaping)
                        {
                            // A clash needs both fighters attacking. Weapon-on-weapon contact
                            // without that has no effect.
                            if (cAttack && eAttack)
                            {
                                if (c.CharacterState != CharacterState.PhysicalAbility && enemy.CharacterState != CharacterState.PhysicalAbility)
                                {
                                    // Both sides are marked hasHit, so neither weapon is bounced
                                    // by an obstacle later in this swing.
                                    if (c.CanBeParried && enemy.CanBeParried)
                                    {
                                        c.hasHit = true;
                                        enemy.hasHit = true;
                                        Vector2 vector = c.Position - enemy.Position;
                                        if (vector.Length() <= 0) vector = new Vector2((float)random.NextDouble() - .5f, (float)random.NextDouble() - .5f);
                                        vector.Normalize();

                                        // Each side's parry vector is scaled by the other side's
                                        // KnockbackBig. For example, if only the enemy has it, c
                                        // parries with v * 0.01 and the enemy with -v. If only c
                                        // has it, c gets v and the enemy gets -(v * 0.01).
                                        if (enemy.StatusList.Contains(Status.KnockbackBig)) vector = vector * .01f;

                                        // A successful parry activates a Parry-triggered ability,
                                        // preferring the primary one. At most one of the two
                                        // abilities fires.
                                        if (c.TryParry(vector))
                                        {
                                            if (c.PrimaryAbility.Trigger == Trigger.Parry) c.PrimaryAbility.Activate(c.PlayerNumber, CharacterManager, true);
                                            else if (c.SecondaryAbility.Trigger == Trigger.Parry) c.SecondaryAbility.Activate(c.PlayerNumber, CharacterManager, false);
                                        }

                                        // Undoes the enemy's scaling before c's own KnockbackBig
                                        // is applied to the enemy's recoil.
                                        if (enemy.StatusList.Contains(Status.KnockbackBig)) vector = vector / .01f;
                                        if (c.StatusList.Contains(Status.KnockbackBig)) vector = vector * .01f;
                                        
                                        if (enemy.TryParry(-vector))
                                        {
                                            if (enemy.PrimaryAbility.Trigger == Trigger.Parry) enemy.PrimaryAbility.Activate(enemy.PlayerNumber, CharacterManager, true);
                                            else if (enemy.SecondaryAbility.Trigger == Trigger.Parry) enemy.SecondaryAbility.Activate(enemy.PlayerNumber, CharacterManager, false);
                                        }
                                        // The glint is drawn at the midpoint between the two
                                        // fighters.
                                        EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.ParryGlint), new Point(25, 25), 4, (c.MiddlePosition + enemy.MiddlePosition) / 2, Vector2.Zero, 0, true));
                                        SoundManager.PlaySound(GameSound.Parry);
                                    }
                                }
                                else if (enemy.CharacterState == CharacterState.PhysicalAbility && c.StatusList.Contains(Status.Deflect))
                                {
                                    c.hasHit = true;

                                    // Against an enemy's physical ability, only a defender with
                                    // Deflect can parry. In that case only the defender recoils.
                                    Vector2 vector = c.Position - enemy.Position;
                                    if (vector.Length() <= 0) vector = new Vector2((float)random.NextDouble() - .5f, (float)random.NextDouble() - .5f);
                                    vector.Normalize();

                                    if (c.TryParry(vector))
                                    {
                                        if (c.PrimaryAbility.Trigger == Trigger.Parry) c.PrimaryAbility.Activate(c.PlayerNumber, CharacterManager, true);
                                        else if (c.SecondaryAbility.Trigger == Trigger.Parry) c.SecondaryAbility.Activate(c.PlayerNumber, CharacterManager, false);
                                    }
                                    EffectList.Add(new Effect(ImageManager.GetEffectTexture(EffectTexture.ParryGlint), new Point(25, 25), 4, (c.MiddlePosition + enemy.MiddlePosition) / 2, Vector2.Zero, 0, true));
                                    SoundManager.PlaySound(GameSound.Parry);
                                }
                            }
                        }
                    }

                    //Map

                    List<Obsticle> relevantObsticles = new List<Obsticle>();

                    // Only obstacles within 200 px of the character's position are tested.
                    foreach (Obsticle obst in Obsticles)
                    {
                        if (Vector2.Distance(c.Position, obst.Position) <= 200) relevantObsticles.Add(obst);
                    }

                    foreach (Obsticle obst in relevantObsticles)
                    {
                        if (obst.CanCollide)
                        {
                            Rectangle obstRectangle = obst.Rectangle;
                            // An overlapping body is moved by the offset Collider.Collide returns
                            // for the two rectangles. Leaping characters are not pushed out.
                            if (PlayerRectangle.Intersects(obstRectangle) && !c.Leaping) c.Position += Collider.Collide(PlayerRectangle, obstRectangle);

                            // A swing or dash that strikes an obstacle is forced into a parry away
                            // from the obstacle's HitPosition, unless this swing has already set
                            // hasHit.
                            if (!c.hasHit)
                                if ((c.CharacterState == CharacterState.Attacking || c.CharacterState == CharacterState.Dash) && !c.Leaping)
                                    if (WeaponRectangle.Intersects(obstRectangle))
                                    {
                                        Vector2 vector = c.MiddlePosition - obst.HitPosition;
                                        vector.Normalize();
                                        c.ForceParry(vector);
                                        SoundManager.PlaySound(GameSound.Parry);
                                    }
                        }
                    }

                    // Overlapping bodies are pushed apart by a quarter of a unit vector each. When
                    // both are alive the pair is handled again on the other character's turn, so
                    // each moves 0.5 px per update.
                    foreach (Character other in characterList)
                    {
                        if (c != other) if (c.PlayerSprite.Rectangle.Intersects(other.PlayerSprite.Rectangle) && !c.Leaping && !other.Leaping)
                            {
                                Vector2 vector = c.Position - other.Position;
                                vector.Normalize();
                                c.forceMove(vector / 4);
                                other.forceMove(-vector / 4);
                            }
                    }
                }
            }
            }
        }
            }
        /// <summary>
        /// Everything is drawn in one BackToFront batch, so the layer depth, not the call order,
        /// decides overlap. A higher depth is drawn further back: the border at 0.15 lies behind
        /// the hearts at about 0.1, and those lie behind the bars and frames near 0.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            //Border
            Rectangle borderLocation = new Rectangle(0, 0, windowWidth, windowHeight);
            spriteBatch.Draw(border, borderLocation, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, .15f);

            //Map
            
            terrain.Draw(gameTime, spriteBatch);

            foreach (Obsticle o in Obsticles) o.Draw(gameTime, terrain.terrainImage, spriteBatch);

            foreach (Effect effect in EffectList)
                effect.Draw(gameTime, spriteBatch);
            foreach (Foliage foliage in Foliage)
                foliage.Draw(gameTime, spriteBatch);

            //Sprites

            foreach (Character c in CharacterManager.EveryCharacter)
            {
                // A tag is drawn only while its alpha is at least 20, so it disappears at the end
                // of a fade-out. It sits about 65 px above the character, raised or lowered by
                // c.height.
                if (players[(int)c.PlayerNumber] != null)
                    if (players[(int)c.PlayerNumber].Color.A >= 20)
                        players[(int)c.PlayerNumber].Draw(gameTime, spriteBatch, new Vector2(c.Position.X + 1, c.Position.Y - 65 + c.height), Vector2.Zero, .0001f);
                c.Draw(gameTime, spriteBatch);

                Color boxColor = Color.White;
                Vector2 healthPosition = Vector2.Zero;
                Vector2 playerBoxPosition = Vector2.Zero;

                Rectangle frame = Rectangle.Empty;

                switch (c.PlayerNumber)
                {
                    // Each player has a fixed HUD corner: the top left, top right, bottom left or
                    // bottom right. Each box frame is a 60×36 region from a 60-pixel row of the
                    // players texture, chosen by player number. Its tint takes the tag's color
                    // with the screen's transition alpha.
                    case PlayerIndex.One: healthPosition = new Vector2(140, 30); playerBoxPosition = new Vector2(60, 30); frame = new Rectangle(0, 60 * (int)c.PlayerNumber, 60, 36);
                        boxColor = new Color(players[(int)c.PlayerNumber].Color.R, players[(int)c.PlayerNumber].Color.G, players[(int)c.PlayerNumber].Color.B, TransitionAlpha);
                        break;
                    
                    case PlayerIndex.Two: healthPosition = new Vector2(65 + windowWidth / 2, 30); playerBoxPosition = new Vector2(windowWidth - 120, 30); frame = new Rectangle(0, 60 * (int)c.PlayerNumber, 60, 36);
                        boxColor = new Color(players[(int)c.PlayerNumber].Color.R, players[(int)c.PlayerNumber].Color.G, players[(int)c.PlayerNumber].Color.B, TransitionAlpha);
                        break;

                    case PlayerIndex.Three: healthPosition = new Vector2(140, windowHeight - 56); playerBoxPosition = new Vector2(60, windowHeight - 65); frame = new Rectangle(0, 60 * (int)c.PlayerNumber, 60, 36);
                        boxColor = new Color(players[(int)c.PlayerNumber].Color.R, players[(int)c.PlayerNumber].Color.G, players[(int)c.PlayerNumber].Color.B, TransitionAlpha);
                        break;

                    case PlayerIndex.Four: healthPosition = new Vector2(65 + windowWidth / 2, windowHeight - 56); playerBoxPosition = new Vector2(windowWidth - 120, windowHeight - 65); frame = new Rectangle(0, 60 * (int)c.PlayerNumber, 60, 36);
                        boxColor = new Color(players[(int)c.PlayerNumber].Color.R, players[(int)c.PlayerNumber].Color.G, players[(int)c.PlayerNumber].Color.B, TransitionAlpha);
                        break;
                }


                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.players), playerBoxPosition, frame, boxColor, 0, Vector2.Zero,1, SpriteEffects.None, .00001f);

                string text = (c.Job.Name == null) ? "" : c.Job.Name;

                // Health is drawn as one icon per point, so the fill loop runs from 0 to Health -
                // 1.
                int hp = c.Health - 1;

                //hearts

                for (int i = 0; i < Math.Min(c.Stamina, 10); i++)
                {
                    // Dark half-transparent backing icons are drawn for up to 10 stamina points,
                    // at 10 px spacing starting 130 px right of the HUD origin.
                    Vector2 leftHeart = new Vector2(healthPosition.X + (i % 10) * 10 + 130, healthPosition.Y + 3);
                    Rectangle leftHeartFrame = new Rectangle(0, 0, 10, 20);
                    switch (i / 10)
                    {
                        case 1: leftHeartFrame.X += 20; break;
                        case 2: leftHeartFrame.X += 40; break;
                        case 3: leftHeartFrame.X += 60; break;
                    }

                    // Odd indices use the next 10-px column of the icon frame, so pairs of icons
                    // alternate between two images.
                    if (i % 2 == 1) leftHeartFrame.X += 10;

                    spriteBatch.Draw(heart, leftHeart, leftHeartFrame, new Color(0f, 0f, 0f, .5f), 0, Vector2.Zero, 1, SpriteEffects.None, .10001f);
                }

                if (hp >= 0)
                    for (int i = 0; i <= hp; i++)
                    {
                        // Icons from 10 onward wrap back to the same x positions. They use a frame
                        // shifted 20, 40 or 60 px per group of ten, and each later icon gets a
                        // lower depth so it covers the earlier ones. With Health 13, for example,
                        // icons 10–12 cover the first three positions.
                        Vector2 rightHeart = new Vector2(healthPosition.X + (i % 10) * 10 + 130, healthPosition.Y + 3);
                        Rectangle rightHeartFrame = new Rectangle(0, 0, 10, 20);
                        if (i % 10 >= 10) rightHeart.Y += 20;
                        switch (i / 10)
                        {
                            case 1: rightHeartFrame.X += 20; break;
                            case 2: rightHeartFrame.X += 40; break;
                            case 3: rightHeartFrame.X += 60; break;
                        }
                        if (i % 2 == 1) rightHeartFrame.X += 10;

                        spriteBatch.Draw(heart, rightHeart, rightHeartFrame, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .1f - .001f * (i));
                    }


                // The heart frame is drawn with the plain Draw overload, without a layer depth
                // argument.
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.HeartFrame), new Vector2(healthPosition.X + 127, healthPosition.Y + 1), Color.White);
                // Only one bar shows cast progress. The CastTimer goes to the primary bar while
                // casting the primary ability, and to the secondary bar otherwise.
                int primaryCastTimer = 0, secondaryCastTimer = 0;
                if (c.IsCastingPrimary) primaryCastTimer = c.CastTimer;
                else secondaryCastTimer = c.CastTimer;

                // Each bar is a 60×20 black backing, filled with 3-px segments.
                Vector2 primaryBarPosition = new Vector2(healthPosition.X + 390, healthPosition.Y + 3);
                spriteBatch.Draw(ScreenManager.blankTexture, new Rectangle((int)primaryBarPosition.X, (int)primaryBarPosition.Y, 60, 20), null, Color.Black, 0, Vector2.Zero, SpriteEffects.None, .001f);
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.AbilityIcons), new Vector2(healthPosition.X + 348, healthPosition.Y - 7), new Rectangle(0, 40 * (c.PrimaryAbility.Icon-1), 58, 40), Color.White);

                if (c.PrimaryAbility is CastableAbility)
                {
                    CastableAbility d = (CastableAbility)c.PrimaryAbility;
                    int time = 1;
                    if (c.StatusList.Contains(Status.Halftime)) time = 2;
                    // Halftime halves the cast time. The cast segment count is the fraction
                    // elapsed × 20, and then 20 minus that. For example, a 2 s cast with CastTimer
                    // 500 gives 5, so 15 segments are drawn. With Halftime it gives 10, so 10 are
                    // drawn. The tiny addend keeps the divisor non-zero.
                    int cd = (int)(primaryCastTimer / (d.Casttime * 1000 / time + .00001) * 20);
                    if (cd > 0) cd = 20 - cd;

                    for (int i = 0; i < cd; i++)
                        spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastcoolBar), new Vector2(primaryBarPosition.X + i * 3, primaryBarPosition.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .000005f);

                    // Cooldown segments are the remaining fraction × 19 + 1, treating the timer as
                    // milliseconds against Cooldown in seconds. A 10 s cooldown with 5000 ms left,
                    // for example, shows 10 segments. Cooldowns of 0.2 s or less, and finished
                    // cooldowns, show none.
                    cd = (int)(Math.Max(c.CoolDownTimer1, 0) / (d.Cooldown * 1000 / time + .00001) * 19) + 1;
                    if (d.Cooldown <= .2) cd = 0;
                    if (c.CoolDownTimer1 <= 0) cd = 0;
                    for (int i = 0; i < cd; i++)
                        spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastcoolBar), new Vector2(primaryBarPosition.X + i * 3, primaryBarPosition.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .000004f);
                    
                    // The frame source is the castbar texture's x = 0 for a castable primary, 66
                    // for a castable secondary, and 132 for an ability that can't be cast.
                    spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastbarFrame), new Rectangle((int)primaryBarPosition.X - 3, (int)primaryBarPosition.Y - 11, 66, 34), new Rectangle(0, 0, 66, 34), Color.White, 0, Vector2.Zero, SpriteEffects.None, .0000002f);
                }
                else spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastbarFrame), new Rectangle((int)primaryBarPosition.X - 3, (int)primaryBarPosition.Y - 11, 66, 34), new Rectangle(132, 0, 66, 34), Color.White, 0, Vector2.Zero, SpriteEffects.None, .0000003f);

                Vector2 secondaryBarPosition = new Vector2(healthPosition.X + 280, healthPosition.Y + 3);

                // The secondary slot is drawn only for abilities with an icon index of 1 or more.
                // Icons are 40-px rows selected by Icon - 1.
                if(c.SecondaryAbility.Icon>=1)
                {
                spriteBatch.Draw(ScreenManager.blankTexture, new Rectangle((int)secondaryBarPosition.X, (int)secondaryBarPosition.Y, 60, 20), null, Color.Black, 0, Vector2.Zero, SpriteEffects.None, .001f);
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.AbilityIcons), new Vector2(healthPosition.X + 238, healthPosition.Y - 7), new Rectangle(0, 40 * (c.SecondaryAbility.Icon-1), 58, 40), Color.White);

                if (c.SecondaryAbility is CastableAbility)
                {
                    CastableAbility d = (CastableAbility)c.SecondaryAbility;
                    int time = 1;
                    if (c.StatusList.Contains(Status.Halftime)) time = 2;
                    int cd = (int)(secondaryCastTimer / (d.Casttime * 1000 / time + .00001) * 20);
                    if (cd > 0) cd = 20 - cd;

                    for (int i = 0; i < cd; i++)
                        spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastcoolBar), new Vector2(secondaryBarPosition.X + i * 3, secondaryBarPosition.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .00001f);

                    cd = (int)(Math.Max(c.CoolDownTimer2, 0) / (d.Cooldown * 1000 / time + .00001) * 19) + 1;
                    if (d.Cooldown <= .2) cd = 0;
                    if (c.CoolDownTimer2 <= 0) cd = 0;
                    for (int i = 0; i < cd; i++)
                        spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastcoolBar), new Vector2(secondaryBarPosition.X + i * 3, secondaryBarPosition.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .00001f);
                    spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastbarFrame), new Rectangle((int)secondaryBarPosition.X - 3, (int)secondaryBarPosition.Y - 11, 66, 34), new Rectangle(66, 0, 66, 34), Color.White, 0, Vector2.Zero, SpriteEffects.None, .0000002f);
                }
                else spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.CastbarFrame), new Rectangle((int)secondaryBarPosition.X - 3, (int)secondaryBarPosition.Y - 11, 66, 34), new Rectangle(132, 0, 66, 34), Color.White, 0, Vector2.Zero, SpriteEffects.None, .0000003f);
                }

                // At scale 0.5 the text is half its measured width, so shifting left by a quarter
                // of that width centres the name on healthPosition.X + 50. A null job name prints
                // as empty text.
                spriteBatch.DrawString(ScreenManager.Font, text, new Vector2(healthPosition.X - ScreenManager.Font.MeasureString(text).X / 4 + 50, healthPosition.Y), Color.Black, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0);

                c.Draw(gameTime, spriteBatch);

                if (drawHitBoxes)
                {
                    spriteBatch.Draw(ScreenManager.blankTexture, c.WeaponSprite.Rectangle, new Color(0, 0, 0, 50));
                    spriteBatch.Draw(ScreenManager.blankTexture, c.PlayerSprite.Rectangle, new Color(100, 100, 200, 150));
                }
            }

            //Draw map debug stuff
            if (drawHitBoxes)
            {
                foreach (Obsticle o in Obsticles)
                {
                    spriteBatch.Draw(ScreenManager.blankTexture, o.Rectangle, new Color(0, 0, 0, 50));

                    spriteBatch.DrawString(ScreenManager.Font, "" + o.Depth, o.HitPosition, Color.Black, 0f, Vector2.Zero, .5f, SpriteEffects.None, 0);
                }
            }

            if (showClock)
            {
                // The timer is shown as m:ss. For example, 125400 ms gives 125 s, which prints as
                // 2:05.
                int clock = timer / 1000;
                String clockString = "" + (clock / 60) + ":" + (clock % 60 / 10) + (clock % 10);
                // The clock is centred using the width of "00", not the actual string, so its
                // position stays fixed as the digits change.
                Vector2 clockText = new Vector2((windowWidth / 2) - (ScreenManager.Font.MeasureString("00").X / 2), windowHeight - 80);
                spriteBatch.DrawString(ScreenManager.Font, clockString, clockText, Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            }
            spriteBatch.End();

            // While the screen is transitioning on or off, the back buffer is darkened according
            // to how far the transition has gone.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha, spriteBatch);
        }

        /// <summary>
        /// Gives the reverse of a direction. A value outside the four cases gives left.
        /// </summary>
        private static Direction OppositeDirection(Direction direction)
        {
            switch (direction)
            {
                case Direction.up: return Direction.down;
                case Direction.down: return Direction.up;
                case Direction.left: return Direction.right;
                case Direction.right: return Direction.left;
            }
            return Direction.left;
        }
        #endregion

        /// <summary>
        /// A pause request, or an unplugged human pad, opens the pause menu. Otherwise each living
        /// human character gets one action per update.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            int playerIndex = (int)ControllingPlayer;
            bool gamePadDisconnected = false;

            // Only human slots are checked, and a pad counts as unplugged only when it was
            // connected last frame and is not connected now.
            foreach (PlayerIndex p in ControllingPlayers)
            {
                GamePadState gamePadState = input.CurrentGamePadStates[(int)p];
                if (!gamePadDisconnected)
                    gamePadDisconnected = !gamePadState.IsConnected &&
                         input.GamePadWasConnected[(int)p];
            }


            PlayerIndex player;
            // Passing null accepts a pause press from any pad. The pressing player becomes the
            // pause menu's controlling player.
            if (input.IsPauseGame(null, out player))
            {
                // Music volume is cut to two-thirds while paused.
                MusicManager.MaxVolume = MusicManager.MaxVolume / 1.5f;
                    ScreenManager.AddScreen(new PauseMenuScreen(), player);

                // Footstep loops are stopped on a player pause. The disconnect pause below leaves
                // them playing.
                foreach (Character c in CharacterManager.EveryCharacter)
                {
                    if (c.MovingSound != null) c.MovingSound.Stop();
                }
            }
            else if (gamePadDisconnected)
            {
                MusicManager.MaxVolume = MusicManager.MaxVolume / 1.5f;
                    ScreenManager.AddScreen(new PauseMenuScreen(), null);
            }
            else
            {
                List<Character> characterList = CharacterManager.EveryCharacter;

                foreach (Character c in characterList)
                {
                    // AI characters are driven elsewhere, and dead or dying characters take no
                    // input.
                    if (c is AI) continue;
                    if (c.CharacterState != CharacterState.Dead && c.CharacterState != CharacterState.Dying)
                    {
                        PlayerIndex index = c.PlayerNumber;

                        Vector2 leftVector = input.GetLeftVector(index);
                        bool noLooking;
                        // Looking direction is applied before the action, so an attack or move
                        // this update uses the new facing.
                        Direction? direction = input.GetLookingDirection(index, out noLooking);
                        if (direction != null) c.setNextLookingDir((Direction)direction);

                        // Actions are tried in priority order: attack, dash, the first active
                        // ability, the second active ability, then movement. Only the first match
                        // runs.
                        if (input.isAttacking(index)) c.tryAttack();
                        else if (input.isDashing(index)) c.tryDash();
                        else if (c.PrimaryAbility.Trigger == Trigger.Active && input.isCasting1(index)) c.PrimaryAbility.BeginCasting(index, CharacterManager, true);
                        else if (c.SecondaryAbility.Trigger == Trigger.Active && input.isCasting2(index)) c.SecondaryAbility.BeginCasting(index, CharacterManager, false);
                        else if (input.IsMoving(index))
                        {
                            // Outside the Casting state the character always moves. While casting,
                            // it moves only if RightShoulder isn't held, X isn't held during a
                            // primary cast, and neither LeftShoulder nor Y is held during a
                            // secondary cast. Otherwise it goes idle.
                            if ((!input.IsNewButtonHeldDown(Buttons.RightShoulder, index, out player) &&
                                (!input.IsNewButtonHeldDown(Buttons.X, index, out player) || !c.IsCastingPrimary) &&
                                (!input.IsNewButtonHeldDown(Buttons.LeftShoulder, index, out player) && !input.IsNewButtonHeldDown(Buttons.Y, index, out player) || c.IsCastingPrimary)) ||
                                c.CharacterState != CharacterState.Casting) c.tryMove(leftVector, noLooking);
                            else c.tryIdle();
                        }
                    }
                }
            }
        }
    }
}
