/*
 * Turns the filters held by the view models into one Wireshark display-filter string. Primary
 * filters are rebuilt from their stored query text with FilterQueryParser and combined the way the
 * service's Passes does: OR across a kind's additive filters, AND NOT for excludes, AND across
 * kinds. SSID and vendor filters become lists of matching addresses from the packet container's
 * dictionaries. Subframe, invalid-packet and time clauses follow, and BuildFilter joins the
 * non-empty ones with &&.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Filters.Models;
using Filters.ViewModels;

namespace Filters.Services
{
    internal partial class WiresharkFiltersBuilder
    {
        /// <summary>
        /// The primary filters as a display filter: channel, RSSI and data rate from the radio header;
        /// MAC addresses as wlan.addr (whole or leading octets); SSID/vendor and client vendor as the
        /// addresses (BSSIDs, clients) whose SSID or vendor matches.
        /// </summary>
        public string BuildPrimaryFilter()
        {
            var kinds = new List<string>();
            foreach (var group in primaryFiltersViewModel.ItsFilters.GroupBy(f => f.ItsType))
            {
                // Within a kind, additive clauses are ORed in one group and each excluded clause
                // is negated and ANDed, as "(A || B) && !C".
                var additive = group.Where(f => f.ItsAdditiveFlag).Select(Clause).ToList();
                var excluded = group.Where(f => !f.ItsAdditiveFlag).Select(Clause).ToList();
                var parts = new List<string>();
                if (additive.Count > 0)
                    parts.Add("(" + string.Join(" || ", additive) + ")");
                parts.AddRange(excluded.Select(c => "!" + c));
                kinds.Add(string.Join(" && ", parts));
            }
            return string.Join(" && ", kinds);
        }

        private string Clause(PrimaryFilterEntry filter)
        {
            switch (filter.ItsType)
            {
                case FilterElementType.Channel:
                    // The stored query is the formatted list, so "1, 6" gives "(wlan_radio.channel
                    // == 1 || wlan_radio.channel == 6)".
                    return "(" + string.Join(" || ", FilterQueryParser.ParseChannels(filter.ItsQuery).Select(c => "wlan_radio.channel == " + c)) + ")";
                case FilterElementType.Rssi:
                    return Bounds("wlan_radio.signal_dbm", FilterQueryParser.ParseBounds(filter.ItsQuery));
                case FilterElementType.DataRate:
                    return Bounds("wlan_radio.data_rate", FilterQueryParser.ParseBounds(filter.ItsQuery));
                case FilterElementType.Mac:
                    return MacClause("wlan.addr", filter.ItsQuery);
                case FilterElementType.SsidOrVendor:
                    // Takes the BSSIDs whose SSID, or whose vendor looked up by MAC, contains the
                    // query, case aside.
                    var bssids = packetCollectionContainer.ItsBssidToSsidDictionary
                        .Where(b => FilterQueryParser.ContainsText(b.Value, filter.ItsQuery) || FilterQueryParser.ContainsText(Vendor(b.Key), filter.ItsQuery)).Select(b => b.Key);
                    return Addresses("wlan.bssid", bssids);
                default:
                    // Client vendor takes every known MAC that isn't a BSSID and whose vendor
                    // contains the query.
                    var clients = packetCollectionContainer.ItsMacToVendorDictionary
                        .Where(v => !packetCollectionContainer.ItsBssidToSsidDictionary.ContainsKey(v.Key) && FilterQueryParser.ContainsText(v.Value, filter.ItsQuery)).Select(v => v.Key);
                    return Addresses("wlan.addr", clients);
            }
        }

        private string Vendor(ulong mac) => packetCollectionContainer.ItsMacToVendorDictionary.TryGetValue(mac, out string vendor) ? vendor : null;

        private static string Bounds(string field, Tuple<double, double> bounds)
        {
            var parts = new List<string>();
            // A side at the double extreme is open and left out: ">=24" gives
            // "(wlan_radio.data_rate >= 24)", while "54" gives both sides at 54.
            if (bounds.Item1 > double.MinValue)
                parts.Add($"{field} >= {bounds.Item1.ToString("0.######", CultureInfo.InvariantCulture)}");
            if (bounds.Item2 < double.MaxValue)
                parts.Add($"{field} <= {bounds.Item2.ToString("0.######", CultureInfo.InvariantCulture)}");
            return "(" + string.Join(" && ", parts) + ")";
        }

        private static string MacClause(string field, string mac)
        {
            // The octet count picks either an exact match or a slice of the leading bytes:
            // "00:50:F2" gives "wlan.addr[0:3] == 00:50:f2".
            int octets = mac.Split(':').Length;
            return octets == 6 ? $"{field} == {mac.ToLowerInvariant()}" : $"{field}[0:{octets}] == {mac.ToLowerInvariant()}";
        }

        private static string Addresses(string field, IEnumerable<ulong> addresses)
        {
            var clauses = addresses.Select(a => $"{field} == {new RalnoVan.WiFi.Models.MacAddress(a).ToString().ToLowerInvariant()}").ToList();
            // With no matching address, the clause compares frame length with MaxPacketLength
            // instead of leaving empty parentheses.
            return clauses.Count == 0 ? "(frame.len > " + MaxPacketLength + ")" : "(" + string.Join(" || ", clauses) + ")";
        }

        /// <summary>The checked subframes: wlan.fc.type_subtype is (type &lt;&lt; 4) | subtype.</summary>
        public string BuildSubframeFilter()
        {
            var clauses = subframeFilterViewModel.ItsCheckedSubframes
                .Select(s => s.ItsSubframe.HasValue ? SubframeFiltersFactory.WiresharkFilter(s.ItsSubframe.Value) : SubframeFiltersFactory.WiresharkOthersFilter(s.ItsFrameType))
                .ToList();
            return clauses.Count == 0 ? string.Empty : "(" + string.Join(" || ", clauses) + ")";
        }

        /// <summary>Keeps out frames whose FCS is bad (the radio header says so, or Wireshark's FCS check fails).</summary>
        public string BuildInvalidFilter() =>
            primaryFiltersViewModel.ItsShowInvalidPacketsFlag ? string.Empty : "(!(radiotap.flags.badfcs == 1) && !(wlan.fcs.status == 0) && !(ppi.80211-common.flags.fcs-invalid == 1))";

        /// <summary>The time span of the working packets.</summary>
        public string BuildTimeFilter()
        {
            var working = packetCollectionContainer.ItsWorkingPacketCollection;
            if (working.ItsPackets.Count == 0)
                return string.Empty;
            // Times become UTC seconds since UnixEpoch, then each end is widened by half a
            // microsecond and printed to seven decimals, so rounding can't cut off the first or
            // last packet: 12.5 becomes 12.4999995.
            double start = (working.ItsStartTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
            double end = (working.ItsEndTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
            return $"(frame.time_epoch >= {(start - 0.0000005).ToString("0.0000000", CultureInfo.InvariantCulture)} && frame.time_epoch <= {(end + 0.0000005).ToString("0.0000000", CultureInfo.InvariantCulture)})";
        }

        /// <summary>All four, joined.</summary>
        internal string BuildFilter() =>
            string.Join(" && ", new[] { BuildPrimaryFilter(), BuildSubframeFilter(), BuildInvalidFilter(), BuildTimeFilter() }.Where(f => f.Length > 0));
    }
}
