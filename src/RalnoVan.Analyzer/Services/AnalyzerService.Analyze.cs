using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Infrastructure.Services;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Analyzer.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Services
{
    /// <summary>What one access point sent on its channel, for the observations.</summary>
    public class AccessPointStatistics
    {
        public int ItsSent { get; set; }
        public int ItsRetries { get; set; }
        public double ItsAirTimeMs { get; set; }
        public double ItsManagementAirTimeMs { get; set; }
        public bool ItsFiveGhzFlag { get; set; }
    }

    /// <summary>The latest analysis, shared by the analyzer services and the views.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AnalyzerStore
    {
        public IList<ChannelObservationReport> ItsReports { get; set; } = new List<ChannelObservationReport>();
        /// <summary>Keyed by channel and BSSID: an access point on several channels has numbers for each.</summary>
        public Dictionary<(int Channel, ulong Bssid), AccessPointStatistics> ItsAccessPointStatistics { get; set; } = new Dictionary<(int Channel, ulong Bssid), AccessPointStatistics>();
    }

    static partial class AnalyzerTables
    {
        static AnalyzerTables()
        {
            _scale = new List<int> { 10, 25 };
            _skews = new List<float> { 1.0f, 0.8f };
        }

        internal static int MinInSample => _minInSample;

        /// <summary>Retry rate (percent) above which retransmissions are an issue; 5 GHz is held to a stricter mark.</summary>
        internal static double RetryThreshold(bool fiveGhz) => _scale[0] * _skews[fiveGhz ? 1 : 0];

        /// <summary>Share of an access point's airtime (percent) spent on management frames above which it is an issue.</summary>
        internal static double ManagementThreshold(bool fiveGhz) => _scale[1] * _skews[fiveGhz ? 1 : 0];
    }

    internal partial class AirTimeTracker
    {
        private readonly HashSet<ulong> networkBssids;
        private int packetCount;

        /// <summary>Tracks one channel's airtime; frames of BSSIDs outside the given set count as other networks.</summary>
        internal AirTimeTracker(IEnumerable<ulong> networkBssids)
        {
            this.networkBssids = new HashSet<ulong>(networkBssids);
            sentCounts = new Dictionary<ulong, Dictionary<ulong, int>>();
            retryCounts = new Dictionary<ulong, Dictionary<ulong, int>>();
            lastPackets = new Dictionary<ulong, IPacketDescriptor>();
            FrameCounts = sentCounts;
        }

        /// <summary>
        /// A frame is a retransmit when its retry bit is set, or when its transmitter sends the receiver the same
        /// frame (same subtype, length and duration) again right after the last one.
        /// </summary>
        internal void Add(IPacketDescriptor packet)
        {
            packetCount++;
            ulong transmitter = packet.ItsTransmitterMacAddress?.ItsUlongValue ?? 0UL;
            ulong receiver = packet.ItsReceiverMacAddress?.ItsUlongValue ?? 0UL;
            bool repeated = lastPackets.TryGetValue(transmitter, out IPacketDescriptor last) && last.ItsFrameType == 2 && packet.ItsFrameType == 2
                            && last.ItsReceiverMacAddress?.ItsUlongValue == receiver && last.ItsFrameSupertype == packet.ItsFrameSupertype
                            && last.ItsByteCount == packet.ItsByteCount && last.ItsDuration == packet.ItsDuration;
            Count(sentCounts, transmitter, receiver);
            lastPackets[transmitter] = packet;
            double airTime = packet.ItsAirTimeMs;
            ulong bssid = packet.ItsBssidMacAddress?.ItsUlongValue ?? 0UL;
            if (packet.ItsRetryFlag || repeated)
            {
                Count(retryCounts, transmitter, receiver);
                retransmitsTime += airTime;
            }
            else if (!networkBssids.Contains(bssid))
                otherNetworksTime += airTime;
            else if (packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Management)
                managementTime += airTime;
            else if (packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Control)
                controlTime += airTime;
            else
                dataTime += airTime;
        }

        private static void Count(Dictionary<ulong, Dictionary<ulong, int>> counts, ulong transmitter, ulong receiver)
        {
            if (!counts.TryGetValue(transmitter, out var byReceiver))
                counts[transmitter] = byReceiver = new Dictionary<ulong, int>();
            byReceiver.TryGetValue(receiver, out int count);
            byReceiver[receiver] = count + 1;
        }

        internal int Retries(ulong transmitter) => retryCounts.TryGetValue(transmitter, out var r) ? r.Values.Sum() : 0;

        internal int Sent(ulong transmitter) => sentCounts.TryGetValue(transmitter, out var s) ? s.Values.Sum() : 0;

        internal AirTimeBreakdownData ItsBreakdownData =>
            breakdownData = new AirTimeBreakdownData(controlTime, dataTime, managementTime, otherNetworksTime, retransmitsTime,
                                                     packetCount >= AnalyzerTables.MinInSample);
    }

    public partial class AnalyzerService
    {
        [ImportingConstructor]
        public AnalyzerService(IEventAggregator eventAggregator, IPacketCollectionContainer packetCollectionContainer,
                               WiFiAccessPointContainer accessPointContainer, AnalyzerStore store)
        {
            this.eventAggregator = eventAggregator;
            this.packetCollectionContainer = packetCollectionContainer;
            this.accessPointContainer = accessPointContainer;
            this.store = store;
            packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent += OnPacketsUpdated;
        }

        private void OnPacketsUpdated(object sender, EventArgs e) => Analyze();

        /// <summary>Per channel: the airtime breakdown and one report per access point on it.</summary>
        public IList<ChannelObservationReport> Analyze()
        {
            accessPoints = accessPointContainer.ItsWiFiAccessPoints.GroupBy(ap => ap.ItsMacAddress.ItsUlongValue).ToDictionary(g => g.Key, g => g.First());
            clientsByBssid = accessPoints.ToDictionary(ap => ap.Key, ap => ap.Value.ItsClients ?? new List<WiFiClient>());
            packetsByChannel = packetCollectionContainer.ItsWorkingPacketCollection.ItsPackets
                .GroupBy(p => (int)p.ItsChannel).ToDictionary(g => g.Key, g => (IList<IPacketDescriptor>)g.ToList());
            var reports = new List<ChannelObservationReport>();
            var statistics = new Dictionary<(int Channel, ulong Bssid), AccessPointStatistics>();
            foreach (var channel in packetsByChannel.OrderBy(c => c.Key))
            {
                var onChannel = accessPoints.Values.Where(ap => ap.ItsChannelList != null && ap.ItsChannelList.Contains((byte)channel.Key)).ToList();
                var tracker = new AirTimeTracker(onChannel.Select(ap => ap.ItsMacAddress.ItsUlongValue));
                foreach (IPacketDescriptor packet in channel.Value)
                    tracker.Add(packet);
                var report = new ChannelObservationReport(channel.Key) { ItsAirTimeBreakdownData = tracker.ItsBreakdownData };
                var byTransmitter = channel.Value.ToLookup(p => p.ItsTransmitterMacAddress?.ItsUlongValue ?? 0UL);
                foreach (WiFiAccessPoint accessPoint in onChannel)
                {
                    ulong bssid = accessPoint.ItsMacAddress.ItsUlongValue;
                    var sent = byTransmitter[bssid];
                    statistics[(channel.Key, bssid)] = new AccessPointStatistics
                    {
                        ItsSent = tracker.Sent(bssid),
                        ItsRetries = tracker.Retries(bssid),
                        ItsAirTimeMs = sent.Sum(p => p.ItsAirTimeMs),
                        ItsManagementAirTimeMs = sent.Where(p => p.ItsFrameType == 0).Sum(p => p.ItsAirTimeMs),
                        ItsFiveGhzFlag = channel.Key > 14,
                    };
                    report.ItsAccessPointObservationReports.Add(new AccessPointObservationReport(eventAggregator, accessPoint));
                }
                reports.Add(report);
            }
            store.ItsAccessPointStatistics = statistics;
            store.ItsReports = reports;
            ChannelObservationReportsAvailableEvent?.Invoke(this, new ObservationReportEventArgs(reports));
            return reports;
        }

        public void Dispose()
        {
            packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent -= OnPacketsUpdated;
        }
    }

    partial class AnalyzerService2
    {
        /// <summary>Adds the observations (issues and what to do about them) to each access point's report.</summary>
        [ImportingConstructor]
        public AnalyzerService2(AnalyzerStore store, AnalyzerService analyzerService, [Import(AllowDefault = true)] ILeanalyticsLogger logger)
        {
            _store = store;
            _logger = logger;
            analyzerService.ChannelObservationReportsAvailableEvent += (sender, args) => Observe(args.ItsReports);
        }

        internal void Observe(IEnumerable<ChannelObservationReport> reports)
        {
            foreach (ChannelObservationReport channel in reports)
            foreach (AccessPointObservationReport report in channel.ItsAccessPointObservationReports)
            {
                if (!_store.ItsAccessPointStatistics.TryGetValue((channel.ItsChannel, report.ItsWiFiAccessPoint.ItsMacAddress.ItsUlongValue), out AccessPointStatistics stats) || stats.ItsSent == 0)
                    continue;
                double retryRate = 100.0 * stats.ItsRetries / stats.ItsSent;
                if (retryRate > AnalyzerTables.RetryThreshold(stats.ItsFiveGhzFlag))
                    report.ItsObservations.Add(Issue($"{retryRate:0}% of its frames are retransmitted",
                                                     "Look for interference on the channel or clients with a weak signal"));
                double managementShare = stats.ItsAirTimeMs > 0 ? 100.0 * stats.ItsManagementAirTimeMs / stats.ItsAirTimeMs : 0.0;
                if (managementShare > AnalyzerTables.ManagementThreshold(stats.ItsFiveGhzFlag))
                    report.ItsObservations.Add(Issue($"{managementShare:0}% of its airtime is management frames",
                                                     "Raise the lowest basic data rate or lengthen the beacon interval"));
            }
            _logger?.Log("Analyzer Reports");
        }

        private static Observation Issue(string info, string action)
        {
            var issue = new ObservationReport { ItsInfo = info };
            return new Observation
            {
                ItsIssues = new List<ObservationReport> { issue },
                ItsSolutions = new List<ObservationReport> { new ObservationSolutionReport { ItsAction = action, ItsIssue = issue } },
            };
        }
    }
}

namespace RalnoVan.Analyzer
{
    public partial class AnalyzerModuleDefinition
    {
        /// <summary>Importing the analyzer has started it: it analyzes whenever the working packets change.</summary>
        public void Initialize()
        {
        }
    }
}
