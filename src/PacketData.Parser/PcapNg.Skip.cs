using System;
using PacketData.Model;
using PacketData.Utility;

namespace PacketData.Parser
{
    public static partial class PcapNg
    {
        /// <summary>Skips what the enhanced packet block has left: padding, options and the trailing block length.</summary>
        public static Tuple<PacketDescriptor, IByteReader> parsePcapNgPacketFooter(PacketDescriptor pd, IByteReader source)
        {
            // Same rule as classic pcap: a zero or negative remainder reads nothing, and nothing
            // is rewound.
            int remaining = pd.PacketNavigation.TotalBlockLength - pd.PacketNavigation.ParserOffset;
            if (remaining > 0)
                source.ReadBytes(remaining, false);
            return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }

        /// <summary>Skips one block that is not an enhanced packet block (name resolution, statistics, …).</summary>
        internal static void SkipBlock(IByteReader source)
        {
            source.ReadBytes(4, true);
            // The length counts the 8 bytes just read, so a 32-byte block skips 24 more. A length
            // of 8 or less, or above int.MaxValue (negative after the cast), skips nothing more.
            int blockLength = (int)ByteConverters.bytesToUInt32(source.ReadBytes(4, true));
            if (blockLength > 8)
                source.ReadBytes(blockLength - 8, false);
        }
    }
}
