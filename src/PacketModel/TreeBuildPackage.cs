/*
 * Bundles packets, rate lookup and name lookup; as a struct, copies still share those referenced
 * objects.
 */
using System.Collections.Generic;
using ParserLibInterface;

namespace PacketModel
{
    public struct TreeBuildPackage
    {
        public Dictionary<ulong, double> ItsBssidToBasicDataRateDictionary;

        public PacketFriendlyNameLookup ItsFriendlyNameLookup;

        public IList<IPacketDescriptor> ItsPackets;
    }
}
