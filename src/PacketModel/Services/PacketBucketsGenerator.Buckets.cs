/*
 * Splits the capture's time span into fixed-width buckets of packet count, bytes and airtime for
 * time charts. When the full collection updates, it records the capture's start and end and
 * buckets every packet. It also stores each measure's per-bucket min and max and resets the
 * selection to the whole capture. When the working collection updates, or the selection changes,
 * it re-buckets the working packets inside the selected range and raises the buckets-available
 * event. Both bucket lists span the full capture, so the filtered buckets line up with the
 * unfiltered ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Infrastructure.Enums;
using ParserLibInterface;
using PacketModel.Interfaces;

namespace PacketModel.Services
{
    public partial class PacketBucketsGenerator
    {
        /// <summary>
        /// Ticks are 100 ns each, so a 500 ms width gives 5,000,000 ticks per bucket.
        /// </summary>
        private static readonly long BucketTicks = TimeSpan.FromMilliseconds(TimeBucketWidthInMs).Ticks;

        [ImportingConstructor]
        public PacketBucketsGenerator(IPacketCollectionContainer container)
        {
            itsContainer = container;
            itsCancelToken = new CancellationTokenSource();
            ItsAllBuckets = new List<PacketTimeBucket>();
            ItsFilteredBuckets = new List<PacketTimeBucket>();
            ItsPacketBucketsMaxDict = new Dictionary<TreepieTypeEnum, double>();
            ItsPacketBucketsMinDict = new Dictionary<TreepieTypeEnum, double>();
            ItsSelectedDateRange = new DateRange();
            itsLastPackets = new List<IPacketDescriptor>();
            // The handlers are removed in Dispose; without that, the container's collections would
            // keep calling into this generator.
            itsContainer.ItsFullPacketCollection.CollectionUpdatedEvent += OnFullCollectionUpdated;
            itsContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent += OnWorkingCollectionUpdated;
        }

        /// <summary>The value of a bucket per second (packets, bytes) or as a share of its width (airtime).</summary>
        public static double ValueOf(PacketTimeBucket bucket, TreepieTypeEnum type)
        {
            double seconds = TimeBucketWidthInMs / 1000.0;
            switch (type)
            {
                // With a 500 ms width, 50 packets in a bucket give 50 / 0.5 = 100 packets per
                // second.
                case TreepieTypeEnum.PacketsPerSecond: return bucket.ItsPackets / seconds;
                case TreepieTypeEnum.BytesPerSecond: return bucket.ItsBytes / seconds;
                // Airtime is shown as a percent of the bucket width; 250 ms of airtime in a 500 ms
                // bucket gives 50.
                default: return 100.0 * bucket.ItsAggregateAirTimeTicks / BucketTicks;
            }
        }

        private void OnFullCollectionUpdated(object sender, EventArgs e)
        {
            IList<IPacketDescriptor> packets = itsContainer.ItsFullPacketCollection.ItsPackets;
            ItsDataStartTime = itsContainer.ItsFullPacketCollection.ItsStartTime;
            ItsDataEndTime = itsContainer.ItsFullPacketCollection.ItsEndTime;
            itsStarticks = ItsDataStartTime.Ticks;
            ItsAllBuckets = Bucketize(packets, null);
            foreach (TreepieTypeEnum type in Enum.GetValues(typeof(TreepieTypeEnum)))
            {
                // The min and max come from the unfiltered buckets, so chart scales stay the same
                // while the selection narrows; an empty capture gives 0 for both.
                ItsPacketBucketsMaxDict[type] = ItsAllBuckets.Count == 0 ? 0.0 : ItsAllBuckets.Max(b => ValueOf(b, type));
                ItsPacketBucketsMinDict[type] = ItsAllBuckets.Count == 0 ? 0.0 : ItsAllBuckets.Min(b => ValueOf(b, type));
            }
            // A new capture resets the selection to its whole length, and that regenerates the
            // filtered buckets from the last working packets.
            SetSelectedRange(new Range(0.0, (ItsDataEndTime - ItsDataStartTime).TotalSeconds));
        }

        private void OnWorkingCollectionUpdated(object sender, EventArgs e)
        {
            // The working packets are copied, so later selection changes re-bucket a stable
            // snapshot.
            itsLastPackets = new List<IPacketDescriptor>(itsContainer.ItsWorkingPacketCollection.ItsPackets);
            itsLastEndTime = itsContainer.ItsWorkingPacketCollection.ItsEndTime;
            GenerateFiltered();
        }

        /// <summary>Selects a part of the capture (seconds from its start): the date range follows and the filtered buckets keep only that part.</summary>
        private void SetSelectedRange(Range range)
        {
            itsSelectedRange = range;
            // The date range is derived from the second offsets, so seconds and dates always
            // describe the same span.
            ItsSelectedDateRange = new DateRange
            {
                ItsStartTime = ItsDataStartTime.AddSeconds(range.ItsStartValue),
                ItsEndTime = ItsDataStartTime.AddSeconds(range.ItsEndValue),
            };
            GenerateFiltered();
        }

        private void GenerateFiltered()
        {
            ItsFilteredBuckets = Bucketize(itsLastPackets, itsSelectedRange);
            PacketBucketsAvailableEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>One bucket per 500 ms from the start of the capture to its end; packets outside the range are left out.</summary>
        private List<PacketTimeBucket> Bucketize(IEnumerable<IPacketDescriptor> packets, Range range)
        {
            long endTicks = ItsDataEndTime.Ticks;
            // For example, a 1.2 s capture with 500 ms buckets gives 12,000,000 / 5,000,000 = 2,
            // plus 1, which is 3 buckets covering 0 to 1.5 s. A start time of MinValue means no
            // capture and gives no buckets.
            int count = ItsDataStartTime == DateTime.MinValue ? 0 : (int)((endTicks - itsStarticks) / BucketTicks) + 1;
            var buckets = new List<PacketTimeBucket>(count);
            for (int i = 0; i < count; i++)
            {
                buckets.Add(new PacketTimeBucket
                {
                    ItsStartTicks = itsStarticks + i * BucketTicks,
                    ItsEndTicks = itsStarticks + (i + 1) * BucketTicks,
                    ItsTime = i * TimeBucketWidthInMs / 1000.0,
                });
            }
            foreach (IPacketDescriptor packet in packets)
            {
                long offset = packet.ItsTimeStamp.Ticks - itsStarticks;
                int index = (int)(offset / BucketTicks);
                // Packets before the start or past the last bucket are skipped, as are those
                // outside the selection. The selection compares the packet's offset in seconds,
                // with the Sanity margin on both ends.
                if (index < 0 || index >= count || (range != null && !range.Contains(offset / (double)TimeSpan.TicksPerSecond)))
                    continue;
                PacketTimeBucket bucket = buckets[index];
                bucket.ItsPackets++;
                bucket.ItsBytes += packet.ItsByteCount;
                // Airtime in ms is turned into ticks, so it can be compared with the bucket width
                // in ValueOf.
                bucket.ItsAggregateAirTimeTicks += (long)(packet.ItsAirTimeMs * TimeSpan.TicksPerMillisecond);
            }
            return buckets;
        }

        public void Dispose()
        {
            itsCancelToken.Cancel();
            itsContainer.ItsFullPacketCollection.CollectionUpdatedEvent -= OnFullCollectionUpdated;
            itsContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent -= OnWorkingCollectionUpdated;
        }
    }
}
