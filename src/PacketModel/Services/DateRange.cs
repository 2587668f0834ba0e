using System;

namespace PacketModel.Services
{
    /// <summary>
    /// SetSelectedRange makes a new DateRange each time instead of changing the old one, so anyone
    /// holding an earlier instance keeps its dates. Nothing orders the two times.
    /// </summary>
    public class DateRange
    {
        /// <summary>
        /// The unfiltered, actual time when the packet collection began.
        /// </summary>
        public DateTime ItsStartTime { get; set; }

        /// <summary>
        /// The unfiltered, actual time when the packet collection concluded.
        /// </summary>
        public DateTime ItsEndTime { get; set; }

        /// <summary>
        /// The unfiltered, actual time span of the packet collection
        /// </summary>
        public TimeSpan ItsDuration => ItsEndTime - ItsStartTime;
    }
}
