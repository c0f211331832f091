namespace GrandClassMelee
{
    /// <summary>
    /// One change an ability makes: either a stat change (Status is None) or a status to add.
    /// </summary>
    public class StatChange
    {
        #region Fields and Properties

        Stat stat;
        /// <summary>
        /// The stat changed; Stat.None for a status change.
        /// </summary>
        public Stat Stat
        {
            get { return stat; }
        }

        Status status;
        /// <summary>
        /// The status added; Status.None for a stat change.
        /// </summary>
        public Status Status
        {
            get { return status; }
        }

        double amount;
        /// <summary>
        /// The amount added to the stat, or its multiplier when IsMultiplied.
        /// </summary>
        public double Amount
        {
            get { return amount; }
        }

        bool isMultiplied;
        /// <summary>
        /// Whether Amount multiplies the stat instead of adding to it.
        /// </summary>
        public bool IsMultiplied
        {
            get { return isMultiplied; }
        }

        double duration;
        /// <summary>
        /// How long the change lasts, in seconds; 0 is permanent.
        /// </summary>
        public double Duration
        {
            get { return duration; }
        }

        bool isMagic;
        /// <summary>
        /// Whether a health loss from this change counts as magic damage.
        /// </summary>
        public bool IsMagic
        {
            get { return isMagic; }
        }
        #endregion

        /// <summary>
        /// A change to a stat.
        /// </summary>
        public StatChange(Stat stat, double modifier, bool isMultiplied, double seconds = 0)
        {
            this.stat = stat;
            this.status = Status.None;
            this.amount = modifier;
            this.isMultiplied = isMultiplied;
            this.duration = seconds;
        }

        /// <summary>
        /// A status to add.
        /// </summary>
        public StatChange(Status status, double seconds = 0)
        {
            this.stat = Stat.None;
            this.status = status;
            this.duration = seconds;
        }
    }
}
