using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GrandClassMelee.Tests
{
    /// <summary>
    /// The character's body (PlayerSprite) as Character drives it, characters built as
    /// NextCharacterMenuScreen builds them in the first round. One test plays a real round with
    /// the keyboard; the others step characters as GameplayScreen does (HandleInput's calls, then
    /// Character.Update(gameTime, clientBounds) at 60 Hz): a played round's terrain is random, and
    /// its obstacles push bodies and parry swings.
    /// </summary>
    public class CharacterTests
    {
        static readonly TimeSpan frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        TimeSpan total;

        static Character Join(GameRun run, PlayerIndex player, int team)
        {
            ScreenManager screens = run.Screens;
            screens.JobManager.addRound(0);
            Character character = new Character(screens, player, Path.Light, screens.random.Next());
            screens.CharacterManager.AddCharacter(character, team);
            // The first class offered on the Light path (Squire), as a player who just presses A.
            character.StartRound(screens.JobManager.Light.GetRound(0)[0], null);
            return character;
        }

        static Rectangle Field(GameRun run)
        {
            return new Rectangle(0, 0, run.Screens.windowWidth, run.Screens.windowHeight);
        }

        /// <summary>
        /// Runs frames as GameplayScreen does: HandleInput's move by the stick (if any), then Update.
        /// </summary>
        void Play(GameRun run, int frames, Vector2 stick, params Character[] characters)
        {
            for (int i = 0; i < frames; i++)
            {
                total += frame;
                foreach (Character character in characters)
                {
                    if (stick != Vector2.Zero)
                        character.tryMove(stick, false);
                    character.Update(new GameTime(total, frame), Field(run));
                }
            }
        }

        /// <summary>
        /// Draws the character as GameplayScreen.Draw does; tells whether its body shows at the
        /// middle of its frame (the shadow and team ring cover only the top-left corner).
        /// </summary>
        bool BodyShows(GameRun run, Character character)
        {
            GraphicsDevice device = run.Game.GraphicsDevice;
            Rectangle field = Field(run);
            using (RenderTarget2D target = new RenderTarget2D(device, field.Width, field.Height))
            using (SpriteBatch batch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
                character.Draw(new GameTime(total, frame), batch);
                batch.End();
                device.SetRenderTarget(null);
                Color[] middle = new Color[1];
                Point at = character.PlayerSprite.Rectangle.Center;
                target.GetData(0, new Rectangle(at.X, at.Y, 1, 1), middle, 0, 1);
                return middle[0].A > 0;
            }
        }

        [Fact]
        public void InAPlayedRoundTheArrowsWalkPlayerOneAndSpaceSwings()
        {
            using (GameRun run = new GameRun())
            {
                // Two players joined and computers off: NextCharacterMenuScreen builds them and
                // TeamMenuScreen's Confirm loads the round.
                Character one = Join(run, PlayerIndex.One, 0);
                Join(run, PlayerIndex.Two, 1);
                LoadingScreen.Load(run.Screens, true, PlayerIndex.One, new GameplayScreen(run.Screens.Round + 1), new CountingScreen());
                // A skips the loading screen's wait and the count, 3, 2, 1; the round plays while
                // the count fades.
                run.Press(Keys.Space);
                CountingScreen count = run.WaitFor<CountingScreen>(10);
                while (!count.IsExiting)
                    run.Press(Keys.Space);
                Assert.Equal(CharacterState.Idle, one.CharacterState);

                run.Hold(Keys.Right);
                run.Frames(10);
                Assert.Equal(CharacterState.Walking, one.CharacterState);
                Assert.Equal(Direction.right, one.PlayerSprite.Direction);
                run.Hold();
                run.Frames(10);
                Assert.Equal(CharacterState.Idle, one.CharacterState);

                run.Hold(Keys.Space);
                run.Frames(1);
                Assert.Equal(CharacterState.Attacking, one.CharacterState);
                run.Hold();
                // The swing ends (played through, or parried off a tree) within half a second.
                run.Frames(30);
                Assert.Equal(CharacterState.Idle, one.CharacterState);
            }
        }

        [Fact]
        public void ACharacterWalksByItsSpeedAndStaysInsideTheField()
        {
            using (GameRun run = new GameRun())
            {
                Character one = Join(run, PlayerIndex.One, 0);
                Rectangle field = Field(run);
                Point size = one.PlayerSprite.FrameSize;
                Vector2 start = one.Position;

                // Update moves 3 * Speed pixels a frame; Speed is the class's speed over 100.
                Play(run, 10, new Vector2(1, 0), one);
                Assert.Equal(CharacterState.Walking, one.CharacterState);
                Assert.Equal(start.X + 10 * 3 * one.Job.Speed / 100.0, one.Position.X, 0.001);
                Assert.Equal(start.Y, one.Position.Y);

                // Held against the top-left corner, the body stops at the field's edge.
                Play(run, 200, new Vector2(-1, -1), one);
                Assert.Equal(new Vector2(field.Left, field.Top), one.Position);
                float topDepth = one.PlayerSprite.Depth;

                Play(run, 600, new Vector2(1, 1), one);
                Assert.Equal(new Vector2(field.Right - size.X, field.Bottom - size.Y), one.Position);
                // Lower on the screen draws in front (smaller depth under BackToFront).
                Assert.True(one.PlayerSprite.Depth < topDepth);

                // Let go, the step runs out and the body stands.
                Play(run, 6, Vector2.Zero, one);
                Assert.Equal(CharacterState.Idle, one.CharacterState);
            }
        }

        [Fact]
        public void ASwingPlaysThroughOnceThenTheCharacterIsIdleAndCanSwingAgain()
        {
            using (GameRun run = new GameRun())
            {
                Character one = Join(run, PlayerIndex.One, 0);

                // A or the right trigger in GameplayScreen.HandleInput.
                Assert.True(one.tryAttack());
                Assert.Equal(CharacterState.Attacking, one.CharacterState);
                Assert.False(one.tryAttack());

                int frames = 0;
                while (!one.PlayerSprite.Done)
                {
                    Assert.Equal(CharacterState.Attacking, one.CharacterState);
                    Assert.True(frames < 60, "the swing never finished");
                    Play(run, 1, Vector2.Zero, one);
                    frames++;
                }
                // One pass over the sheet's four swing frames; a frame shows while under
                // millisecondsPerFrame has passed, in 16 ms updates.
                Assert.Equal(4 * (one.PlayerSprite.millisecondsPerFrame / 16 + 1), frames);

                Play(run, 1, Vector2.Zero, one);
                Assert.Equal(CharacterState.Idle, one.CharacterState);
                Assert.False(one.PlayerSprite.Done);
                Assert.True(one.AttackAvailable);
                Assert.True(one.tryAttack());
            }
        }

        [Fact]
        public void AStruckCharacterTakesTheDamageIsKnockedBackAndBlinks()
        {
            using (GameRun run = new GameRun())
            {
                Character one = Join(run, PlayerIndex.One, 0);
                Character two = Join(run, PlayerIndex.Two, 1);
                int health = two.Health;
                Vector2 before = two.Position;

                // As GameplayScreen does when one's weapon lands on two: pushed away from the
                // attacker, the attacker's Attack as damage, blinking afterwards.
                Vector2 away = two.Position - one.Position;
                away.Normalize();
                Assert.True(two.Struck(away, Stat.Health, 0, -one.Attack, false, true, false));
                Assert.Equal(health - one.Attack, two.Health);
                Assert.Equal(CharacterState.Struck, two.CharacterState);
                Assert.False(two.MoveAvailable);

                // 180 ms of stun, pushed 8 px each 16 ms update while it lasts (12 updates).
                Play(run, 12, Vector2.Zero, two);
                Assert.Equal(CharacterState.Struck, two.CharacterState);
                Assert.Equal(before + away * 8 * 12, two.Position);
                Play(run, 1, Vector2.Zero, two);
                Assert.Equal(CharacterState.Idle, two.CharacterState);
                Assert.True(two.MoveAvailable);

                // For 800 ms it blinks: the body is hidden 50 ms in every 150, and no hit lands.
                Assert.False(two.Struck(away, Stat.Health, 0, -one.Attack, false, true, false));
                Assert.Equal(health - one.Attack, two.Health);
                bool shown = false, hidden = false;
                for (int i = 0; i < 800 / 16; i++)
                {
                    if (BodyShows(run, two)) shown = true;
                    else hidden = true;
                    Play(run, 1, Vector2.Zero, two);
                }
                Assert.True(shown && hidden);
                Assert.True(BodyShows(run, two));
                Assert.True(two.Struck(away, Stat.Health, 0, -one.Attack, false, true, false));
                Assert.Equal(health - 2 * one.Attack, two.Health);
            }
        }

        [Fact]
        public void AComputerFacesTheNearestEnemyInReachNotItsFartherTarget()
        {
            using (GameRun run = new GameRun())
            {
                Character target = Join(run, PlayerIndex.Two, 1);
                Character near = Join(run, PlayerIndex.Three, 2);
                // As TeamMenuScreen adds a computer; it starts aimed at player two.
                ScreenManager screens = run.Screens;
                AI ai = new AI(screens, PlayerIndex.One, 7, Difficulty.Hard);
                screens.CharacterManager.AddCharacter(ai, 0);
                ai.StartRound(ai.Job, ai.SecondaryAbility);
                ai.Position = new Vector2(600, 300);
                target.Position = new Vector2(1000, 300);
                // Inside a Hard computer's reach (100 or more), not close enough (65) to retarget.
                near.Position = new Vector2(510, 300);

                Play(run, 15, Vector2.Zero, ai);
                Assert.Equal(Direction.left, ai.Direction);
            }
        }

        [Fact]
        public void ACharacterWithNoHealthDiesAndItsTeamFalls()
        {
            using (GameRun run = new GameRun())
            {
                Join(run, PlayerIndex.One, 0);
                Character two = Join(run, PlayerIndex.Two, 1);
                CharacterManager characters = run.Characters;
                Assert.Equal(2, characters.LivingTeamCount);
                Assert.False(characters.GameOver);

                // A blow as heavy as its health.
                Assert.True(two.Struck(Vector2.UnitX, Stat.Health, 0, -two.Health, false, true, false));
                Assert.Equal(0, two.Health);
                for (int i = 0; i < 13 && two.CharacterState == CharacterState.Struck; i++)
                    Play(run, 1, Vector2.Zero, two);
                Assert.Equal(CharacterState.Dying, two.CharacterState);
                Assert.False(two.MoveAvailable);
                // Dying still stands for the team.
                Assert.Equal(2, characters.LivingTeamCount);
                Assert.False(characters.GameOver);

                // The death animation plays once over the sheet's four frames, then the body lies.
                // The update that ended the knockback already played its first step.
                int frames = 1;
                while (two.CharacterState == CharacterState.Dying)
                {
                    Assert.True(frames < 60, "the death animation never finished");
                    Play(run, 1, Vector2.Zero, two);
                    frames++;
                }
                Assert.Equal(4 * (two.PlayerSprite.millisecondsPerFrame / 16 + 1), frames);
                Assert.Equal(CharacterState.Dead, two.CharacterState);
                Assert.Equal(1, characters.LivingTeamCount);
                Assert.True(characters.GameOver);

                // A corpse takes no more hits and stays dead.
                Assert.False(two.Struck(Vector2.UnitX, Stat.Health, 0, -2, false, true, false));
                Play(run, 60, Vector2.Zero, two);
                Assert.Equal(CharacterState.Dead, two.CharacterState);
            }
        }
    }
}
