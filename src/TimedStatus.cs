/*
 * Tracks how long a status has been active: Update adds elapsed milliseconds to Timer and sets
 * DurationOver once Timer reaches Duration, which is given in seconds.
 */
namespace GrandClassMelee
{

    public class TimedStatus
    {
        private Status status;

        private int timer;

        private double duration;

        private bool durationOver;

        private bool toUpdate;
        public Status Status { get => status; set => status = value; }
        public int Timer { get => timer; set => timer = value; }
        public double Duration { get => duration; set => duration = value; }
        public bool DurationOver { get => durationOver; set => durationOver = value; }
        public bool ToUpdate { get => toUpdate; set => toUpdate = value; }

        public TimedStatus(Status status, double duration)
        {
            this.Status = status;
            this.Duration = duration;
            this.Timer = 0;
            this.DurationOver = false;
            // Only a positive duration marks the status for timing.
            this.ToUpdate = duration > 0;
        }

        public void Update(int timeElapsed)
        {
            Timer += timeElapsed;
            // Duration is multiplied by 1000 to compare in milliseconds, so 2.5 becomes 2500.
            if (Timer >= Duration * 1000)
                DurationOver = true;
        }
    }
}
