namespace Filters.Services
{
    using Filters.Interfaces;
    using FilterProps;
    using RalnoVan.Infrastructure.Events;
    using PacketModel.Interfaces;
    using ParserLibInterface;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    /// <summary>
    /// This is a special type of a filtering service that has capabilities of filtering packets
    /// this service supports only binary packet filters
    /// </summary>
    [Export(typeof(IPacketsFilterService))]
    public partial class PacketsFilterService : IPacketsFilterService, IDisposable
    {
        /// <summary>
        /// Fixed key for the time filter, so each new time range replaces the last one.
        /// </summary>
        private const ulong ReservedFilterKey = 1234605616436508552UL;
        private readonly IEventAggregator eventAggregator;

        private readonly IPacketCollectionContainer packetCollectionContainer;

        /// <summary>
        /// Kind, then key, then filter. A packet must pass every kind; the keys hold the separate
        /// filters within a kind.
        /// </summary>
        private Dictionary<PacketFilterType, Dictionary<string, BinaryFilterExpression<ParserLibInterface.IPacketDescriptor>>> filtersByType;

        /// <summary>
        /// Bumped on each filtering run; only the latest run may replace the working collection.
        /// </summary>
        private int filterGeneration;

        private SubscriptionToken subscriptionToken;

        private readonly SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer;


        /// <summary>
        /// Different filter types
        /// </summary>
        private enum PacketFilterType
        {
            None,
            Subframe,
            OtherSubframes,
            Channel,
            Mac,
            DataRate,
            Rssi,
            SsidVendor,
            ClientVendor,
            InvalidPacket,
            Time
        }
    }
}
