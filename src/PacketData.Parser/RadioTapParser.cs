/*
 * Strips a radiotap header off a captured packet and turns what it carries into PLCP information
 * on the packet's descriptor. parseRadioTapPacket reads the whole header into a buffer. Read walks
 * that buffer into a HeaderFields record that starts from RadioTapHeader.DefaultHeader. ToPlcpInfo
 * derives rate, channel, guard interval, bandwidth and stream figures from that record. Afterwards
 * the descriptor's navigation is moved past the header, and the same reader is handed back for the
 * next parser.
 */
using System;
using PacketData.Model;
using PacketData.Utility;

namespace PacketData.Parser
{
    /// <summary>
    /// Reads a radiotap header (always little endian): version, length, the chain of present
    /// words, then each field of the first word at its natural alignment.
    /// </summary>
    public static class RadioTapParser
    {
        /// <summary>
        /// Bits of the radiotap flags byte. Read stores that byte, and ToPlcpInfo tests these masks
        /// on it; the short-guard bit is only consulted when no HT field was read.
        /// </summary>
        private const byte FlagShortPreamble = 0x02, FlagFcsAtEnd = 0x10, FlagBadFcs = 0x40, FlagShortGi = 0x80;
        /// <summary>
        /// Channel-flag bits. ToPlcpInfo tests them on the channel field's flags or, when that
        /// field is absent, on the extended channel's flags.
        /// </summary>
        private const uint Channel2Ghz = 0x0080, Channel5Ghz = 0x0100, ChannelCck = 0x0020, ChannelOfdm = 0x0040;

        // (alignment, size) of the fields of the first present word, bits 0 to 21
        private static readonly int[,] Fields =
        {
            { 8, 8 }, { 1, 1 }, { 1, 1 }, { 2, 4 }, { 2, 2 }, { 1, 1 }, { 1, 1 }, { 2, 2 }, { 2, 2 }, { 2, 2 }, { 1, 1 },
            { 1, 1 }, { 1, 1 }, { 1, 1 }, { 2, 2 }, { 2, 2 }, { 1, 1 }, { 1, 1 }, { 4, 8 }, { 1, 3 }, { 4, 8 }, { 2, 12 }
        };

        // 802.11n data rates in units of 100 kb/s, one stream, 20 MHz, long guard interval, MCS 0-7
        private static readonly int[] HtRates = { 65, 130, 195, 260, 390, 520, 585, 650 };

        /// <summary>
        /// Returns the descriptor with PlcpInfo set, together with the source reader, which by then
        /// sits just past the header.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parseRadioTapPacket(IByteReader source, PacketDescriptor pd)
        {
            // The first four bytes hold version, pad and the 16-bit total header length. A short
            // read leaves length at 0, so Read sees no present word and every field keeps its
            // default.
            byte[] fixedPart = source.ReadBytes(4, false);
            int length = fixedPart.Length < 4 ? 0 : BitConverter.ToUInt16(fixedPart, 2);
            // At least four bytes, so the copy of fixedPart fits even when the stated length is
            // smaller. Bytes that the reads do not fill stay zero.
            byte[] header = new byte[Math.Max(length, 4)];
            Array.Copy(fixedPart, header, fixedPart.Length);
            if (length > 4)
            {
                // Reads the rest of the header as stated: length 26 reads 22 more bytes. If fewer
                // come back, the tail of header stays zero, while Read still bounds its reads by
                // length.
                byte[] rest = source.ReadBytes(length - 4, false);
                Array.Copy(rest, 0, header, 4, rest.Length);
            }

            var fields = Read(header, length);
            pd.PlcpInfo = ToPlcpInfo(fields);
            var navigation = pd.PacketNavigation;
            // Only the captured length and the parser offset change. The header length is taken
            // off the first, never going below zero, and added to the second, so the next parser
            // starts after the header.
            pd.PacketNavigation = new PacketNavigation(navigation.IncludedLength, navigation.TotalBlockLength, navigation.OriginalPacketLength,
                                                       Math.Max(0, navigation.CapturedPacketLength - length), navigation.ParserOffset + length,
                                                       navigation.PreviousPacketStates);
            return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }

