/*
 * Exposes a blocking collection of packet descriptors, a done flag, and a completion signal.
 */
using System.Collections.Concurrent;
using PacketData.Model;

internal interface IDescriptorQueue {
    BlockingCollection<PacketDescriptor> Descriptors {
        get;
    }
    bool IsDone {
        get;
    }
    void Complete();
}
