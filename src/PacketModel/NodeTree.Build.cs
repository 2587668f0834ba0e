/*
 * Holds the current packet tree and rebuilds it on demand. Build groups packets by SSID, BSSID,
 * client and frame supertype into a new tree. It completes the tree with the chosen sort order,
 * names and colours every node below the root, and applies AP aliases. It then swaps the new root
 * in under a lock and publishes the completion event. Alias-change events reapply aliases to the
 * current root. The selected-node setter keeps the torch flag on only the node selected through
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Infrastructure.Services;
using Infrastructure.ViewModels;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;

namespace PacketModel
{
    public partial class NodeTree
    {
        /// <summary>
        /// The identifier and sync object are per instance; the lock guards the swap of root,
        /// current and selected node between builds.
        /// </summary>
        [ImportingConstructor]
        public NodeTree(IEventAggregator eventAggregator, PacketFriendlyNameLookup friendlyNameLookup)
        {
            _eventAggregator = eventAggregator;
            _friendlyNameLookup = friendlyNameLookup;
            _identifier = Guid.NewGuid().ToString("N");
            _syncRoot = new object();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public Node ItsRootNode => _rootNode;

        public Node ItsCurrentNode
        {
            get => _currentNode;
            set => _currentNode = value;
        }

        public Node ItsSelectedNode
        {
            get => _selectedNode;
            set
            {
                // The old selection loses the flag before the new one gets it, so a node selected
                // through this setter holds the flag until another node replaces it.
                if (_selectedNode != null)
                    _selectedNode.ItsHasTheTorchFlag = false;
                _selectedNode = value;
                if (value != null)
                    value.ItsHasTheTorchFlag = true;
            }
        }

        /// <summary>
        /// Bytes, largest first, the same order the comparer factory falls back to.
        /// </summary>
        public ChildSortDirectionEnum ItsChildSortDirection { get; set; } = ChildSortDirectionEnum.ByteCountDescending;

        public void OnImportsSatisfied()
        {
            // The token is kept so that Dispose can unsubscribe the same handler.
            _subscriptionToken1 = _eventAggregator.GetEvent<ApAliasesChangedEvent>().Subscribe(ApplyAliases);
        }

        /// <summary>
        /// Builds root → SSID group → BSSID → client → subframe from the packets and publishes the result.
        /// </summary>
        public Node Build(TreeBuildPackage package, CancellationToken token)
        {
            // Missing packets build a tree with only the root, and a missing lookup falls back to
            // the injected one.
            var packets = package.ItsPackets ?? new List<IPacketDescriptor>();
            var lookup = package.ItsFriendlyNameLookup ?? _friendlyNameLookup;
            _processingProgressNotifier?.Report(0f);
            // The colour cycle restarts, so the root always gets the first palette colour and the
            // same packets give the same colours on every build.
            NodeColorFactory.Reset();
            var root = new Node(null, Node.Frodo.ItsPacketModelData);
            root.SetNames("All", "All", NodeColorFactory.NextColor());
            int done = 0;
            foreach (IPacketDescriptor packet in packets)
            {
                // A cancelled build returns the previous root and publishes nothing, so the last
                // finished tree stays in place.
                if (token.IsCancellationRequested)
                    return _rootNode;
                // Packets with no BSSID or client address share the key 0, and a missing SSID
                // shares the empty-string group.
                ulong bssid = packet.ItsBssidMacAddress?.ItsUlongValue ?? 0UL;
                ulong client = packet.ItsClientMacAddress?.ItsUlongValue ?? 0UL;
                string ssid = packet.ItsSsid ?? string.Empty;
                Node group = root.GetOrAddChild(ssid, packet);
                Node ap = group.GetOrAddChild(bssid, packet);
                Node station = ap.GetOrAddChild(client, packet);
                Node subframe = station.GetOrAddChild((IEEE80211FrameSupertypeEnumeration)packet.ItsFrameSupertype, packet);
                // One packet is counted into all five nodes on its path, which is what makes each
                // node's totals include everything below it.
                foreach (Node node in new[] { root, group, ap, station, subframe })
                    node.AddPacket(packet);
                // Progress is reported every 10000 packets; for example, 25000 packets give
                // reports at 0.4 and 0.8 before the final 1.
                if (++done % 10000 == 0)
                    _processingProgressNotifier?.Report((float)done / packets.Count);
            }
            // Complete must run before naming, because naming walks the sorted child lists and
            // colours follow that order.
            root.Complete(NodeComparatorFactory.Create(ItsChildSortDirection));
            // The root keeps the "All" name set above, so only deeper nodes are named here.
            foreach (Node node in root.Descendants().Where(n => n.ItsDepth > Node.RootNodeDepth))
                Name(node, lookup);
            ApplyAliases(_apAliasService?.ItsCustomApAliases, root);

            // The new root, current node and cleared selection are published together under the
            // lock, so readers never see a new root with a stale current node.
            lock (_syncRoot)
            {
                _buildCount++;
                _rootNode = root;
                _currentNode = root;
                _selectedNode = null;
            }
            _processingProgressNotifier?.Report(1f);
            _eventAggregator.GetEvent<TreeBuildCompletedEvent>().Publish(new TreeBuildCompletedEventArgs { ItsEssidNode = root, ItsRadioNode = root });
            return root;
        }

        private static void Name(Node node, PacketFriendlyNameLookup lookup)
        {
            IPacketDescriptor packet = node.ItsPacketModelData;
            string name;
            switch (node.ItsDepth)
            {
                // BSSID groups are keyed by SSID, so an empty SSID gets a placeholder name.
                case Node.BssidGroupDepth:
                    name = string.IsNullOrEmpty(node.ItsSsid) ? "(no SSID)" : node.ItsSsid;
                    break;
                case Node.BssidDepth:
                    // The lookup returns a friendly or cached name for a present address, so the
                    // plain address text is used only when no lookup is available.
                    name = lookup?.GetFriendlyName(packet.ItsBssidMacAddress) ?? packet.ItsBssidMacAddress?.ToString();
                    break;
                case Node.ClientsDepth:
                    name = lookup?.GetFriendlyName(packet.ItsClientMacAddress) ?? packet.ItsClientMacAddress?.ToString();
                    break;
                // Subframe nodes, and any other depth not listed, are named after their frame
                // supertype.
                default:
                    name = node.ItsSubframeType.ToString();
                    break;
            }
            // For example, SSID "Lab" with BSSID text "AA:BB:CC:DD:EE:FF" gives "Lab
            // (AA:BB:CC:DD:EE:FF)", which tells apart nodes that share a friendly name across
            // groups. Other depths reuse the display name.
            string unique = node.ItsDepth == Node.BssidDepth ? $"{node.ItsSsid} ({packet.ItsBssidMacAddress})" : name;
            node.SetNames(name, unique, NodeColorFactory.NextColor());
        }

        /// <summary>
        /// The handler for alias-change events; it does nothing before the first build has produced
        /// a root.
        /// </summary>
        private void ApplyAliases(Dictionary<ulong, string> aliases)
        {
            if (_rootNode != null)
                ApplyAliases(aliases, _rootNode);
        }

        private static void ApplyAliases(Dictionary<ulong, string> aliases, Node root)
        {
            if (root == null)
                return;
            // Every BSSID node is reassigned, so a node whose MAC no longer has an alias drops its
            // old one back to null.
            foreach (Node node in root.Descendants().Where(n => n.ItsDepth == Node.BssidDepth))
                node.ItsApAlias = aliases != null && aliases.TryGetValue(node.ItsMacAddressLongValue, out string alias) ? alias : null;
        }

        public void Dispose()
        {
            // Cancelling the token and removing the subscription here stops any further alias
            // updates from the event.
            _cancellationTokenSource.Cancel();
            if (_subscriptionToken1 != null)
                _eventAggregator.GetEvent<ApAliasesChangedEvent>().Unsubscribe(_subscriptionToken1);
        }
    }
}
