/*
 * Reads packets and access points back from the database through fixed queries in SqlQueries.
 * Known BSSIDs come from the Bssid rows. The traffic queries expand a list of BSSIDs or ids into
 * one placeholder per value via SelectIn, and fetch the known BSSIDs themselves when none are
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketEngine.Interfaces;

namespace PacketEngine.Services
{
    public partial class Retriever
    {
        public Retriever(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Each row is mapped by _knownBssidSelector, and repeated values are dropped.
        /// </summary>
        public List<ulong> GetKnownBssids() => GetBssidCollection().Select(_knownBssidSelector).Distinct().ToList();

        public List<Bssid> GetBssidCollection() => _database.SelectQuery<Bssid>(SqlQueries.KnownBssidsQuery, null);

        public List<Packet> GetAllPackets() => _database.SelectQuery<Packet>(SqlQueries.AllPacketsQuery, null);

        /// <summary>All packets by id, each with the list positions of its neighbours on the same channel (−1 when none).</summary>
        public List<OutPacket> GetAllPacketsIndexed()
        {
            List<OutPacket> packets = _database.SelectQuery<OutPacket>(SqlQueries.PacketsWithNeighborIdsQuery, null);
            // Maps each packet id to its list position, so neighbour ids can be turned into
            // indices. Ids 5, 9 and 12 give positions 0, 1 and 2, so a next id of 9 becomes index
            // 1, and an id not in the list gives -1.
            var positions = new Dictionary<int, int>(packets.Count);
            for (int i = 0; i < packets.Count; i++)
                positions[packets[i].ItsId] = i;
            foreach (OutPacket packet in packets)
            {
                packet.ItsNextOnChannelIndex = positions.TryGetValue(packet.ItsNextOnChannelPacketNumber, out int next) ? next : -1;
                packet.ItsPrevOnChannelIndex = positions.TryGetValue(packet.ItsPrevOnChannelPacketNumber, out int prev) ? prev : -1;
            }
            return packets;
        }

        /// <summary>
        /// Each ulong BSSID is cast to long, matching the values written by PacketCollector.ToBssid
        /// and ToPacket.
        /// </summary>
        public List<Packet> GetTrafficToKnownBssids(List<ulong> bssids = null) =>
            SelectIn<Packet>(SqlQueries.PacketsByMac1Query, (bssids ?? GetKnownBssids()).Select(b => (object)(long)b));

        public List<Packet> GetTrafficFromKnownBssids(List<ulong> bssids = null) =>
            SelectIn<Packet>(SqlQueries.PacketsByMac2Query, (bssids ?? GetKnownBssids()).Select(b => (object)(long)b));

        public List<Packet> GetTrafficUnresolved(List<int> ids) =>
            SelectIn<Packet>(SqlQueries.PacketsExcludingIdsQuery, ids.Select(i => (object)i));

        /// <summary>Runs a query whose single "(?)" stands for a list: one placeholder per value.</summary>
        private List<T> SelectIn<T>(string query, IEnumerable<object> values) where T : new()
        {
            object[] parameters = values.ToArray();
            // Three values turn "(?)" into "(?,?,?)"; an empty list turns it into "()".
            string placeholders = "(" + string.Join(",", Enumerable.Repeat("?", parameters.Length)) + ")";
            return _database.SelectQuery<T>(query.Replace("(?)", placeholders), parameters);
        }

        public void Dispose()
        {
            _database.Close();
        }
    }
}
