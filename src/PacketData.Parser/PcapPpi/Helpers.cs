/*
 * Walks a PPI header field by field and copies the parsed Header into a PacketDescriptor.
 * collectField and seekToAlign share headerOffset, the position within the header, which only
 * moves forward. populatePacketDescriptor resets it for the next header.
 */
using System;
using PacketData.Model;
using PacketData.Utility;

namespace PacketData.Parser.PcapPpi
{
    public static partial class Helpers
    {
        /// <summary>How far into the PPI header the reader is (the base header is 8 bytes).</summary>
        [ThreadStatic]
        private static int headerOffset;

        public static PacketData.Model.Ppi.Field collectField(IByteReader source)
        {
            ushort fieldType = ByteConverters.bytesToUInt16(source.ReadBytes(2, false));
            ushort fieldLength = ByteConverters.bytesToUInt16(source.ReadBytes(2, false));
            byte[] data = source.ReadBytes(fieldLength, false);
            // Adds the field header and data.Length, the bytes actually read; an offset of zero
            // first counts as the base header length.
            headerOffset = Math.Max(headerOffset, Ppi.Constants.PPI_HDR_LEN) + Ppi.Constants.PPI_FIELD_HDR_LEN + data.Length;
            return new PacketData.Model.Ppi.Field(fieldType, fieldLength, data);
        }

        /// <summary>Moves the reader on to the given offset in the PPI header.</summary>
        public static void seekToAlign(ushort endAt, IByteReader source)
        {
            int position = Math.Max(headerOffset, Ppi.Constants.PPI_HDR_LEN);
            // When endAt is at or before the current position, nothing is skipped.
            if (endAt > position)
                source.ReadBytes(endAt - position, false);
            headerOffset = Math.Max(position, endAt);
        }

        public static PacketDescriptor populatePacketDescriptor(PacketData.Model.Ppi.Header header, PacketDescriptor pd)
        {
            headerOffset = 0;
            // FcsBad inverts fcsValid. The channel value is kept as the frequency and also
            // converted to a channel number, falling back to itself. MCS and spatial streams stay
            // zero.
            pd.PlcpInfo = new PlcpInfo(false, false, false, false, header.fcsPresent, header.dataRate, header.antSignal, header.antNoise,
                                       !header.fcsValid, false, header.shortGuard, header.channel40MHz, header.twoGhz, header.fiveGhz,
                                       header.cck, header.ofdm, 0, 0, header.greenfield, header.retransmit, header.channel,
                                       EightOhTwoElevenHelper.ChannelFromFrequency(header.channel, header.channel), header.channel40MHz ? 40 : 20,
                                       false, 0, 0, 0, 0);
            var navigation = pd.PacketNavigation;
            // 200 captured bytes with a 32-byte header leave 168, never below zero, and a
            // ParserOffset of 16 becomes 48.
            pd.PacketNavigation = new PacketNavigation(navigation.IncludedLength, navigation.TotalBlockLength, navigation.OriginalPacketLength,
                                                       Math.Max(0, navigation.CapturedPacketLength - header.length), navigation.ParserOffset + header.length,
                                                       navigation.PreviousPacketStates);
            return pd;
        }
    }
}
