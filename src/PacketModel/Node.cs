using Infrastructure;
using Infrastructure.Enums;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Shared.CoreWiFi;
using ParserLibInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Infrastructure.Services;

namespace PacketModel
{
    /// <summary>
    /// This is the node in a tree. Each node represents a thing we've found in the capture. That can be a packet or a group
    /// of packets.
    /// </summary>
    public partial class Node : NotificationObject
    {
        /// <summary>
        /// Sum of ItsAirTimeMs over every packet counted into this node.
        /// </summary>
        private double itsAggregateAirTime;
        /// <summary>
        /// Sum of ItsByteCount over every packet counted into this node.
        /// </summary>
        private double itsAggregateBytes;

        /// <summary>
        /// The aggregate 802.11 data rate of this node.
        /// </summary>
        public virtual double ItsAggregateDataRate { get; private set; }
        /// <summary>
        /// Holds running totals per measure; AddPacket overwrites all three on every packet.
        /// </summary>
        private readonly Dictionary<TreepieTypeEnum, double> itsAggregateValue = new Dictionary<TreepieTypeEnum, double>{
            {TreepieTypeEnum.PacketsPerSecond, 0.0},
            {TreepieTypeEnum.BytesPerSecond, 0.0},
            {TreepieTypeEnum.PercentUtilization, 0.0}
        };

        /// <summary>
        /// Returns the live dictionary rather than a copy, so writes by callers change sort keys
        /// and arcs.
        /// </summary>
        public Dictionary<TreepieTypeEnum, double> ItsAggregateValue => itsAggregateValue;

        /// <summary>
        /// Each channel appears once, in first-seen order; zero is never stored.
        /// </summary>
        private readonly List<float> itsChannelsList = new List<float>();

        /// <summary>
        /// Property to return the channel that this node is associated with
        /// </summary>
        public List<float> ItsChannelsList => itsChannelsList;

        /// <summary>
        /// Cause SingleWingAPI structures this as a tree, this really is a list of children. These children are also nodes.
        /// </summary>
        public List<Node> ItsChildren { get; private set; } = new List<Node>();

        public string ItsApAlias
        {
            get
            {
                if (itsApAlias == null)
                    return null;

                // An empty SSID shows as "(alias)". A null SSID falls through to the line below
                // and shows as "alias ()".
                if (ItsSsid != null && ItsSsid.Length == 0)
                    return $"({itsApAlias})";

                return $"{itsApAlias} ({ItsSsid})";
            }

            set => itsApAlias = value;
        }

        /// <summary>
        /// The number of children. This could also be ItsChildren.Count
        /// </summary>
        public int ItsChildrenCount => ItsChildren.Count;

        /// <summary>
        /// The color that this node represents
        /// </summary>
        public Color ItsColor { get; set; }

        /// <summary>
        /// Depth is How deep in the tree this node is. This matches up with Type
        /// </summary>
        public uint ItsDepth { get; private set; }

        /// <summary>
        /// DepthFromPrecious is a little weird. Precious packets are a great example of top priority packets. Both bad packet associated nodes and pinned nodes are precious.
        /// This measures how many parents stand between this packet and a precious node. Zero means this node said a packet that is precious.
        /// </summary>
        public int ItsDepthFromPrecious { get; set; } = -1;

        /// <summary>
        /// This is the Essid that we've got unique to this node and it's parent. Example. "Essid (MacAddress)"
        /// </summary>
        public string ItsEssidUniqueName { get; private set; }

        /// <summary>
        /// Get the count of all grandchildren below this node.
        /// </summary>
        public int ItsGrandChildrenCount { get; private set; }

        /// <summary>
        /// Get the count of all great grandchildren below this node.
        /// </summary>
        public int ItsGreatGrandChildrenCount { get; private set; }

        /// <summary>
        /// The flag as to whether or not this node has the torch, therefore whether its in focus.
        /// </summary>
        public bool ItsHasTheTorchFlag { get; set; }

        /// <summary>
        /// This dictionary is of the 802.11 data rates of every packet, and how many packets there are with that data rate.
        /// </summary>
        public Dictionary<double, double> ItsHistogramDataRates => itsHistogramDataRates;

