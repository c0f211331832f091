/*
 * Holds one stat modifier, made up of a stat, an amount and a multiply-or-add flag, with a
 * lifetime. Update adds elapsed time to Timer and sets DurationOver once Timer reaches Duration
 * times 1000. Nothing here reads or changes Count.
 */
namespace GrandClassMelee
{
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// a class that has a timer and expires after a certain duration
    /// </summary>
    public class TimedStat
    {
        private Stat stat;
        private int count;
        private double duration;
        private double amount;
        private bool isMultiply;
        private int timer;
        private bool durationOver;


        public Stat Stat
        {
            get { return this.stat; }
            set { this.stat = value; }
        }

        public int Count
        {
            get { return this.count; }
            set { this.count = value; }
        }

        public double Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        public double Amount
        {
            get { return this.amount; }
            set { this.amount = value; }
        }

        public bool IsMultiply
        {
            get { return this.isMultiply; }
            set { this.isMultiply = value; }
        }

        public int Timer
        {
            get { return this.timer; }
            set { this.timer = value; }
        }

        public bool DurationOver
        {
            get { return this.durationOver; }
            set { this.durationOver = value; }
        }

        public TimedStat(Stat stat, double duration, double amount, bool isMultiply)
        {
            this.Stat = stat;
            this.Duration = duration;
            this.Amount = amount;
            this.IsMultiply = isMultiply;
            // A fresh modifier starts with Timer at 0 and DurationOver cleared.
            Timer = 0;
            durationOver = false;
        }

        public void Update(int timeElapsed)
        {
            this.Timer += timeElapsed;
            // Duration is scaled by 1000, so timeElapsed must be in thousandths of Duration's
            // unit. With Duration 2.5, updates of 1000, 1000 and 600 bring Timer to 2600, which is
            // at least 2500, so the flag sets on the third call. A zero Duration expires on the
            // first Update. The flag is never cleared here, and Timer keeps growing.
            if (this.Timer >= this.Duration * 1000)
                this.DurationOver = true;
        }
    }
}
