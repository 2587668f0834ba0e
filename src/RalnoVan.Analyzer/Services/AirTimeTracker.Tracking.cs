/*
 * Splits one channel's airtime into retransmits, other networks, management, control and data, and
 * counts frames per transmitter and receiver. Add must see packets in capture order, since repeat
 * detection compares each frame with the last one from its transmitter, and the totals build up
 * across calls. Sent and Retries sum a transmitter's counts over all its receivers.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Services;
using ParserLibInterface;
using RalnoVan.Analyzer.Models;

namespace RalnoVan.Analyzer.Services
{
    internal partial class AirTimeTracker
    {
        /// <summary>
        /// Frames whose BSSID is not in this set count as other networks, unless they were already
        /// counted as retransmits.
        /// </summary>
        private readonly HashSet<ulong> networkBssids;
        /// <summary>
        /// Counts added packets; below AnalyzerTables.MinInSample the breakdown flags its
        /// percentages as not meaningful.
        /// </summary>
        private int packetCount;

        /// <summary>Tracks one channel's airtime; frames of BSSIDs outside the given set count as other networks.</summary>
        internal AirTimeTracker(IEnumerable<ulong> networkBssids)
        {
            this.networkBssids = new HashSet<ulong>(networkBssids);
            sentCounts = new Dictionary<ulong, Dictionary<ulong, int>>();
            retryCounts = new Dictionary<ulong, Dictionary<ulong, int>>();
            lastPackets = new Dictionary<ulong, IPacketDescriptor>();
            FrameCounts = sentCounts;
        }

        /// <summary>
        /// A frame is a retransmit when its retry bit is set, or when its transmitter sends the receiver the same
        /// frame (same subtype, length and duration) again right after the last one.
        /// </summary>
        internal void Add(IPacketDescriptor packet)
        {
            packetCount++;
            ulong transmitter = packet.ItsTransmitterMacAddress?.ItsUlongValue ?? 0UL;
            ulong receiver = packet.ItsReceiverMacAddress?.ItsUlongValue ?? 0UL;
            // This is read before lastPackets is updated, or a frame would match itself. A frame
            // is a repeat only when it and the last one are both data frames to the same receiver,
            // with equal supertype, byte count and duration.
            bool repeated = lastPackets.TryGetValue(transmitter, out IPacketDescriptor last) && last.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Data && packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Data
                            && last.ItsReceiverMacAddress?.ItsUlongValue == receiver && last.ItsFrameSupertype == packet.ItsFrameSupertype
                            && last.ItsByteCount == packet.ItsByteCount && last.ItsDuration == packet.ItsDuration;
            // Retransmits count as sent as well: a data frame and an identical one right after it
            // give sent 2 and retries 1.
            Count(sentCounts, transmitter, receiver);
            lastPackets[transmitter] = packet;
            double airTime = packet.ItsAirTimeMs;
            ulong bssid = packet.ItsBssidMacAddress?.ItsUlongValue ?? 0UL;
            // Each frame's airtime lands in exactly one category, checked in this order, so a
            // retransmit from another network counts as a retransmit.
            if (packet.ItsRetryFlag || repeated)
            {
                Count(retryCounts, transmitter, receiver);
                retransmitsTime += airTime;
            }
            else if (!networkBssids.Contains(bssid))
                otherNetworksTime += airTime;
            else if (packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Management)
                managementTime += airTime;
            else if (packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Control)
                controlTime += airTime;
            else
                dataTime += airTime;
        }

        private static void Count(Dictionary<ulong, Dictionary<ulong, int>> counts, ulong transmitter, ulong receiver)
        {
            if (!counts.TryGetValue(transmitter, out var byReceiver))
                counts[transmitter] = byReceiver = new Dictionary<ulong, int>();
            // For a receiver not yet seen, count stays 0, so its first frame stores 1.
            byReceiver.TryGetValue(receiver, out int count);
            byReceiver[receiver] = count + 1;
        }

        internal int Retries(ulong transmitter) => retryCounts.TryGetValue(transmitter, out var r) ? r.Values.Sum() : 0;

        internal int Sent(ulong transmitter) => sentCounts.TryGetValue(transmitter, out var s) ? s.Values.Sum() : 0;

        internal AirTimeBreakdownData ItsBreakdownData =>
            breakdownData = new AirTimeBreakdownData(controlTime, dataTime, managementTime, otherNetworksTime, retransmitsTime,
                                                     packetCount >= AnalyzerTables.MinInSample);
    }
}
