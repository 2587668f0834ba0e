/*
 * Shows a breadcrumb of treepies, one for each node from the root down to the current node, and
 * each treepie draws that node's children as arcs. Redraws come from two events:
 * TreeBuildCompletedEvent brings a new tree, and TreepieTypeSelectedEvent brings a new measure.
 * Both are marshalled onto the UI thread before Show runs. Switch handles clicks. It turns an arc,
 * a breadcrumb treepie or a node into a Node, updates the NodeTree's selected and current nodes,
 * narrows the working packet collection with PacketsUnder, and then calls Show. PacketsUnder
 * matches each packet against the key of every level above the root through KeyOf.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Infrastructure.Enums;
using Infrastructure.Services;
using Microsoft.Practices.Prism.Commands;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    public sealed partial class TreepieViewModel
    {
        private readonly NodeTree itsNodeTree;

        [ImportingConstructor]
        public TreepieViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, IPacketCollectionContainer packetCollectionContainer,
                                NodeTree nodeTree, [Import(AllowDefault = true)] IWorkflowStatusProvider workflowStatusProvider,
                                [Import(AllowDefault = true)] IUnilyticsLogger unilyticsLogger)
        {
            itsEventAggregator = eventAggregator;
            itsAppSettingsAccessor = appSettingsAccessor;
            itsPacketCollectionContainer = packetCollectionContainer;
            itsNodeTree = nodeTree;
            itsWorkflowStatusProvider = workflowStatusProvider;
            itsUnilyticsLogger = unilyticsLogger;
            itsTreepies = new List<TreepieBaseViewModel>();
            // This uses the same key and default as TreepieSelectorViewModel, so both start on the
            // same type.
            itsSelectedTreepie = appSettingsAccessor.GetValue(SharedVisualizationModuleMagicStrings.Settings.FIRST_TREEPIE_TYPE_KEY, TreepieTypeEnum.BytesPerSecond);
            ItsSwitchCommand = itsSwitchCommand = new DelegateCommand<object>(Switch);
            itsTreepieUpdatedToken = eventAggregator.GetEvent<TreeBuildCompletedEvent>().Subscribe(args => UiThread.Invoke(() => Show(args.ItsEssidNode)));
            // The new type is stored so the next start opens with it. The redraw starts from the
            // NodeTree's current node, so the drill-down position is kept.
            itsSwitchToTreepieToken = eventAggregator.GetEvent<TreepieTypeSelectedEvent>().Subscribe(type => UiThread.Invoke(() =>
            {
                ItsSelectedTreepie = type;
                itsAppSettingsAccessor.SetValue(SharedVisualizationModuleMagicStrings.Settings.FIRST_TREEPIE_TYPE_KEY, type);
                Show(itsNodeTree.ItsCurrentNode);
            }));
        }

        public string ItsReportName => "Treepie";

        /// <summary>One treepie per level from the root to the node, each showing that node's children as arcs.</summary>
        private void Show(Node current)
        {
            // With a null node the previous treepies and flags stay as they are.
            if (current == null)
                return;
            // Insert(0) puts the root first. For root → A → B with B current, lineage is [root, A,
            // B], and the last treepie shows B's children.
            var lineage = new List<Node>();
            for (Node node = current; node != null; node = node.ItsParent)
                lineage.Insert(0, node);
            ItsTreepies = lineage.Select(node => new TreepieBaseViewModel
            {
                ItsTitle = node.ItsName,
                ItsTreepieType = ItsSelectedTreepie,
                ItsArcList = ArcsOf(node, ItsSelectedTreepie),
                ItsAirTimeInvalidTextVisibilityFlag = ItsSelectedTreepie == TreepieTypeEnum.PercentUtilization && node.ItsAggregateValue[TreepieTypeEnum.PercentUtilization] <= 0,
            }).ToList();
            // Home means the current node is the root.
            ItsAtHomeFlag = current.ItsParent == null;
            // If the current node has no children, the splash text is shown instead of the
            // treepie.
            ItsVisualizeTreepieFlag = current.ItsChildrenCount > 0;
            ItsSplashTextVisibilityFlag = !ItsVisualizeTreepieFlag;
            ItsArcVisibilityFlag = true;
            RaisePropertyChanged("ItsTreepies");
            itsEventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Publish(current);
        }

        /// <summary>The arcs of a node's children; children too thin to see share one aggregate arc.</summary>
        internal static List<Arc> ArcsOf(Node node, TreepieTypeEnum type)
        {
            var arcs = new List<Arc>();
            var tiny = new List<Node>();
            foreach (Node child in node.ItsChildren)
            {
                // The threshold applies to the wedge angle for the chosen measure, so a child can
                // be tiny in one mode and not in another.
                if (child.ItsWedgeAngle[type] < Arc.TINY_CHUNK_ANGLE)
                    tiny.Add(child);
                else
                    arcs.Add(new NodeArc(child, type));
            }
            // A single tiny child keeps its own NodeArc rather than becoming an aggregate of one.
            // Two or more are merged into one AggregateArc placed after the normal arcs. A node
            // with no children gives an empty list.
            if (tiny.Count == 1)
                arcs.Add(new NodeArc(tiny[0], type));
            else if (tiny.Count > 1)
                arcs.Add(new AggregateArc(tiny, type));
            return arcs;
        }

        /// <summary>An arc drills down into its node; a treepie of the breadcrumb (or its node) goes back up to it.</summary>
        private void Switch(object target)
        {
            // A treepie resolves to the node whose children it shows. Any other target, or one
            // whose node is null, returns here and changes nothing.
            Node node = (target as Arc)?.ItsNode ?? (target as TreepieBaseViewModel)?.ItsNode ?? target as Node;
            if (node == null)
                return;
            // ItsSelectedArc becomes null when a treepie or node was clicked.
            ItsSelectedArc = target as Arc;
            itsNodeTree.ItsSelectedNode = node;
            // A non-root leaf only becomes the selected node: the current node, the packet set and
            // the drawing stay as they are. A root with no children still goes on.
            if (node.ItsChildrenCount == 0 && node.ItsParent != null)
                return;
            itsNodeTree.ItsCurrentNode = node;
            // The filter runs over the container's current working collection.
            itsPacketCollectionContainer.ReplaceWorkingPacketCollectionAtCurrentDepth(PacketsUnder(node, itsPacketCollectionContainer.ItsWorkingPacketCollection.ItsPackets));
            // The logger is an optional import, so this is skipped when none was supplied.
            itsUnilyticsLogger?.Log("Treepie Drill Down");
            Show(node);
        }

        /// <summary>The packets a node counts: each level's key (SSID, BSSID, client, subframe) must match.</summary>
        internal static IList<IPacketDescriptor> PacketsUnder(Node node, IEnumerable<IPacketDescriptor> packets)
        {
            // Keys are gathered from the node upward and stop before root depth. The root
            // therefore has no keys, and All on an empty list lets every packet through.
            var keys = new List<(uint Depth, object Key)>();
            for (Node level = node; level != null && level.ItsDepth > Node.RootNodeDepth; level = level.ItsParent)
                keys.Add((level.ItsDepth, level.ItsId));
            return packets.Where(p => keys.All(k => Equals(KeyOf(p, k.Depth), k.Key))).ToList();
        }

        /// <summary>
        /// Equals on boxed values needs both the same type and the same value, so each key's type
        /// must match the type of the node id at that depth. Null SSIDs become the empty string and
        /// null MACs become 0.
        /// </summary>
        private static object KeyOf(IPacketDescriptor packet, uint depth)
        {
            switch (depth)
            {
                case Node.BssidGroupDepth: return packet.ItsSsid ?? string.Empty;
                case Node.BssidDepth: return packet.ItsBssidMacAddress?.ItsUlongValue ?? 0UL;
                case Node.ClientsDepth: return packet.ItsClientMacAddress?.ItsUlongValue ?? 0UL;
                // Any depth not listed above compares the frame supertype.
                default: return (IEEE80211FrameSupertypeEnumeration)packet.ItsFrameSupertype;
            }
        }

        public void Dispose()
        {
            itsEventAggregator.GetEvent<TreeBuildCompletedEvent>().Unsubscribe(itsTreepieUpdatedToken);
            itsEventAggregator.GetEvent<TreepieTypeSelectedEvent>().Unsubscribe(itsSwitchToTreepieToken);
        }
    }
}
