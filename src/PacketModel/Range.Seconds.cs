using System;

namespace PacketModel
{
    public partial class Range
    {
        /// <summary>A range in seconds from the start of the capture.</summary>
        public Range(double startValue, double endValue)
        {
            ItsStartValue = startValue;
            // The end never falls below the start: Range(5, 3) is 5 to 5.
            ItsEndValue = Math.Max(startValue, endValue);
        }

        /// <summary>
        /// Inclusive at both ends, widened by Sanity on each side.
        /// </summary>
        public bool Contains(double value) => value >= ItsStartValue - Sanity && value <= ItsEndValue + Sanity;
    }
}
