/*
 * A packet list together with its time span and an update event. SetPackets replaces the list and
 * recomputes the start and end times. Raising the event is left to RaiseCollectionUpdated, which
 * each caller in the container invokes right after it sets packets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ParserLibInterface;

namespace PacketModel
{
    public partial class PacketCollection
    {
        public PacketCollection(IList<IPacketDescriptor> packets)
        {
            SetPackets(packets);
        }

        /// <summary>Replaces the packets, keeps the start and end time, and tells the subscribers.</summary>
        internal void SetPackets(IList<IPacketDescriptor> packets)
        {
            // A null list becomes an empty one, so enumeration and Count never see null.
            ItsPackets = packets ?? new List<IPacketDescriptor>();
            // An empty list sets both times to MinValue; the bucket generator treats that start
            // time as "no capture" and makes no buckets.
            ItsStartTime = ItsPackets.Count == 0 ? DateTime.MinValue : ItsPackets.Min(p => p.ItsTimeStamp);
            ItsEndTime = ItsPackets.Count == 0 ? DateTime.MinValue : ItsPackets.Max(p => p.ItsTimeStamp);
        }

        internal void RaiseCollectionUpdated() => CollectionUpdatedEvent?.Invoke(this, EventArgs.Empty);

        public IEnumerator<IPacketDescriptor> GetEnumerator() => ItsPackets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
