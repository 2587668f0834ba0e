/*
 * Checks the analyzer's channel reports end to end. The test composes the analyzer parts, seeds
 * two access points, listens for ChannelObservationReportsAvailableEvent, initializes the module
 * and then feeds in hand-built frames with known air times. Because each frame type has a fixed
 * air time, each expected percentage can be worked out by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models;
using Infrastructure.Services;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Analyzer.Models;
using RalnoVan.Analyzer.Services;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests
{
    public class AnalyzerTests
    {
        private const ulong ApA = 0x0050F2000001UL, ApB = 0x0050F2000002UL, Station = 0x001B77000002UL, Stranger = 0x004096000003UL;

        /// <summary>
        /// The SSID is "Net" followed by the channel, which is where the expected "Net6" name below
        /// comes from.
        /// </summary>
        private static WiFiAccessPoint AccessPoint(ulong bssid, byte channel) => new WiFiAccessPoint
        {
            ItsMacAddress = new MacAddress(bssid), ItsChannelList = new List<byte> { channel }, ItsSsidList = new List<string> { "Net" + channel },
            ItsClients = new List<WiFiClient>(), ItsDeviceName = string.Empty,
        };

        /// <summary>
        /// This static counter gives every frame built in this class a different byte count,
        /// starting at 100.
        /// </summary>
        private static int size;

        /// <summary>
        /// ItsFrameType is taken from bits 2–3 of the supertype's numeric value.
        /// </summary>
        private static IPacketDescriptor Frame(uint channel, IEEE80211FrameSupertypeEnumeration type, ulong bssid, ulong transmitter, ulong receiver, double airTimeMs, bool retry = false) =>
            new ManagedPacketDescriptor
            {
                ItsChannel = channel, SubframeType = type, ItsFrameType = ((uint)type & 0xF) >> 2, ItsAirTimeMs = airTimeMs, ItsRetryFlag = retry,
                ItsBssidMacAddress = new MacAddress(bssid), ItsTransmitterMacAddress = new MacAddress(transmitter), ItsReceiverMacAddress = new MacAddress(receiver),
                ItsByteCount = (uint)(100 + size++),
            };

        /// <summary>
        /// The sequence is lazy, so AddRange calls the factory once per element and each element is
        /// a new frame.
        /// </summary>
        private static IEnumerable<IPacketDescriptor> Repeat(int count, System.Func<IPacketDescriptor> frame) => Enumerable.Range(0, count).Select(_ => frame());

        [Fact]
        public void ChannelsGetAirtimeBreakdownsAndAccessPointReports()
        {
            // AnalyzerService2 is looked up by name from the AnalyzerStore assembly and added to
            // the composition.
            var composed = PacketModelTests.Compose(typeof(RalnoVan.Analyzer.AnalyzerModuleDefinition), typeof(AnalyzerService), typeof(AnalyzerStore),
                typeof(AnalyzerStore).Assembly.GetType("RalnoVan.Analyzer.Services.AnalyzerService2"));
            // The access points are seeded before the module initializes and before packets
            // arrive.
            composed.GetExportedValue<WiFiAccessPointContainer>().Initialize(new[] { AccessPoint(ApA, 6), AccessPoint(ApB, 11) });
            var reports = new List<ChannelObservationReport>();
            // Each raise replaces the captured list, so the assertions see the last report set.
            composed.GetExportedValue<AnalyzerService>().ChannelObservationReportsAvailableEvent += (s, e) => reports = e.ItsReports.ToList();
            composed.GetExportedValue<Microsoft.Practices.Prism.Modularity.IModule>().Initialize();

            var packets = new List<IPacketDescriptor>();
            // Channel 6 totals 44.5 ms: beacons 10×1.0 = 10, acks 5×0.5 = 2.5, QoS data 10×2.0 =
            // 20, retries 5×2.0 = 10, and the foreign BSSID 2×1.0 = 2.
            packets.AddRange(Repeat(10, () => Frame(6, IEEE80211FrameSupertypeEnumeration.Beacon, ApA, ApA, 0xFFFFFFFFFFFFUL, 1.0)));
            packets.AddRange(Repeat(5, () => Frame(6, IEEE80211FrameSupertypeEnumeration.Ack, ApA, ApA, Station, 0.5)));
            packets.AddRange(Repeat(10, () => Frame(6, IEEE80211FrameSupertypeEnumeration.QosData, ApA, Station, ApA, 2.0)));
            packets.AddRange(Repeat(5, () => Frame(6, IEEE80211FrameSupertypeEnumeration.QosData, ApA, ApA, Station, 2.0, retry: true)));
            packets.AddRange(Repeat(2, () => Frame(6, IEEE80211FrameSupertypeEnumeration.Data, Stranger, Stranger, Station, 1.0)));
            packets.AddRange(Repeat(3, () => Frame(11, IEEE80211FrameSupertypeEnumeration.Beacon, ApB, ApB, 0xFFFFFFFFFFFFUL, 1.0)));
            composed.GetExportedValue<IPacketCollectionContainer>().InitializeManaged(packets, new Dictionary<ulong, string>());

            Assert.Equal(new[] { 6, 11 }, reports.Select(r => r.ItsChannel).ToArray());
            AirTimeBreakdownData six = reports[0].ItsAirTimeBreakdownData;
            Assert.True(six.ItsPercentagesArePossibleFlag);
            // The shares show that retried frames count only as retransmits and foreign-BSSID
            // frames only as other networks, not as data. For example, data is 20/44.5 ≈ 44.94%.
            Assert.Equal(100.0 * 10 / 44.5, six.ItsManagementPercent, 6);
            Assert.Equal(100.0 * 2.5 / 44.5, six.ItsControlPercent, 6);
            Assert.Equal(100.0 * 20 / 44.5, six.ItsDataPercent, 6);
            Assert.Equal(100.0 * 10 / 44.5, six.ItsRestransmitsPercent, 6);
            Assert.Equal(100.0 * 2 / 44.5, six.ItsOtherNetworksPercent, 6);
            // The stranger BSSID is not among the seeded access points, and channel 6 has exactly
            // one access point report.
            AccessPointObservationReport apReport = Assert.Single(reports[0].ItsAccessPointObservationReports);
            Assert.Equal("Net6", apReport.ItsAccessPointName);
            Assert.Equal("00:50:F2:00:00:01", apReport.ItsReportName);
            Assert.Contains(apReport.ItsObservations, o => o.ItsIssues[0].ItsInfo.Contains("retransmitted") && o.ItsSolutions[0].ItsObservationType == ObservationType.Solution);

            AirTimeBreakdownData eleven = reports[1].ItsAirTimeBreakdownData;
            // Channel 11 carries only beacons, 3 ms in all. The report sets the
            // percentages-possible flag false yet still gives management as 100%.
            Assert.False(eleven.ItsPercentagesArePossibleFlag);
            Assert.Equal(100.0, eleven.ItsManagementPercent);
            Assert.Equal(ApB, reports[1].ItsAccessPointObservationReports.Single().ItsWiFiAccessPoint.ItsMacAddress.ItsUlongValue);
        }
    }
}
