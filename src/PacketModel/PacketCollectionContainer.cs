using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Services;
using ParserLibInterface;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using PacketModel.Interfaces;

namespace PacketModel
{
    [Export(typeof(IPacketCollectionContainer))]
    public partial class PacketCollectionContainer : IPacketCollectionContainer
    {
        /// <summary>
        /// The all-ones 48-bit address; it gets no vendor and is never taken as a spoofed BSSID.
        /// </summary>
        private const ulong InvalidMacAddress = 0xFFFFFFFFFFFF;
        private const int ClearAgedPacketsAfterSeconds = 10;
        private const ulong DeviceMacAddress = 0;
        /// <summary>
        /// Recomputed on each InitializeManaged from the copied packet list.
        /// </summary>
        public uint ItsBadPacketCount { get; private set; }
        private Dictionary<ulong, double> apLastUpdateTimes; // this maps the BSSID to the time of last update (from sendtime or timereceived whichever is later)
        private Dictionary<ulong, int> apTimeoutTimes;
        /// <summary>
        /// Replaced with a copy of the parser's dictionary on each InitializeManaged.
        /// </summary>
        public Dictionary<ulong, string> ItsBssidToSsidDictionary { get; private set; } // this maps a BSSID to it's SSID (common ones only, don't depend on connectivity)

        /// <summary>
        /// BSSIDs seen in a deauthentication frame sent by a different transmitter address, each
        /// once.
        /// </summary>
        public List<ulong> ItsDeAuthSpooferList { get; private set; } // this is the list of the BSSID's that got a DeAuth anonymously
        /// <summary>
        /// The instance stays the same for the container's lifetime; only its packets change.
        /// </summary>
        public PacketCollection ItsFullPacketCollection { get; private set; }
        public Dictionary<ulong, string> ItsMacToVendorDictionary { get; private set; }
        public PacketCollection ItsWorkingPacketCollection { get; private set; }
        public PacketCollection ItsWorkingPacketCollectionAtCurrentDepth { get; private set; }
        private List<ulong> itsVendorAwayBssids;
        private readonly NodeTree itsNodeTree;
        private readonly IEventAggregator itsEventAggregator;

        /// <summary>
        /// Reset to null by every InitializeManaged.
        /// </summary>
        public IPacketDescriptor ItsSelectedPacket { get; set; }
        private PacketFriendlyNameLookup itsPacketFriendlyNameDictionary;
        private VendorGenerator itsVendorGenerator;
        private IPacketDescriptor itsTempPacket = new Infrastructure.Models.ManagedPacketDescriptor();
    }
}
