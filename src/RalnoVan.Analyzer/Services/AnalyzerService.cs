/*
 * Disposable service exported through MEF that keeps analysis state. It holds access points and
 * client lists keyed by ulong, and packet descriptors grouped by int channel. It holds readonly
 * references to an event aggregator, a packet collection container, an access point container and
 * an AnalyzerStore.
 */
using RalnoVan.Analyzer.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Analyzer.Services
{
    [Export]
    public partial class AnalyzerService : IDisposable
    {
        private Dictionary<ulong, WiFiAccessPoint> accessPoints;

        private Dictionary<int, IList<IPacketDescriptor>> packetsByChannel;

        private Dictionary<ulong, List<WiFiClient>> clientsByBssid;

        private readonly IEventAggregator eventAggregator;

        private readonly IPacketCollectionContainer packetCollectionContainer;

        private readonly WiFiAccessPointContainer accessPointContainer;

        private readonly AnalyzerStore store;

        /// <summary>
        /// Handlers receive the channel results as ChannelObservationReport items in a read-only
        /// collection.
        /// </summary>
        public event EventHandler<ObservationReportEventArgs> ChannelObservationReportsAvailableEvent;
    }
}
