using Infrastructure;
using Infrastructure.Enums;
using RalnoVan;
using System;
using ParserLibInterface;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;

namespace PacketModel.Services
{
    [Export]
    public partial class PacketBucketsGenerator : IDisposable
    {
        /// <summary>
        /// Its collection instances are subscribed in the constructor and unsubscribed in Dispose.
        /// </summary>
        private readonly PacketModel.Interfaces.IPacketCollectionContainer itsContainer;
        /// <summary>
        /// Sets BucketTicks, the per-second divisor in ValueOf and each bucket's ItsTime.
        /// </summary>
        private const uint TimeBucketWidthInMs = 500;
        private double itsAggregateAirTime;
        /// <summary>
        /// The ticks of ItsDataStartTime; every bucket index is counted from it.
        /// </summary>
        private long itsStarticks;
        /// <summary>
        /// Null until the first full-collection update, and a null range filters nothing.
        /// </summary>
        private Range itsSelectedRange;
        /// <summary>
        /// The working packets as of the last update, which filtered buckets are rebuilt from when
        /// the range changes.
        /// </summary>
        private List<IPacketDescriptor> itsLastPackets;
        private CancellationTokenSource itsCancelToken;
        private DateTime itsLastEndTime;

        /// <summary>
        /// Raised after every rebuild of the filtered buckets, on the thread that changed the range
        /// or updated the working collection.
        /// </summary>
        public event EventHandler PacketBucketsAvailableEvent;

        /// <summary>
        /// Both are MinValue for an empty capture, which gives no buckets.
        /// </summary>
        public DateTime ItsDataEndTime { get; private set; }
        public DateTime ItsDataStartTime { get; private set; }

        /// <summary>
        /// Gets the unfiltered, raw time buckets for the entire collection
        /// </summary>
        public IList<PacketTimeBucket> ItsAllBuckets { get; private set; }

        /// <summary>
        /// Gets the filtered time buckets based on the current ranges
        /// </summary>
        public IList<PacketTimeBucket> ItsFilteredBuckets { get; private set; }

        /// <summary>
        /// Gets the largest packets in buckets dictionary
        /// </summary>
        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMaxDict { get; private set; }

        /// <summary>
        /// Gets the smallest packets in buckets dictionary
        /// </summary>
        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMinDict { get; private set; }

        /// <summary>
        /// What the ui should use to display what portion of the packets it chooses to render
        /// </summary>
        public Range ItsSelectedRange { get => itsSelectedRange; set => SetSelectedRange(value); }

        /// <summary>
        /// What the ui should use to display interesting things, like the actual selected dates and the duration seleceted
        /// </summary>
        public DateRange ItsSelectedDateRange { get; private set; }
    }
}