        internal static RadioTapHeader.HeaderFields Read(byte[] header, int length)
        {
            // Every value starts from the default header, so a field that is absent or cut off
            // keeps its default.
            var d = RadioTapHeader.DefaultHeader;
            byte flags = d.radiotapFlags;
            uint rate = d.dataRateBps, channelFrequency = d.channelFrequency, channelFlags = d.channelFlags;
            uint xNumber = d.xChannelNumber, xFrequency = d.xChannelFrequency, xFlags = d.xChannelFlags, xPower = d.xChannelMaxPower;
            uint htKnown = d.htKnown, htFlags = d.htFlags, htMcs = d.htMcs, vhtKnown = d.vhtKnown, vhtFlags = d.vhtFlags, vhtMcsNss = d.vhtMcsNss, vhtBandwidth = d.vhtBandwidth;
            int rssi = d.rssi;
            // These record which fields were actually read; ToPlcpInfo picks its sources by them.
            bool channelPresent = false, xChannelPresent = false, htPresent = false, vhtPresent = false;

            // The first present word sits at bytes 4–7. A header shorter than 8 bytes counts as
            // having none.
            uint present = length >= 8 ? BitConverter.ToUInt32(header, 4) : 0;
            int offset = 8;
            // Skips extension present words: while bit 31 of the last word read is set and 4 more
            // bytes fit, the next word is read. For example, a first word with bit 31 set,
            // followed by one without, leaves offset at 12, where the fields start. Only the first
            // word's bits are decoded below.
            for (uint word = present; (word & 0x80000000U) != 0 && offset + 4 <= length; offset += 4)
                word = BitConverter.ToUInt32(header, offset);
            int fixedLength = offset;

            // Stops once no higher bit of the first word is set, and never goes past bit 21, the
            // last entry of Fields.
            for (int bit = 0; bit < Fields.GetLength(0) && (present >> bit) != 0; bit++)
            {
                if ((present & (1U << bit)) == 0)
                    continue;
                int align = Fields[bit, 0], size = Fields[bit, 1];
                // Rounds offset up to the field's alignment, counted from the start of the header:
                // offset 9 with alignment 2 becomes (9+1)/2*2 = 10.
                offset = (offset + align - 1) / align * align;
                // A field that runs past the declared length ends decoding; it and all later
                // fields keep their defaults.
                if (offset + size > length)
                    break;
                // Only some bits are stored. The rest still advance offset by their size, so later
                // fields are found at the right place.
                switch (bit)
                {
                    case 1: flags = header[offset]; break;
                    // The rate byte counts steps of 500 kb/s: 2 gives 1,000,000 b/s.
                    case 2: rate = header[offset] * 500000U; break;
                    case 3:
                        channelPresent = true;
                        channelFrequency = BitConverter.ToUInt16(header, offset);
                        channelFlags = BitConverter.ToUInt16(header, offset + 2);
                        break;
                    // Read as signed, so 0xC4 becomes -60.
                    case 5: rssi = (sbyte)header[offset]; break;
                    case 18:
                        xChannelPresent = true;
                        xFlags = BitConverter.ToUInt32(header, offset);
                        xFrequency = BitConverter.ToUInt16(header, offset + 4);
                        xNumber = header[offset + 6];
                        xPower = header[offset + 7];
                        break;
                    case 19:
                        htPresent = true;
                        htKnown = header[offset];
                        htFlags = header[offset + 1];
                        htMcs = header[offset + 2];
                        break;
                    case 21:
                        vhtPresent = true;
                        vhtKnown = BitConverter.ToUInt16(header, offset);
                        vhtFlags = header[offset + 2];
                        vhtBandwidth = header[offset + 3];
                        // Only the byte at offset 4 of the 12 is kept; the remaining bytes are
                        // passed over by the size step.
                        vhtMcsNss = header[offset + 4];
                        break;
                }
                offset += size;
            }

            return new RadioTapHeader.HeaderFields(8, fixedLength, length, flags, rate, rssi, channelPresent, channelFrequency, channelFlags,
                                                    xChannelPresent, xNumber, xFrequency, xFlags, xPower, htPresent, htKnown, htFlags, htMcs,
                                                    vhtPresent, vhtKnown, vhtFlags, vhtMcsNss, vhtBandwidth);
        }

        internal static PlcpInfo ToPlcpInfo(RadioTapHeader.HeaderFields h)
        {
            // The channel field wins when present. Otherwise the extended channel's values are
            // used, and those are still the defaults if that field was absent too.
            uint frequency = h.channelPresent ? h.channelFrequency : h.xChannelFrequency;
            uint channelFlags = h.channelPresent ? h.channelFlags : h.xChannelFlags;
            // HT bandwidth bits 0–1 equal to 1 mean 40 MHz; any other value is reported as 20 MHz.
            bool ht40 = h.htPresent && (h.htFlags & 0x03) == 1;
            // When HT is present, its own guard-interval bit decides and the radiotap flag is
            // ignored.
            bool shortGi = h.htPresent ? (h.htFlags & 0x04) != 0 : (h.radiotapFlags & FlagShortGi) != 0;
            // HT packs streams into the MCS index, eight per stream: MCS 15 gives 15/8+1 = 2
            // streams. VHT keeps streams in the low nibble and MCS in the high nibble of its first
            // mcs_nss byte.
            int streams = h.htPresent ? (int)(h.htMcs / 8) + 1 : h.vhtPresent ? (int)(h.vhtMcsNss & 0x0F) : 0;
            int mcs = h.htPresent ? (int)h.htMcs : h.vhtPresent ? (int)(h.vhtMcsNss >> 4) : 0;
            int rate = (int)h.dataRateBps;
            // A rate field wins. Only HT without one gets a computed rate; VHT without one stays
            // at 0.
            if (rate == 0 && h.htPresent)
            {
                // Scales the one-stream table rate by the stream count, by 135/65 for 40 MHz and
                // by 10/9 for short guard. MCS 8 at 20 MHz with long guard uses table entry 0 and
                // 2 streams: 65·100000·2 = 13,000,000 b/s.
                double bps = HtRates[h.htMcs % 8] * 100000.0 * streams * (ht40 ? 135.0 / 65.0 : 1.0) * (shortGi ? 10.0 / 9.0 : 1.0);
                rate = (int)bps;
            }
            // The channel number comes from the extended channel field whenever that field was
            // read, even if frequency came from the channel field; otherwise it is derived from
            // the frequency. Width is 40 only for HT40.
            return new PlcpInfo(false, false, false, false,
                                (h.radiotapFlags & FlagFcsAtEnd) != 0, rate, h.rssi, 0,
                                (h.radiotapFlags & FlagBadFcs) != 0, (h.radiotapFlags & FlagShortPreamble) != 0, shortGi, ht40,
                                (channelFlags & Channel2Ghz) != 0, (channelFlags & Channel5Ghz) != 0,
                                (channelFlags & ChannelCck) != 0, (channelFlags & ChannelOfdm) != 0,
                                mcs, streams, h.htPresent && (h.htFlags & 0x08) != 0, false,
                                (int)frequency, h.xChannelPresent ? (int)h.xChannelNumber : EightOhTwoElevenHelper.ChannelFromFrequency((int)frequency, 1),
                                ht40 ? 40 : 20, h.vhtPresent, 0, 0, 0, 0);
        }
    }
}
