namespace Aspose.Cells
{
    /// <summary>
    /// Represents Top10.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Top10
    {
        bool isPercent;

        bool isBottom;

        int rank = 10;


        /// <summary>
        /// Copies fields directly, so the source rank skips the range checks.
        /// </summary>
        internal void Copy(Top10 source)
        {
            this.isPercent = source.isPercent;
            this.isBottom = source.isBottom;
            this.rank = source.rank;
        }

        /// <summary>
        /// Determines if the value is a percentage .
        /// </summary>
        public bool IsPercent
        {
            get
            {
                return this.isPercent;
            }
            set
            {
                // Changing this does not recheck the current rank.
                this.isPercent = value;
            }
        }

        /// <summary>
        /// Determines if the calculation is from the tail of the scope.
        /// </summary>
        public bool IsBottom
        {
            get
            {
                return this.isBottom;
            }
            set
            {
                this.isBottom = value;
            }
        }


        /// <summary>
        /// Indicates the rank used to calculate top 10.
        /// </summary>
        public int Rank
        {
            get
            {
                return this.rank;
            }
            set
            {
                // The allowed range depends on IsPercent at the time of assignment, so set
                // IsPercent first; with IsPercent false, a Rank of 0 is dropped.
                if (this.isPercent)
                {
                    if (value < 0 || value > 100)
                    {
                        // Out-of-range values are ignored silently and the rank keeps its previous
                        // value, so 150 leaves the default 10.
                        return;
                    }
                }
                else
                {
                    if (value <= 0 || value > 1000)
                    {
                        return;
                    }
                }
                this.rank = value;
            }
        }
    }
}
