/*
 * Rebuilds the per-channel analysis on every update of the working packet collection and on direct
 * calls to Analyze. On each channel with packets, an AirTimeTracker is fed every packet, with the
 * access points that list that channel as its own networks, and each such access point gets
 * statistics and a report. The results replace the store's contents before
 * ChannelObservationReportsAvailableEvent fires.
 */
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
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Services
{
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
            // With this handler attached, every collection update reruns the whole analysis until
            // Dispose removes it.
            packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent += OnPacketsUpdated;
        }

        private void OnPacketsUpdated(object sender, EventArgs e) => Analyze();

        /// <summary>Per channel: the airtime breakdown and one report per access point on it.</summary>
        public IList<ChannelObservationReport> Analyze()
        {
            // Access points that share a MAC address collapse to the first one, so building the
            // dictionary does not throw on duplicates.
            accessPoints = accessPointContainer.ItsWiFiAccessPoints.GroupBy(ap => ap.ItsMacAddress.ItsUlongValue).ToDictionary(g => g.Key, g => g.First());
            clientsByBssid = accessPoints.ToDictionary(ap => ap.Key, ap => ap.Value.ItsClients ?? new List<WiFiClient>());
            packetsByChannel = packetCollectionContainer.ItsWorkingPacketCollection.ItsPackets
                .GroupBy(p => (int)p.ItsChannel).ToDictionary(g => g.Key, g => (IList<IPacketDescriptor>)g.ToList());
            var reports = new List<ChannelObservationReport>();
            var statistics = new Dictionary<(int Channel, ulong Bssid), AccessPointStatistics>();
            // Channels are visited in ascending order, so the reports come out sorted by channel;
            // only channels that have packets get a report.
            foreach (var channel in packetsByChannel.OrderBy(c => c.Key))
            {
                var onChannel = accessPoints.Values.Where(ap => ap.ItsChannelList != null && ap.ItsChannelList.Contains((byte)channel.Key)).ToList();
                var tracker = new AirTimeTracker(onChannel.Select(ap => ap.ItsMacAddress.ItsUlongValue));
                foreach (IPacketDescriptor packet in channel.Value)
                    tracker.Add(packet);
                var report = new ChannelObservationReport(channel.Key) { ItsAirTimeBreakdownData = tracker.ItsBreakdownData };
                // An absent key yields an empty sequence, so an access point that sent nothing on
                // the channel gets airtime 0.
                var byTransmitter = channel.Value.ToLookup(p => p.ItsTransmitterMacAddress?.ItsUlongValue ?? 0UL);
                foreach (WiFiAccessPoint accessPoint in onChannel)
                {
                    ulong bssid = accessPoint.ItsMacAddress.ItsUlongValue;
                    var sent = byTransmitter[bssid];
                    // Retries come from the tracker, so they include repeat-detected frames as
                    // well as those with the retry bit. Channels above 14 count as 5 GHz: 36 does,
                    // 11 does not.
                    statistics[(channel.Key, bssid)] = new AccessPointStatistics
                    {
                        ItsSent = tracker.Sent(bssid),
                        ItsRetries = tracker.Retries(bssid),
                        ItsAirTimeMs = sent.Sum(p => p.ItsAirTimeMs),
                        ItsManagementAirTimeMs = sent.Where(p => p.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Management).Sum(p => p.ItsAirTimeMs),
                        ItsFiveGhzFlag = channel.Key > 14,
                    };
                    report.ItsAccessPointObservationReports.Add(new AccessPointObservationReport(eventAggregator, accessPoint));
                }
                reports.Add(report);
            }
            // The store is filled before the event is raised, because AnalyzerService2 reads the
            // statistics from it while handling the event.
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
}
