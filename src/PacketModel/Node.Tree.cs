/*
 * Builds one node of the packet tree and its totals. Build code walks each packet down a path of
 * nodes, creating missing children with GetOrAddChild, and calls AddPacket on every node of that
 * path, so each node's totals include everything below it. Once all packets are in, Complete is
 * called on the root only. It derives data rates, sorts children, splits each parent's arc among
 * its children for every measure, and recurses downward. Descendants then yields the finished tree
 * in pre-order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Infrastructure.Enums;
using Infrastructure.Services;
using ParserLibInterface;

namespace PacketModel
{
    public partial class Node
    {
        private int itsPacketCount;
        private int itsRetryCount;
        private int itsInvalidCount;

        public Node(Node parent, IPacketDescriptor packet)
        {
            ItsParent = parent;
            ItsPacketModelData = packet;
            // The root sits at RootNodeDepth, and each child is one level deeper than its parent;
            // the depth constants used by the naming code rely on this.
            ItsDepth = parent == null ? RootNodeDepth : parent.ItsDepth + 1;
            // A null packet gives the Bad supertype instead of throwing.
            ItsSubframeType = (IEEE80211FrameSupertypeEnumeration)(packet?.ItsFrameSupertype ?? (uint)IEEE80211FrameSupertypeEnumeration.Bad);
            itsSsid = packet?.ItsSsid;
            ItsPercentageOfParent = itsPercentageOfParent;
            // Every measure starts with a zero start angle and wedge, so Complete can index these
            // dictionaries for any measure without a missing-key check.
            ItsStartAngle = Measures.ToDictionary(m => m, m => 0.0);
            ItsWedgeAngle = Measures.ToDictionary(m => m, m => 0.0);
            ItsUniqueId = string.Empty;
            NodeCount++;
        }

        /// <summary>The child for that key, made from this packet when it is new.</summary>
        internal Node GetOrAddChild(object key, IPacketDescriptor packet)
        {
            // Keys are boxed strings, ulongs or enums, which compare by value, so two packets with
            // the same SSID, MAC or supertype land in the same child.
            if (!itsAliasChildren.TryGetValue(key, out Node child))
            {
                // A new child keeps the first packet seen for its key as its model data, and later
                // packets only add to its counts.
                child = new Node(this, packet) { ItsId = key };
                // The unique id is the path of keys from the root; the root's id is empty, so an
                // SSID group's id is "/" followed by the SSID.
                child.ItsUniqueId = ItsUniqueId + "/" + key;
                itsAliasChildren[key] = child;
                ItsChildren.Add(child);
            }
            return child;
        }

        /// <summary>Counts one packet into this node.</summary>
        internal void AddPacket(IPacketDescriptor packet)
        {
            itsPacketCount++;
            itsAggregateBytes += packet.ItsByteCount;
            itsAggregateAirTime += packet.ItsAirTimeMs;
            // These three slots hold running totals (packet count, byte sum, airtime sum in ms),
            // not per-second values; arcs and sort keys compare them as they are.
            itsAggregateValue[TreepieTypeEnum.PacketsPerSecond] = itsPacketCount;
            itsAggregateValue[TreepieTypeEnum.BytesPerSecond] = itsAggregateBytes;
            itsAggregateValue[TreepieTypeEnum.PercentUtilization] = itsAggregateAirTime;
            // Packets with no positive rate stay out of the histogram and the minimum, so an
            // unknown rate never becomes the minimum.
            if (packet.ItsDataRate > 0)
            {
                itsHistogramDataRates.TryGetValue(packet.ItsDataRate, out double count);
                itsHistogramDataRates[packet.ItsDataRate] = count + 1;
                // A minimum of zero or below means none has been seen yet, so the first rated
                // packet sets it.
                ItsMinimumDataRate = ItsMinimumDataRate <= 0 ? packet.ItsDataRate : Math.Min(ItsMinimumDataRate, packet.ItsDataRate);
            }
            if (packet.ItsRetryFlag)
                itsRetryCount++;
            if (packet.ItsProblemFlags != 0)
                itsInvalidCount++;
            // The count was just incremented, so it is at least 1 and there is no division by
            // zero; for example, 1 retry among 4 packets gives 25.
            ItsRetryRate = 100f * itsRetryCount / itsPacketCount;
            ItsInvalidPacketsPercentage = 100f * itsInvalidCount / itsPacketCount;
            // Channels are kept distinct and in first-seen order; sorting by channel uses the
            // first entry.
            if (packet.ItsChannel > 0 && !itsChannelsList.Contains(packet.ItsChannel))
                itsChannelsList.Add(packet.ItsChannel);
        }

        /// <summary>
        /// Once every packet is in: rates, counts below, percent of parent and the arcs
        /// (each child's wedge is its share of its parent's wedge, the root's is the whole circle).
        /// </summary>
        internal void Complete(IComparer<Node> order)
        {
            double weightedRate = itsHistogramDataRates.Sum(r => r.Key * r.Value);
            double ratedPackets = itsHistogramDataRates.Sum(r => r.Value);
            // With airtime, the rate is bits divided by microseconds, which is Mbit/s: 1500 bytes
            // over 0.5 ms gives 12000 / 500 = 24. Without airtime, it is the histogram's weighted
            // mean: two packets at 6 and one at 54 give 66 / 3 = 22.
            ItsAggregateDataRate = itsAggregateAirTime > 0 ? itsAggregateBytes * 8.0 / (itsAggregateAirTime * 1000.0)
                                 : ratedPackets > 0 ? weightedRate / ratedPackets : 0.0;
            if (ItsParent == null)
            {
                foreach (var measure in Measures)
                {
                    ItsStartAngle[measure] = 0.0;
                    ItsWedgeAngle[measure] = 360.0;
                    itsPercentageOfParent[measure] = 100.0;
                }
            }
            // Children are sorted before the split, so the arcs are laid out in sort order around
            // the parent's wedge.
            ItsChildren.Sort(order);
            foreach (var measure in Measures)
            {
                // The split works inside this node's own start and wedge. These must already be
                // set, which is why the root gets the full circle above and why children are
                // completed only after their arcs are assigned.
                var arcs = TreepieAngles.Split(ItsStartAngle[measure], ItsWedgeAngle[measure], ItsChildren.Select(c => c.itsAggregateValue[measure]).ToList());
                for (int i = 0; i < ItsChildren.Count; i++)
                {
                    ItsChildren[i].itsPercentageOfParent[measure] = arcs[i].Percent;
                    ItsChildren[i].ItsStartAngle[measure] = arcs[i].Start;
                    ItsChildren[i].ItsWedgeAngle[measure] = arcs[i].Wedge;
                }
            }
            // The recursion runs before the sums below, so each child's own counts already exist
            // when they are summed.
            foreach (Node child in ItsChildren)
                child.Complete(order);
            ItsGrandChildrenCount = ItsChildren.Sum(c => c.ItsChildrenCount);
            ItsGreatGrandChildrenCount = ItsChildren.Sum(c => c.ItsGrandChildrenCount);
        }

        internal void SetNames(string name, string essidUniqueName, Color color)
        {
            ItsName = name;
            ItsEssidUniqueName = essidUniqueName;
            ItsColor = color;
        }

        /// <summary>This node and all below it.</summary>
        public IEnumerable<Node> Descendants() => new[] { this }.Concat(ItsChildren.SelectMany(c => c.Descendants()));
    }
}
