/*
 * Contract for a holder of parsed packets: the full collection, a working collection and its view
 * at the current depth, lookups keyed by 64-bit values, a bad packet count and the selected
 * packet. Callers fill it through InitializeManaged or InitializeUnmanaged and can stop background
 * work with CancelPendingTask.
 */
using ParserLibInterface;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PacketModel.Interfaces
{
    public interface IPacketCollectionContainer
    {
        Dictionary<ulong, string> ItsBssidToSsidDictionary { get; }

        Dictionary<ulong, string> ItsMacToVendorDictionary { get; }

        List<ulong> ItsDeAuthSpooferList { get; }

        PacketCollection ItsWorkingPacketCollection { get; }

        PacketCollection ItsWorkingPacketCollectionAtCurrentDepth { get; }

        PacketCollection ItsFullPacketCollection { get; }

        uint ItsBadPacketCount { get; }

        IPacketDescriptor ItsSelectedPacket { get; set; }

        void ReplaceWorkingPacketCollectionAtCurrentDepth(IList<IPacketDescriptor> newPackets);

        /// <summary>
        /// Unlike the depth-level replacement above, this one returns a Task the caller can await.
        /// </summary>
        Task ReplaceWorkingPacketCollection(IList<IPacketDescriptor> newPackets);

        void InitializeManaged(IList<IPacketDescriptor> packetDescriptors, Dictionary<ulong, string> bssids);

        void InitializeUnmanaged();

        void CancelPendingTask();
    }
}
