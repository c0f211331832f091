using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game's tests share one graphics device and the static MediaPlayer: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GrandClassMelee.Tests
{
    public class RulesTests
    {
        [Fact]
        public void TimedStatusAndStatExpireOnceTheirSecondsHavePassed()
        {
            TimedStatus status = new TimedStatus(Status.Stun, 2.5);
            TimedStat stat = new TimedStat(Stat.Speed, 2.5, 2, true);
            status.Update(2499);
            stat.Update(2499);
            Assert.False(status.DurationOver);
            Assert.False(stat.DurationOver);
            status.Update(1);
            stat.Update(1);
            Assert.True(status.DurationOver);
            Assert.True(stat.DurationOver);
        }

        [Fact]
        public void StatusListRemoveTakesOneUntimedEntryAndRemoveAllTakesEvery()
        {
            StatusList list = new StatusList();
            list.Add(new TimedStatus(Status.Stun, 3));
            list.Add(new TimedStatus(Status.Stun, 0));
            list.Add(new TimedStatus(Status.Stun, 0));

            list.Remove(Status.Stun);
            Assert.Equal(2, list.Count);
            Assert.True(list.statusList[0].ToUpdate);

            list.RemoveAll(Status.Stun);
            Assert.Equal(0, list.Count);
            Assert.False(list.Contains(Status.Stun));
        }

        [Fact]
        public void ColliderPushesOutAlongTheShorterOverlap()
        {
            // 5 pixels deep from above, 12 from the left: pushed up.
            Assert.Equal(new Vector2(0, -5), Collider.Collide(new Rectangle(88, 75, 24, 30), new Rectangle(100, 100, 50, 50)));
            // Only a horizontal crossing: pushed left.
            Assert.Equal(new Vector2(-4, 0), Collider.Collide(new Rectangle(86, 110, 18, 10), new Rectangle(100, 100, 50, 50)));
        }

        [Fact]
        public void TheTerrainRunsRiversFromEveryEdgeThinsCloseObstaclesByOneAndReadsItsBottomEdge()
        {
            using (GameRun run = new GameRun())
            {
                // As GameplayScreen builds it.
                Rectangle field = new Rectangle(0, 0, run.Screens.windowWidth, run.Screens.windowHeight);
                Terrain terrain = new Terrain(run.Game.Content, Season.Spring, field);
                const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;

                // The field's last 16 pixels lie below the tile sheet's last row.
                Assert.False(terrain.isGrass(new Vector2(640, 712)));
                Assert.False(terrain.isWater(new Vector2(640, 712)));

                // A river starts inside whichever edge it leaves, and writes water; only one that
                // starts in a corner and steps out at once writes none (about 1 in 30).
                AutoTile river = (AutoTile)typeof(Terrain).GetField("river", hidden).GetValue(terrain);
                MethodInfo generateRiver = typeof(Terrain).GetMethod("GenerateRiver", hidden);
                int dry = 0;
                for (int i = 0; i < 200; i++)
                {
                    river.EmptyTilesheet();
                    generateRiver.Invoke(terrain, null);
                    if (river.TileSheet.Cast<Point>().All(cell => cell == Point.Zero))
                        dry++;
                }
                Assert.True(dry < 30, dry + " of 200 rivers wrote no water");

                // Of two obstacles closer than 20 pixels, one goes; one apart stays.
                Rectangle hit = new Rectangle(0, 5, 60, 35);
                List<Obsticle> obstacles = terrain.Obsticles;
                obstacles.Clear();
                obstacles.Add(new Obsticle(field, Rectangle.Empty, new Vector2(100, 100), hit, SpriteEffects.None, 0));
                obstacles.Add(new Obsticle(field, Rectangle.Empty, new Vector2(170, 100), hit, SpriteEffects.None, 0));
                obstacles.Add(new Obsticle(field, Rectangle.Empty, new Vector2(600, 400), hit, SpriteEffects.None, 0));
                // With no new obstacles to place, only the thinning runs.
                typeof(Terrain).GetMethod("GenerateObsticles", hidden).Invoke(terrain, new object[] { 0, 1 });
                Assert.Equal(2, obstacles.Count);
                Assert.Equal(new Vector2(600, 400), obstacles[1].Position);
            }
        }

        [Fact]
        public void InputStateReportsAPressOnlyOnTheFrameItGoesDown()
        {
            InputState input = new InputState();
            GamePadState up = new GamePadState();
            GamePadState pressed = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A);
            PlayerIndex player;

            input.LastGamePadStates[2] = up;
            input.CurrentGamePadStates[2] = pressed;
            Assert.True(input.IsMenuSelect(null, out player));
            Assert.Equal(PlayerIndex.Three, player);

            input.LastGamePadStates[2] = pressed;
            Assert.False(input.IsMenuSelect(null, out player));
        }
    }
}
