/*
 * Runs capture files built in memory by CaptureBuilder through the packet Dispatcher and checks
 * the decoded packets and the BSSID table. Every test goes through Parse, which writes the bytes
 * to a file, wraps the file in a cached reader and collects results into a BlockingCollection and
 * a concurrent dictionary. The tests cover pcap with a radiotap header, pcapng with a PPI header
 * and extra blocks, raw 802.11 frames, FCS checking, a file of unknown format, and cancellation
 * before the first packet.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Parser;
using PacketData.Utility;
using Xunit;
using static RalnoVan.Tests.CaptureBuilder;

namespace RalnoVan.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Returns the packets in the order the dispatcher added them and fills bssids as a second
        /// output. When no token source is given, a new one that is never cancelled is used.
        /// </summary>
        internal static PacketDescriptor[] Parse(byte[] file, out ConcurrentDictionary<ulong, BssidDescriptor> bssids, CancellationTokenSource cancel = null)
        {
            var packets = new BlockingCollection<PacketDescriptor>();
            bssids = new ConcurrentDictionary<ulong, BssidDescriptor>();
            IByteReader reader = new CaptureFileReader(new CachedFileStream(Write(file)));
            try
            {
                // The results are read only after parse returns.
                new Dispatcher().parse(reader, packets, bssids, cancel ?? new CancellationTokenSource());
            }
            finally
            {
                // The reader is closed in finally so the file is released even when parse throws,
                // as it does for an unsupported format.
                reader.Close();
            }
            // parse must mark the collection complete whatever the outcome, including after
            // cancellation; otherwise a consumer enumerating it with blocking would wait forever.
            Assert.True(packets.IsAddingCompleted);
            return packets.ToArray();
        }

        [Fact]
        public void PcapWithRadiotapGivesPacketsAndTheBssidTable()
        {
            var packets = Parse(Pcap(127, new[]
            {
                RadioTap(WithFcs(Beacon("Office", 6)), 2, 2437, -40),
                RadioTap(WithFcs(DataToAp()), 108, 2437, -61),
            }), out var bssids);

            Assert.Equal(2, packets.Length);
            var beacon = packets[0];
            Assert.Equal(FrameSuperType.Management_Beacon, beacon.FrameSuperType);
            Assert.Equal(Ap, beacon.MacAddresses.Address2);
            Assert.Equal(6, beacon.PlcpInfo.ChannelNumber);
            Assert.True(beacon.IsValid);
            Assert.Equal(1700000000001000UL, beacon.TimestampInUs);
            var data = packets[1];
            Assert.Equal(FrameType.Data, data.FrameType);
            Assert.True(data.FrameControlFlags.ToDs);
            Assert.Equal(new MacAddresses(Ap, Client, Broadcast, 0), data.MacAddresses);
            // The rate argument 108 is reported as 54000000 bps, so each unit of that argument is
            // 500 kbps.
            Assert.Equal(54000000, data.DataRateBps);
            Assert.Equal(-61, data.PlcpInfo.Rssi);
            Assert.True(data.PlcpInfo.FcsPresent);
            Assert.True(data.IsValid);
            Assert.NotEqual(0u, data.FCS);
            Assert.Equal(PhyType.G, data.PhyType);
            Assert.True(data.AirTimeUs > 0);

            var bssid = Assert.Single(bssids.Values);
            Assert.Equal(Ap, bssid.Bssid);
            Assert.Equal("Office", bssid.Essid);
            Assert.True(bssid.Wpa2 && bssid.Wps && bssid.Wep);
            Assert.Equal(6, bssid.ParsedInfo.PrimaryChannel);
            Assert.Equal(40, bssid.ParsedInfo.ChannelWidth);
            Assert.Equal(16, bssid.ParsedInfo.SupportedRatesKhz.Length);
            // The dictionary key combines channel and BSSID: the channel sits above the 48-bit
            // MAC, so channel 6 with this AP gives (6 << 48) + Ap.
            Assert.Equal((6UL << 48) + Ap, bssids.Keys.Single());
        }

        [Fact]
        public void PcapNgWithPpiSkipsOtherBlocks()
        {
            // blockAck is kept in a variable because its last four bytes are compared with the
            // decoded FCS below.
            byte[] blockAck = WithFcs(Header(0x94, 0x00, 0, Client, Ap).Concat(new byte[] { 0x05, 0x00, 0x10, 0x00, 0xFF, 0, 0, 0, 0, 0, 0, 0 }).ToArray());
            // The pcapng file also carries a name resolution block; the count of three packets
            // shows that it yields no packet.
            var packets = Parse(PcapNg(192, new[]
            {
                Ppi(WithFcs(DataFromAp()), 108, 5180, -60, -95),
                Ppi(WithFcs(Ack()), 12, 5180, -70, -95),
                Ppi(blockAck, 12, 5180, -70, -95),
            }, withNameResolutionBlock: true), out _);

            Assert.Equal(3, packets.Length);
            Assert.Equal(new MacAddresses(Client, Ap, Ap, 0), packets[0].MacAddresses);
            // Frequency 5180 MHz maps to channel 36 and PHY type A, where 2437 MHz gave channel 6
            // and type G in the radiotap test.
            Assert.Equal(36, packets[0].PlcpInfo.ChannelNumber);
            Assert.Equal(-60, packets[0].PlcpInfo.Rssi);
            Assert.Equal(54000000, packets[0].DataRateBps);
            Assert.Equal(PhyType.A, packets[0].PhyType);
            Assert.True(packets[0].IsValid);
            Assert.Equal(FrameSuperType.Control_Ack, packets[1].FrameSuperType);
            Assert.Equal(Client, packets[1].MacAddresses.Address1);
            Assert.True(packets[1].IsValid);
            Assert.Equal(FrameSuperType.Control_BlockAck, packets[2].FrameSuperType);
            Assert.True(packets[2].IsValid);
            // The FCS is the frame's last four bytes read with ByteConverters.bytesToUInt32.
            Assert.Equal(ByteConverters.bytesToUInt32(blockAck.Skip(blockAck.Length - 4).ToArray()), packets[2].FCS);
        }

        [Fact]
        public void PcapWithRaw80211ReadsFramesWithoutARadioHeader()
        {
            // Without a radio header there is no FCS and no signal data, but the frame kinds and
            // addresses still come from the 802.11 header.
            var packets = Parse(Pcap(105, new[] { Rts(), Cts(), DataToAp() }), out _);
            Assert.Equal(new[] { FrameSuperType.Control_Rts, FrameSuperType.Control_Cts, FrameSuperType.Data },
                         packets.Select(p => p.FrameSuperType).ToArray());
            Assert.Equal(new MacAddresses(Ap, Client, 0, 0), packets[0].MacAddresses);
            Assert.Equal(300, packets[0].Duration);
            Assert.Equal(Client, packets[2].MacAddresses.Address2);
            Assert.False(packets[2].PlcpInfo.FcsPresent);
        }

        [Fact]
        public void ABadFcsMarksThePacketInvalid()
        {
            byte[] corrupted = WithFcs(DataToAp());
            // Flipping one byte after the FCS was computed makes the stored FCS wrong for the
            // body. The second packet keeps a correct body but passes badFcs: true to RadioTap,
            // and both packets must come out invalid.
            corrupted[10] ^= 0xFF;
            var packets = Parse(Pcap(127, new[]
            {
                RadioTap(corrupted, 108, 2437, -61),
                RadioTap(WithFcs(DataToAp()), 108, 2437, -61, badFcs: true),
            }), out _);
            Assert.All(packets, p => Assert.False(p.IsValid));
        }

        [Fact]
        public void AFileOfNeitherFormatIsRefused()
        {
            // Text that is neither pcap nor pcapng raises UnsupportedFileTypeException, and the
            // finally block in Parse still closes the reader.
            Assert.Throws<UnsupportedFileTypeException>(() => Parse(System.Text.Encoding.ASCII.GetBytes("not a capture file at all"), out _));
        }

        [Fact]
        public void CancellationStopsTheLoop()
        {
            var cancel = new CancellationTokenSource();
            // The token is cancelled before parsing starts, so no packet is read, yet Parse still
            // finds the collection marked complete.
            cancel.Cancel();
            Assert.Empty(Parse(Pcap(105, new[] { Rts(), Cts() }), out _, cancel));
        }
    }
}
