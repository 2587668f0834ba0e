/*
 * Read-only queries over stored packets and BSSIDs, disposable so that implementations can release
 * their resources.
 */
using System;
using System.Collections.Generic;

namespace PacketEngine.Interfaces
{
    public interface IRetriever : IDisposable
    {
        List<ulong> GetKnownBssids();
        List<Bssid> GetBssidCollection();
        List<Packet> GetAllPackets();
        List<OutPacket> GetAllPacketsIndexed();
        /// <summary>
        /// The BSSID list defaults to null here and in the next method, so what null means is up to
        /// each implementation.
        /// </summary>
        List<Packet> GetTrafficToKnownBssids(List<ulong> bssids = null);
        List<Packet> GetTrafficFromKnownBssids(List<ulong> bssids = null);
        List<Packet> GetTrafficUnresolved(List<int> ids);
    }
}
