using Microsoft.Xna.Framework;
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
