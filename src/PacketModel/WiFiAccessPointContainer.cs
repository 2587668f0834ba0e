/*
 * An exported container of access points, clients and unique channel numbers, with an event for
 * update notifications.
 */
using Infrastructure;
using RalnoVan.Shared.CoreWiFi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace PacketModel
{
    [Export]
    public partial class WiFiAccessPointContainer
    {
        public event EventHandler ContainerUpdatedEvent;

        /// <summary>
        /// All three lists have public setters, so any caller can replace them.
        /// </summary>
        public IList<int> ItsUniqueChannelList { get; set; }
        public IList<WiFiAccessPoint> ItsWiFiAccessPoints { get; set; }
        public IList<WiFiClient> ItsWiFiClients { get; set; }
    }
}
