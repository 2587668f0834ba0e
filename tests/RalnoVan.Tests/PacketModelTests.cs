/*
 * Tests the packet model parts composed through MEF: opening captures, a refused file, a second
 * open during a parse, half-second traffic buckets, alias storage and replacing the working
 * collection. Compose builds one CompositionContainer from a fixed type catalog plus any extra
 * types, so each test gets its own instance of every part; FilterTests reuses the same catalog.
 * The parsing tests drive PacketParser.OpenFileAsync and read the results from the collection and
 * access point containers it fills. The other tests feed hand-made descriptors straight into the
 * containers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Enums;
using Infrastructure.Models;
using Infrastructure.ViewModels;
using PacketModel;
using PacketModel.Interfaces;
using PacketModel.Services;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Services;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using Xunit;
using static RalnoVan.Tests.CaptureBuilder;

namespace RalnoVan.Tests
{
    [Collection("Model")]
    public class PacketModelTests
    {
        /// <summary>
        /// Parts resolve their imports from this catalog only, so any type that one of them imports
        /// must be listed here or passed in more.
        /// </summary>
        internal static CompositionContainer Compose(params Type[] more) =>
            new CompositionContainer(new TypeCatalog(new[]
            {
                typeof(PacketParser), typeof(PacketCollectionContainer), typeof(WiFiAccessPointContainer), typeof(NodeTree),
                typeof(PacketFriendlyNameLookup), typeof(VendorGenerator), typeof(EventAggregator), typeof(LoadingProgressNotifier),
                typeof(ProcessingProgressNotifier), typeof(CapturingProgressNotifier), typeof(ProgressNotificationViewModel),
                typeof(AppSettingsAccessor), typeof(ApAliasService), typeof(PacketBucketsGenerator),
            }.Concat(more)));

        [Fact]
        public void OpeningAFileFillsThePacketAndAccessPointContainers()
        {
            var container = Compose();
            var ready = new List<string>();
            // Collects each path announced by PacketsReadyEvent; a successful open must announce
            // its file exactly once.
            container.GetExportedValue<IEventAggregator>().GetEvent<PacketsReadyEvent>().Subscribe(ready.Add);
            string file = Write(Pcap(127, EngineTests.Conversation()));
            container.GetExportedValue<PacketParser>().OpenFileAsync(file).Wait();

            var packets = container.GetExportedValue<IPacketCollectionContainer>();
            // The full and working collections both hold the eight packets, none counted bad, and
            // the only channel seen is 6.
            Assert.Equal(8, packets.ItsFullPacketCollection.Count());
            Assert.Equal(8, packets.ItsWorkingPacketCollection.ItsPackets.Count);
            Assert.Equal("Office", packets.ItsBssidToSsidDictionary[Ap]);
            Assert.Equal("Microsoft Corp.", packets.ItsMacToVendorDictionary[Ap]);
            Assert.Equal("Intel Corporate", packets.ItsFullPacketCollection.First(p => p.ItsBssidMacAddress.ItsUlongValue == Ap && p.ItsClientMacAddress.ItsUlongValue == Client).ItsClientVendor);
            Assert.Equal(0u, packets.ItsBadPacketCount);
            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>();
            Assert.Equal(Ap, accessPoints.ItsWiFiAccessPoints.Single().ItsMacAddress.ItsUlongValue);
            Assert.Equal(new[] { 6 }, accessPoints.ItsUniqueChannelList);
            Assert.Equal(new[] { file }, ready);
        }

        [Fact]
        public void ARefusedFileEndsTheParseAndTellsWhyKeepingTheLastCapture()
        {
            var container = Compose();
            var told = new List<string>();
            container.GetExportedValue<IEventAggregator>().GetEvent<UserMessageEvent>().Subscribe(told.Add);
            var parser = container.GetExportedValue<PacketParser>();
            parser.OpenFileAsync(Write(Pcap(127, EngineTests.Conversation()))).Wait();
            // A text file given a capture extension, so only its content can cause the refusal.
            string text = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pcap");
            File.WriteAllText(text, "not a capture, only some text\n");

            parser.OpenFileAsync(text).Wait();

            // After the refusal, the parse flag and the loading notifier are off, one message
            // names the file, and the eight packets of the earlier capture are still the working
            // set.
            Assert.False(parser.ItsParsingFlag);
            Assert.False(container.GetExportedValue<LoadingProgressNotifier>().ItsActiveFlag);
            Assert.Contains(text, Assert.Single(told));
            Assert.Equal(8, container.GetExportedValue<IPacketCollectionContainer>().ItsWorkingPacketCollection.ItsPackets.Count);
        }

        [Fact]
        public void AFileOpenedWhileAnotherParsesKeepsItsParsingState()
        {
            var container = Compose();
            var parser = container.GetExportedValue<PacketParser>();
            var loading = container.GetExportedValue<LoadingProgressNotifier>();
            var underWay = new ManualResetEventSlim();
            // Sets underWay once loading reports a value strictly between 0 and 1, proving the
            // first parse has begun and not finished.
            loading.PropertyChanged += (sender, args) => { if (loading.ItsValue > 0f && loading.ItsValue < 1f) underWay.Set(); };
            // 2000 copies of the eight-frame conversation give 16000 frames, enough for the second
            // open to arrive mid-parse.
            string file = Write(Pcap(127, Enumerable.Repeat(EngineTests.Conversation(), 2000).SelectMany(frames => frames)));

            Task first = parser.OpenFileAsync(file);
            Assert.True(underWay.Wait(20000));
            // The second open starts while the first parse is still loading.
            Task second = parser.OpenFileAsync(file);
            ((IAsyncResult)first).AsyncWaitHandle.WaitOne();

            // When the first task has ended, the flag must still be set for the second parse; it
            // clears only when the second ends, and the collection holds 16000 packets, not twice
            // that.
            Assert.True(parser.ItsParsingFlag);
            second.Wait();
            Assert.False(parser.ItsParsingFlag);
            Assert.Equal(16000, container.GetExportedValue<IPacketCollectionContainer>().ItsFullPacketCollection.ItsPackets.Count);
        }

        /// <summary>
        /// Only the timestamp, byte count and air time are set, with seconds counted from the same
        /// base date for every packet.
        /// </summary>
        private static IPacketDescriptor Packet(double seconds, uint bytes, double airTimeMs) => new ManagedPacketDescriptor
        {
            ItsTimeStamp = new DateTime(2026, 1, 1).AddSeconds(seconds),
            ItsByteCount = bytes,
            ItsAirTimeMs = airTimeMs,
        };

        [Fact]
        public void BucketsCountHalfSecondsAndFollowTheSelectedRange()
        {
            var container = Compose();
            var packets = container.GetExportedValue<IPacketCollectionContainer>();
            var buckets = container.GetExportedValue<PacketBucketsGenerator>();
            int raised = 0;
            buckets.PacketBucketsAvailableEvent += (s, e) => raised++;
            packets.InitializeManaged(new List<IPacketDescriptor> { Packet(0.1, 100, 1), Packet(0.2, 300, 4), Packet(1.2, 50, 0.5) }, new Dictionary<ulong, string>());

            // Buckets are half a second wide from the first packet at 0.1 s: 0.1 and 0.2 fall in
            // the first with 400 bytes, nothing falls in the second, and 1.2 lands in the third
            // with 50.
            Assert.Equal(new uint[] { 2, 0, 1 }, buckets.ItsAllBuckets.Select(b => b.ItsPackets).ToArray());
            Assert.Equal(new uint[] { 400, 0, 50 }, buckets.ItsAllBuckets.Select(b => b.ItsBytes).ToArray());
            // Per-second maxima double a half-second bucket, so 400 bytes give 800. The empty
            // bucket gives the packet-rate minimum of 0. Utilization peaks at 5 ms of air time in
            // 500 ms, which is 1 percent.
            Assert.Equal(800.0, buckets.ItsPacketBucketsMaxDict[TreepieTypeEnum.BytesPerSecond]);
            Assert.Equal(0.0, buckets.ItsPacketBucketsMinDict[TreepieTypeEnum.PacketsPerSecond]);
            Assert.Equal(1.0, buckets.ItsPacketBucketsMaxDict[TreepieTypeEnum.PercentUtilization], 6);
            // Loading the packets must raise the buckets event at least once.
            Assert.True(raised > 0);

            // The range counts seconds from the first packet: 1.0 to 1.1 covers 1.1 to 1.2 s after
            // the base date, so only the third bucket keeps its packet, and the end time is 1.2 s.
            buckets.ItsSelectedRange = new PacketModel.Range(1.0, 1.1);
            Assert.Equal(new uint[] { 0, 0, 1 }, buckets.ItsFilteredBuckets.Select(b => b.ItsPackets).ToArray());
            Assert.Equal(TimeSpan.FromSeconds(0.1), buckets.ItsSelectedDateRange.ItsDuration);
            Assert.Equal(new DateTime(2026, 1, 1).AddSeconds(1.2), buckets.ItsSelectedDateRange.ItsEndTime);
        }

        [Fact]
        public void AliasesRoundTripThroughTheAliasFile()
        {
            // A fresh temporary folder holds the user and common alias files, so nothing from
            // other runs is read.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var events = new EventAggregator();
            var announced = new List<Dictionary<ulong, string>>();
            events.GetEvent<ApAliasesChangedEvent>().Subscribe(announced.Add);
            var service = new ApAliasService(new WiFiAccessPointContainer(), events, Path.Combine(folder, "user", "ApAlias"), Path.Combine(folder, "common", "ApAlias"));
            service.SetAlias(Ap, "Lobby");
            // SetAlias publishes the whole alias map, with Ap mapped to its new name.
            Assert.Equal("Lobby", announced.Last()[Ap]);

            // A second service on the same paths reads the alias back, so SetAlias stores it on
            // disk.
            var reloaded = new ApAliasService(new WiFiAccessPointContainer(), events, Path.Combine(folder, "user", "ApAlias"), Path.Combine(folder, "common", "ApAlias"));
            Assert.Equal("Lobby", reloaded.GetAlias(Ap));
            // An empty alias removes the entry; a third service, built without a container or
            // events, then finds none.
            reloaded.SetAlias(Ap, "");
            Assert.Null(new ApAliasService(null, null, Path.Combine(folder, "user", "ApAlias"), Path.Combine(folder, "common", "ApAlias")).GetAlias(Ap));
        }

        [Fact]
        public void ReplacingTheWorkingCollectionRaisesTheUpdate()
        {
            var packets = Compose().GetExportedValue<IPacketCollectionContainer>();
            int updates = 0;
            packets.ItsWorkingPacketCollection.CollectionUpdatedEvent += (s, e) => updates++;
            var subset = new List<IPacketDescriptor> { Packet(5, 10, 0) };
            // Replacing raises CollectionUpdatedEvent once, keeps the given list instance rather
            // than a copy, and takes the start time from its only packet at 5 s.
            packets.ReplaceWorkingPacketCollection(subset);
            Assert.Equal(1, updates);
            Assert.Same(subset, packets.ItsWorkingPacketCollection.ItsPackets);
            Assert.Equal(new DateTime(2026, 1, 1).AddSeconds(5), packets.ItsWorkingPacketCollection.ItsStartTime);
        }
    }
}
