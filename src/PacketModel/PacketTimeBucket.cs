namespace PacketModel
{
    /// <summary>
    /// Bounds and air time are in ticks, 10,000,000 per second, while ItsTime is in seconds from
    /// collection start.
    /// </summary>
    public class PacketTimeBucket
    {
        public long ItsAggregateAirTimeTicks { get; set; } // a long representing DateTime.Ticks (100 nanoseconds)
        public uint ItsBytes { get; set; }
        public long ItsEndTicks { get; set; } // a long representing DateTime.Ticks (100 nanoseconds)
        public uint ItsPackets { get; set; }
        public long ItsStartTicks { get; set; } // a long representing DateTime.Ticks (100 nanoseconds)

        /// <summary>
        /// Time is seconds since the start of the collection (see PacketBucketsGenerator.ItsDataStartTime)
        /// </summary>
        public double ItsTime { get; set; }
    }
}
