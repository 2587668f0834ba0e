/*
 * Parses one synthetic capture through Wrapper and checks what the parse leaves in the static
 * Model. It also checks cancellation, the postprocessor's handling of a failing retriever, and the
 * SQLite store that PacketCollector fills and Retriever queries. Conversation builds the
 * eight-frame exchange that every test here parses. RecordingNotifier captures progress values and
 * can run a callback on each report, which is how the cancel test stops a parse from inside its
 * first report. Parsed results stay in Model's static lists, so the class sits in the xUnit
 * "Model" collection, which keeps it from running in parallel with other classes in that
 * collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PacketData.Postprocessor;
using ParserLibInterface;
using ParserLibWrapper;
using PacketEngine;
using PacketEngine.Interfaces;
using PacketEngine.Services;
using RalnoVan.Shared.CoreWiFi;
using Xunit;
using static RalnoVan.Tests.CaptureBuilder;

namespace RalnoVan.Tests
{
    /// <summary>
    /// Keeps every reported progress value, in order, under a lock on Values; ItsValue is the
    /// latest one, or 0 before any report.
    /// </summary>
    internal sealed class RecordingNotifier : IProgressNotifier
    {
        internal readonly List<float> Values = new List<float>();
        public string ItsName => "test";
        public int ItsPriority => 0;
        public bool ItsActiveFlag { get; set; }
        public float ItsValue => Values.LastOrDefault();
        internal System.Action OnReport;
        /// <summary>
        /// OnReport runs after the value is stored, on whatever thread reports, so a handler
        /// already sees the new value in Values.
        /// </summary>
        public void Report(float value) { lock (Values) Values.Add(value); OnReport?.Invoke(); }
    }

    [Collection("Model")]
    public class EngineTests
    {
        /// <summary>
        /// Frames in order: beacon, probe request, RTS, CTS, data to the AP, ACK, data from the AP,
        /// ACK to the AP, so zero-based index 4 is the data frame and 1-based database id 5. Each
        /// frame gets its FCS appended and a radiotap header with rate 108, 2437 MHz and -50 dBm;
        /// the tests expect that 108 to come back as a data rate of 54.0.
        /// </summary>
        internal static byte[][] Conversation() => new[]
        {
            Beacon("Office", 6), ProbeRequest(), Rts(), Cts(), DataToAp(), Ack(), DataFromAp(), Ack(Ap),
        }.Select(frame => RadioTap(WithFcs(frame), 108, 2437, -50)).ToArray();

        [Fact]
        public void WrapperResolvesEveryRoleAndTheAccessPoint()
        {
            var notifier = new RecordingNotifier();
            var wrapper = new Wrapper(Write(Pcap(127, Conversation())));
            Assert.Equal(8, wrapper.parseFile(notifier));
            Assert.Equal(Wrapper.PcapFileType, wrapper.getFileType());

            // Sorting by ItsPacketCount restores file order, so the indexes below follow
            // Conversation's frame order.
            List<IPacketDescriptor> packets = Model.PacketDescriptorList.OrderBy(p => p.ItsPacketCount).ToList();
            Assert.Equal(8, packets.Count);
            IPacketDescriptor dataToAp = packets[4];
            Assert.Equal(Ap, dataToAp.ItsBssidMacAddress.ItsUlongValue);
            Assert.Equal(Client, dataToAp.ItsClientMacAddress.ItsUlongValue);
            Assert.Equal(Client, dataToAp.ItsSourceMacAddress.ItsUlongValue);
            Assert.Equal(Broadcast, dataToAp.ItsDestinationMacAddress.ItsUlongValue);
            Assert.Equal(Client, dataToAp.ItsTransmitterMacAddress.ItsUlongValue);
            Assert.Equal(Ap, dataToAp.ItsReceiverMacAddress.ItsUlongValue);
            Assert.Equal("Office", dataToAp.ItsSsid);
            Assert.Equal(6u, dataToAp.ItsChannel);
            Assert.Equal(54.0, dataToAp.ItsDataRate);

            // An ACK carries only a receiver address, so its expected transmitter Ap and client
            // Client come from the data frame just before it. Likewise, the CTS at 3 and the final
            // ACK at 7 take their transmitters from the frames they answer.
            IPacketDescriptor ackToClient = packets[5];
            Assert.Equal(Ap, ackToClient.ItsTransmitterMacAddress.ItsUlongValue);
            Assert.Equal(Ap, ackToClient.ItsBssidMacAddress.ItsUlongValue);
            Assert.Equal(Client, ackToClient.ItsClientMacAddress.ItsUlongValue);
            Assert.Equal(Ap, packets[3].ItsTransmitterMacAddress.ItsUlongValue);
            Assert.Equal(Client, packets[7].ItsTransmitterMacAddress.ItsUlongValue);
            Assert.Equal(Ap, packets[0].ItsBssidMacAddress.ItsUlongValue);

            IWiFiAccessPoint accessPoint = Assert.Single(Model.WifiAccessPointList);
            Assert.Equal(Ap, accessPoint.ItsMacAddress.ItsUlongValue);
            Assert.Equal("Office", accessPoint.ItsSsidList.Single());
            Assert.Equal((uint)WifiSecurityModeEnum.Wpa2Psk, accessPoint.ItsSecurityModeInt);
            Assert.Equal("Office", Model.BssidToSsidDictionary[Ap]);
            // The last progress value must be exactly 1 once parsing ends.
            Assert.Equal(1f, notifier.Values.Last());
        }

        [Fact]
        public void CancelledParseLeavesTheListsEmpty()
        {
            var wrapper = new Wrapper(Write(Pcap(127, Conversation())));
            // wrapper.cancel runs inside the first progress report, so the parse is stopped after
            // it has begun; it must return 0 and leave nothing in Model.
            var notifier = new RecordingNotifier { OnReport = wrapper.cancel };
            Assert.Equal(0, wrapper.parseFile(notifier));
            Assert.Empty(Model.PacketDescriptorList);
            Assert.Empty(Model.WifiAccessPointList);
        }

        /// <summary>
        /// Every query throws IOException, so the postprocessor fails at its first data read.
        /// </summary>
        private sealed class FailingRetriever : IRetriever
        {
            public List<ulong> GetKnownBssids() => throw new IOException("the database is gone");
            public List<Bssid> GetBssidCollection() => throw new IOException("the database is gone");
            public List<Packet> GetAllPackets() => throw new IOException("the database is gone");
            public List<OutPacket> GetAllPacketsIndexed() => throw new IOException("the database is gone");
            public List<Packet> GetTrafficToKnownBssids(List<ulong> bssids = null) => throw new IOException("the database is gone");
            public List<Packet> GetTrafficFromKnownBssids(List<ulong> bssids = null) => throw new IOException("the database is gone");
            public List<Packet> GetTrafficUnresolved(List<int> ids) => throw new IOException("the database is gone");
            public void Dispose() { }
        }

        [Fact]
        public void AFailedRetrievalEndsTheProgressMonitors()
        {
            // This parse fills Model before the postprocessor runs; its own notifier is discarded.
            new Wrapper(Write(Pcap(127, Conversation()))).parseFile(new RecordingNotifier());
            // Starts active so the test can see the failure path turn it off.
            var notifier = new RecordingNotifier { ItsActiveFlag = true };
            var postprocessor = new Postprocessor(new FailingRetriever(), notifier);

            Assert.Throws<IOException>(() => postprocessor.BuildBssidCollectionAsync());
            Assert.Throws<IOException>(() => postprocessor.BuildPacketCollectionAsync());

            // The flag must be off after the throws, and the report count must not grow across a
            // later 300 ms window, so no progress loop is left running.
            Assert.False(notifier.ItsActiveFlag);
            Thread.Sleep(100);
            int reported = notifier.Values.Count;
            Thread.Sleep(300);
            Assert.Equal(reported, notifier.Values.Count);
        }

        [Fact]
        public void RetrieverQueriesTheStoredPackets()
        {
            string database = Path.GetTempFileName();
            // CollectFromFileAsync writes the eight parsed frames into the SQLite file at
            // database, with ids numbered from 1 in file order.
            new PacketCollector(null).CollectFromFileAsync(Write(Pcap(127, Conversation())), database).Wait();
            using (var retriever = new Retriever(new SQLiteDatabase(database)))
            {
                Assert.Equal(new List<ulong> { Ap }, retriever.GetKnownBssids());
                Assert.Equal(8, retriever.GetAllPackets().Count);
                // In Conversation's order, ids 3, 5 and 8 are the RTS, the data to the AP and the
                // last ACK; 1 and 7 are the beacon and the data from the AP.
                Assert.Equal(new[] { 3, 5, 8 }, retriever.GetTrafficToKnownBssids().Select(p => p.ItsId).ToArray());
                Assert.Equal(new[] { 1, 7 }, retriever.GetTrafficFromKnownBssids().Select(p => p.ItsId).ToArray());
                // Given the ids already placed, the unresolved query returns the rest: the probe
                // request, the CTS and the first ACK.
                Assert.Equal(new[] { 2, 4, 6 }, retriever.GetTrafficUnresolved(new List<int> { 1, 3, 5, 7, 8 }).Select(p => p.ItsId).ToArray());
                List<OutPacket> indexed = retriever.GetAllPacketsIndexed();
                // Indexed entries use zero-based list positions, and every frame shares one
                // channel, so entry 5's neighbours are 4 and 6; -1 marks no earlier or later frame
                // on that channel.
                Assert.Equal(-1, indexed[0].ItsPrevOnChannelIndex);
                Assert.Equal(4, indexed[5].ItsPrevOnChannelIndex);
                Assert.Equal(6, indexed[5].ItsNextOnChannelIndex);
                Assert.Equal(-1, indexed[7].ItsNextOnChannelIndex);
            }
        }
    }
}