        /// <summary>
        /// The id of this node. This will sometimes be the infamous empty string id
        /// </summary>
        public object ItsId { get; set; }

        /// <summary>
        /// This is the percentage of packets that are corrupt, from what ever error.
        /// </summary>
        public float ItsInvalidPacketsPercentage { get; set; }

        /// <summary>
        /// True for subframe nodes and for any node that has not yet been given children.
        /// </summary>
        public bool ItsLeafNodeFlag => ItsChildren.Count == 0;

        /// <summary>
        /// The mac address of this node
        /// </summary>
        public string ItsMacAddress => ItsPacketModelData.ItsBssidMacAddress?.ToString();

        /// <summary>
        /// The mac address of this node as a ulong.
        /// </summary>
        public ulong ItsMacAddressLongValue => ItsPacketModelData.ItsBssidMacAddress?.ItsUlongValue ?? 0UL;

        /// <summary>
        /// The minimum 802.11 data rate for all packets in this node.
        /// </summary>
        public double ItsMinimumDataRate { get; set; }

        /// <summary>
        /// Stored without the asterisk that the getter may add.
        /// </summary>
        private string itsName;

        /// <summary>
        /// The name that should be displayed for this node, depends on whether the node is already present or not.
        /// </summary>
        public string ItsName
        {
            // Reading this and writing it back adds a second asterisk when the flag is set: "Home"
            // reads as "Home*", and writing that back then reads as "Home**".
            get => itsActuallyPresentFlag ? $"{itsName}*" : itsName;
            set => itsName = value;
        }

        /// <summary>
        /// The packet data for this node.
        /// </summary>
        public IPacketDescriptor ItsPacketModelData { get; private set; }

        /// <summary>
        /// This is the parent of this node. It'll always be null if depth is 0. There is only one node with depth 0.
        /// </summary>
        public Node ItsParent { get; private set; }

        /// <summary>
        /// Percentage of Parent returns two numbers; one of ItsAggregateValue's (type, val) and one for median PHY rate if this node is at the bssid level.
        /// </summary>
        public Dictionary<TreepieTypeEnum, double> ItsPercentageOfParent { get; set; }

        /// <summary>
        /// The retry rate besides for looking cool is also the percentage of packets that have their retry bit set.
        /// </summary>
        public float ItsRetryRate { get; private set; }

        /// <summary>
        /// The SSID of this node.
        /// </summary>
        public string ItsSsid => itsSsid;

        /// <summary>
        /// Start Angle of an item being displayed, used by charts and graphs
        /// Returns two numbers as well, one for aggregateDataRate startAngle and the other for aggregateAirTime startAngle
        /// </summary>
        public Dictionary<TreepieTypeEnum, double> ItsStartAngle { get; set; }

        /// <summary>
        /// The type of the packet in this node as used by our rules surrounding knowing what should be filtered out...
        /// </summary>
        public IEEE80211FrameSupertypeEnumeration ItsSubframeType { get; }

        /// <summary>
        /// This gets changed whenever the torch passes through or leaves this node. Used by charts and graphs.
        /// </summary>
        public bool ItsTorchBearerChangedFlag { get; set; }

        private readonly Dictionary<TreepieTypeEnum, double> itsUsageDataDictionary = new Dictionary<TreepieTypeEnum, double>{
            {TreepieTypeEnum.PacketsPerSecond, 0.0},
            {TreepieTypeEnum.BytesPerSecond, 0.0},
            {TreepieTypeEnum.PercentUtilization, 0.0}
        };

        private Dictionary<TreepieTypeEnum, double> ItsUsageDataDictionary => itsUsageDataDictionary;

        /// <summary>
        /// A unique ID that gets assigned at node creation. Bottom obj in ConcurrentDictionary always has "" for key.
        /// </summary>
        public string ItsUniqueId { get; private set; }

        /// <summary>
        /// The name of the vendor that this node's packet came from.
        /// </summary>
        public string ItsVendorName => ItsPacketModelData.ItsBssidVendor;

