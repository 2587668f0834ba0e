/*
 * Keeps the active packet filters, grouped by kind and by a key within each kind, and rebuilds the
 * working packet collection from the full one on a background task. The Try... methods parse a
 * query through FilterQueryParser and store a predicate with Set, and the caller then calls
 * FilterWorkingPacketCollection; the time-range handler does both itself. A filtering run
 * snapshots the filters under a lock, and a generation counter lets only the newest run replace
 * the working collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FilterProps;
using Infrastructure.Services;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;

namespace Filters.Services
{
    public partial class PacketsFilterService
    {
        /// <summary>
        /// Makes the generation check and the replacement one step, so an older run can't slip its
        /// result in between a newer run's check and its replace.
        /// </summary>
        private readonly object replaceLock = new object();

        [ImportingConstructor]
        public PacketsFilterService(IEventAggregator eventAggregator, IPacketCollectionContainer packetCollectionContainer)
        {
            this.eventAggregator = eventAggregator;
            this.packetCollectionContainer = packetCollectionContainer;
            filtersByType = new Dictionary<PacketFilterType, Dictionary<string, BinaryFilterExpression<IPacketDescriptor>>>();
            selectedGroupTypeSynchronizer = new SelectedGroupTypeSynchronizer();
            // Each selected range overwrites the single time filter under the reserved key, so
            // ranges don't pile up, and refilters at once without awaiting the task.
            subscriptionToken = eventAggregator.GetEvent<SelectedTimeRangeEvent>().Subscribe(range =>
            {
                Set(PacketFilterType.Time, ReservedFilterKey.ToString(), p => p.ItsTimeStamp >= range.Item1 && p.ItsTimeStamp <= range.Item2, true);
                FilterWorkingPacketCollection();
            });
        }

        private void Set(PacketFilterType type, string key, Func<IPacketDescriptor, bool> predicate, bool isAdditive)
        {
            // Set, Remove and the snapshot in FilterWorkingPacketCollection all lock
            // filtersByType, so a snapshot never sees a half-made change.
            lock (filtersByType)
            {
                if (!filtersByType.TryGetValue(type, out var filters))
                    filtersByType[type] = filters = new Dictionary<string, BinaryFilterExpression<IPacketDescriptor>>();
                // The same key overwrites, so adding one filter twice keeps one entry.
                filters[key] = new BinaryFilterExpression<IPacketDescriptor>(predicate, isAdditive);
            }
        }

        private void Remove(PacketFilterType type, string key = null)
        {
            lock (filtersByType)
            {
                // A null key drops the whole kind, which is how single-filter kinds such as
                // channel are cleared before a new one is set.
                if (key == null)
                    filtersByType.Remove(type);
                else if (filtersByType.TryGetValue(type, out var filters))
                    filters.Remove(key);
            }
        }

        /// <summary>
        /// The sign keeps an include and an exclude of the same text apart: "+00:50:F2" and
        /// "-00:50:F2" are separate filters.
        /// </summary>
        private static string Key(string query, bool isAdditive) => (isAdditive ? "+" : "-") + query;

        /// <summary>
        /// Keyed by name, or by the supertype when no name is given, and always additive, so
        /// checked subframes combine with OR.
        /// </summary>
        public void AddSubframeFilter(IEEE80211FrameSupertypeEnumeration type, string name) =>
            Set(PacketFilterType.Subframe, name ?? type.ToString(), SubframeFiltersFactory.Create(type).Evaluate, true);

        public void AddOtherSubframesFilter(IEEE80211FrameTypeEnumeration frameType) =>
            Set(PacketFilterType.Subframe, "Other " + frameType, SubframeFiltersFactory.CreateOthers(frameType).Evaluate, true);

        public void RemoveSubframeFilters() => Remove(PacketFilterType.Subframe);

        public bool TryAddingChannelFilter(string query, out string formattedChannel)
        {
            List<int> channels = FilterQueryParser.ParseChannels(query);
            formattedChannel = channels == null ? null : string.Join(", ", channels);
            if (channels == null)
                return false;
            // Only one channel filter exists at a time and it is always additive; its key is the
            // formatted list, such as "1, 6, 11".
            Remove(PacketFilterType.Channel);
            Set(PacketFilterType.Channel, formattedChannel, p => channels.Contains((int)p.ItsChannel), true);
            return true;
        }

        public void RemoveChannelFilter() => Remove(PacketFilterType.Channel);

        /// <summary>A MAC (or its leading octets) that any role of the packet has: BSSID, client, source, destination, transmitter or receiver.</summary>
        public bool TryAddingMacFilter(string query, bool isAdditive, out string formattedMac)
        {
            formattedMac = FilterQueryParser.ParseMac(query);
            if (formattedMac == null)
                return false;
            // A packet matches when any of the six address roles, as text, starts with the
            // formatted prefix; the comparison is ordinal, so the address text has to be in the
            // same upper-case colon form to match.
            string prefix = formattedMac;
            Set(PacketFilterType.Mac, Key(prefix, isAdditive), p => new[]
            {
                p.ItsBssidMacAddress, p.ItsClientMacAddress, p.ItsSourceMacAddress, p.ItsDestinationMacAddress, p.ItsTransmitterMacAddress, p.ItsReceiverMacAddress,
            }.Any(a => a != null && a.ToString().StartsWith(prefix, StringComparison.Ordinal)), isAdditive);
            return true;
        }

        /// <summary>
        /// The query is normalised the same way TryAddingMacFilter did it, so the keys agree; an
        /// unreadable query falls back to itself and then finds nothing to remove.
        /// </summary>
        public void RemoveMacFilter(string query, bool isAdditive) => Remove(PacketFilterType.Mac, Key(FilterQueryParser.ParseMac(query) ?? query, isAdditive));

        public bool TryAddingDataRateFilter(string query, bool isAdditive)
        {
            var bounds = FilterQueryParser.ParseBounds(query);
            if (bounds == null)
                return false;
            // Data-rate filters are single: the previous one goes, and the raw query becomes the
            // key.
            Remove(PacketFilterType.DataRate);
            // Bounds are inclusive and an open side holds a double extreme, so ">=24" keeps every
            // rate of 24 or more.
            Set(PacketFilterType.DataRate, query, p => p.ItsDataRate >= bounds.Item1 && p.ItsDataRate <= bounds.Item2, isAdditive);
            return true;
        }

        public void RemoveDataRateFilter() => Remove(PacketFilterType.DataRate);

        public bool TryAddingRssiFilter(string query, bool isAdditive)
        {
            var bounds = FilterQueryParser.ParseBounds(query);
            if (bounds == null)
                return false;
            Remove(PacketFilterType.Rssi);
            Set(PacketFilterType.Rssi, query, p => p.ItsRssi >= bounds.Item1 && p.ItsRssi <= bounds.Item2, isAdditive);
            return true;
        }

        public void RemoveRssiFilter() => Remove(PacketFilterType.Rssi);

        /// <summary>Packets whose SSID or access-point vendor contains the text.</summary>
        public bool TryAddingSsidVendorFilter(string query, bool isAdditive)
        {
            if (string.IsNullOrWhiteSpace(query))
                return false;
            // The trimmed text is both what is matched and the key, and RemoveSsidVendorFilter
            // trims the same way to find it again.
            string text = query.Trim();
            // A packet matches when its SSID or its BSSID vendor contains the text, case aside; a
            // null SSID or vendor doesn't match.
            Set(PacketFilterType.SsidVendor, Key(text, isAdditive), p => FilterQueryParser.ContainsText(p.ItsSsid, text) || FilterQueryParser.ContainsText(p.ItsBssidVendor, text), isAdditive);
            return true;
        }

        public void RemoveSsidVendorFilter(string query, bool isAdditive) => Remove(PacketFilterType.SsidVendor, Key(query?.Trim(), isAdditive));

        public bool TryAddingClientVendorFilter(string query, bool isAdditive)
        {
            if (string.IsNullOrWhiteSpace(query))
                return false;
            string text = query.Trim();
            Set(PacketFilterType.ClientVendor, Key(text, isAdditive), p => FilterQueryParser.ContainsText(p.ItsClientVendor, text), isAdditive);
            return true;
        }

        public void RemoveClientVendorFilter(string query, bool isAdditive) => Remove(PacketFilterType.ClientVendor, Key(query?.Trim(), isAdditive));

        /// <summary>Hiding invalid packets keeps out those with a problem flag; showing them drops the filter.</summary>
        public bool TryAddingInvalidPacketFilter(bool showInvalidPackets)
        {
            if (showInvalidPackets)
                Remove(PacketFilterType.InvalidPacket);
            else
                Set(PacketFilterType.InvalidPacket, "invalid", p => p.ItsProblemFlags != 0, false);
            return true;
        }

        /// <summary>
        /// A packet passes a kind of filter when one of its additive filters lets it in (or it has none) and none of its
        /// other filters matches; it must pass every kind.
        /// </summary>
        private static bool Passes(IPacketDescriptor packet, IEnumerable<List<BinaryFilterExpression<IPacketDescriptor>>> kinds)
        {
            foreach (var filters in kinds)
            {
                // Example: a MAC kind with +A, +B and -C lets a packet in only when it matches A
                // or B and not C; a kind holding only excludes admits every packet that matches
                // none of them.
                var additive = filters.Where(f => f.IsAdditive).ToList();
                if (additive.Count > 0 && !additive.Any(f => f.Evaluate(packet)))
                    return false;
                if (filters.Any(f => !f.IsAdditive && f.Evaluate(packet)))
                    return false;
            }
            return true;
        }

        /// <summary>Applies every filter to the full collection and makes the result the working collection; a newer run wins.</summary>
        public Task FilterWorkingPacketCollection()
        {
            // Each run takes a new generation number first; a run that finishes after a newer one
            // started finds the number changed and throws its result away.
            int generation = Interlocked.Increment(ref filterGeneration);
            List<List<BinaryFilterExpression<IPacketDescriptor>>> kinds;
            lock (filtersByType)
                kinds = filtersByType.Values.Where(f => f.Count > 0).Select(f => f.Values.ToList()).ToList();
            IList<IPacketDescriptor> packets = packetCollectionContainer.ItsFullPacketCollection.ItsPackets;
            return Task.Run(() =>
            {
                var result = packets.Where(p => Passes(p, kinds)).ToList();
                lock (replaceLock)
                {
                    if (generation == Volatile.Read(ref filterGeneration))
                        packetCollectionContainer.ReplaceWorkingPacketCollection(result);
                }
            });
        }

        public void Dispose()
        {
            // Stops the time-range handler from refiltering after disposal.
            eventAggregator.GetEvent<SelectedTimeRangeEvent>().Unsubscribe(subscriptionToken);
        }
    }
}
