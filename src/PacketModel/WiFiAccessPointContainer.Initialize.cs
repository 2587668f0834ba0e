/*
 * Holds the Wi-Fi access points of a parsed capture and two lists derived from them: the clients
 * of those access points and the sorted channels they use. The constructor starts all three empty.
 * Initialize rebuilds them and raises ContainerUpdatedEvent, which RaiseContainerUpdated can also
 * raise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Shared.CoreWiFi;

namespace PacketModel
{
    public partial class WiFiAccessPointContainer
    {
        public WiFiAccessPointContainer()
        {
            ItsWiFiAccessPoints = new List<WiFiAccessPoint>();
            ItsWiFiClients = new List<WiFiClient>();
            ItsUniqueChannelList = new List<int>();
        }

        /// <summary>Takes the access points of a parsed capture.</summary>
        public void Initialize(IEnumerable<IWiFiAccessPoint> accessPoints)
        {
            // Entries of any other IWiFiAccessPoint type are dropped.
            ItsWiFiAccessPoints = accessPoints.OfType<WiFiAccessPoint>().ToList();
            ItsWiFiClients = ItsWiFiAccessPoints.Where(ap => ap.ItsClients != null).SelectMany(ap => ap.ItsClients).ToList();
            // Access points with no channel list are skipped. Channels are cast to int,
            // de-duplicated and sorted, so lists {11, 1} and {6, 1} give [1, 6, 11].
            ItsUniqueChannelList = ItsWiFiAccessPoints.Where(ap => ap.ItsChannelList != null)
                                                      .SelectMany(ap => ap.ItsChannelList).Select(c => (int)c).Distinct().OrderBy(c => c).ToList();
            // Raised only after all three lists are rebuilt, so handlers see them in agreement.
            ContainerUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseContainerUpdated() => ContainerUpdatedEvent?.Invoke(this, EventArgs.Empty);
    }
}
