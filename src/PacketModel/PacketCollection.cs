/*
 * Groups packet descriptors in an enumerable collection that carries start and end times and an
 * event for update listeners.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ParserLibInterface;
using System.Collections;
using Infrastructure.Services;
using RalnoVan.WiFi.Services;

namespace PacketModel
{
    public partial class PacketCollection : IEnumerable<IPacketDescriptor>
    {
        public event EventHandler CollectionUpdatedEvent;
        /// <summary>
        /// Only code inside this assembly can replace the list.
        /// </summary>
        public IList<IPacketDescriptor> ItsPackets { get; internal set; }
        public DateTime ItsStartTime { get; set; }
        public DateTime ItsEndTime { get; set; }
    }
}