        /// <summary>
        /// Wedge Angle of an item being displayed, used by charts and graphs
        /// Returns two numbers as well, one for aggregateDataRate wedgeAngle and the other for aggregateAirTime wedgeAngle
        /// </summary>
        public Dictionary<TreepieTypeEnum, double> ItsWedgeAngle { get; set; }

        /// <summary>
        /// MaxDepth equals SubframeDepth. The depth constants follow the order in which Build nests
        /// nodes.
        /// </summary>
        public const int MaxDepth = 4;
        public const uint BssidGroupDepth = 1;
        public const uint BssidDepth = 2;
        public const uint ClientsDepth = 3;
        public const uint RootNodeDepth = 0;
        public const uint SubframeDepth = 4;
        /// <summary>
        /// Every per-measure dictionary on a node is keyed by exactly these three measures; looking
        /// up a measure missing from one throws.
        /// </summary>
        private static readonly TreepieTypeEnum[] Measures = { TreepieTypeEnum.PacketsPerSecond, TreepieTypeEnum.BytesPerSecond, TreepieTypeEnum.PercentUtilization };
        /// <summary>
        /// Static initializers run in text order, so NodeCount's own "= 0" runs after this
        /// constructor's increment and the count starts at zero.
        /// </summary>
        public static Node Frodo = new Node(null, new Infrastructure.Models.ManagedPacketDescriptor {SubframeType = IEEE80211FrameSupertypeEnumeration.Bad});
        public static ulong NodeCount = 0;
        /// <summary>
        /// Holds the same nodes as ItsChildren, keyed by id; Complete reorders only the list.
        /// </summary>
        private readonly Dictionary<object, Node> itsAliasChildren = new Dictionary<object, Node>();
        private int itsDepthFromPreciousFast;
        private int itsDepthFromPreciousSlow;
        private bool itsActuallyPresentFlag;
        /// <summary>
        /// Maps data rate to packet count; the counts are doubles so Complete can weight them
        /// directly.
        /// </summary>
        private readonly Dictionary<double, double> itsHistogramDataRates = new Dictionary<double, double>();
        private Dictionary<TreepieTypeEnum, double> itsLastDataUsageDictionary = new Dictionary<TreepieTypeEnum, double>{
            {TreepieTypeEnum.PacketsPerSecond, 0.0},
            {TreepieTypeEnum.BytesPerSecond, 0.0},
            {TreepieTypeEnum.PercentUtilization, 0.0}
        };
        /// <summary>
        /// After construction, ItsPercentageOfParent refers to this same instance.
        /// </summary>
        private readonly Dictionary<TreepieTypeEnum, double> itsPercentageOfParent = new Dictionary<TreepieTypeEnum, double>{
            {TreepieTypeEnum.PacketsPerSecond, 0.0},
            {TreepieTypeEnum.BytesPerSecond, 0.0},
            {TreepieTypeEnum.PercentUtilization, 0.0}
        };
        private int itsPoint;
        private Dictionary<TreepieTypeEnum, double> itsPreviousStartAngle = new Dictionary<TreepieTypeEnum, double>{
            {TreepieTypeEnum.PacketsPerSecond, 0.0},
            {TreepieTypeEnum.BytesPerSecond, 0.0},
            {TreepieTypeEnum.PercentUtilization, 0.0}
        };
        private Dictionary<TreepieTypeEnum, double> itsPreviousWedgeAngle = new Dictionary<TreepieTypeEnum, double>{
            {TreepieTypeEnum.PacketsPerSecond, 0.0},
            {TreepieTypeEnum.BytesPerSecond, 0.0},
            {TreepieTypeEnum.PercentUtilization, 0.0}
        };
        /// <summary>
        /// Copied from the first packet at construction; null when that packet has none.
        /// </summary>
        private string itsSsid;
        private int itsStartsWithCount;
        private PacketFriendlyNameLookup itsBssidDeviceDictionary;
        private IList<WiFiAccessPoint> itsRecentAccessPointNeighborhood;
        private string itsApAlias;
    }
}
