/*
 * Storage contract for inserting batches of packets and BSSIDs, running typed parameterised
 * selects, and closing.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PacketEngine.Interfaces
{
    public interface IDatabase
    {
        int InsertPackets(IEnumerable<Packet> packets);
        int InsertBssids(IEnumerable<Bssid> bssids);

        /// <summary>
        /// T needs a parameterless constructor so each row can become a new instance.
        /// </summary>
        List<T> SelectQuery<T>(string query, object[] parameters) where T : new();

        void Close();
    }
}
