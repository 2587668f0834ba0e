/*
 * Receives parsed packets and keeps three views of them: the full capture, the working subset and
 * the subset under the tree's current node. InitializeManaged derives a vendor map, a bad-packet
 * count and a list of deauth spoofers from the capture. It then fills the views, raising each
 * collection's update event, and starts a tree rebuild on a worker. The full collection is raised
 * before the working one because the bucket generator takes the capture's start and end times from
 * the full update. It then buckets the working packets against those times. Only the latest tree
 * build keeps a live token.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Services;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Services;

namespace PacketModel
{
    public partial class PacketCollectionContainer
    {
        private CancellationTokenSource itsPendingTask = new CancellationTokenSource();

        [ImportingConstructor]
        public PacketCollectionContainer(IEventAggregator eventAggregator, NodeTree nodeTree, PacketFriendlyNameLookup friendlyNameLookup, VendorGenerator vendorGenerator)
        {
            itsEventAggregator = eventAggregator;
            itsNodeTree = nodeTree;
            itsPacketFriendlyNameDictionary = friendlyNameLookup;
            itsVendorGenerator = vendorGenerator;
            ItsBssidToSsidDictionary = new Dictionary<ulong, string>();
            ItsMacToVendorDictionary = new Dictionary<ulong, string>();
            ItsDeAuthSpooferList = new List<ulong>();
            ItsFullPacketCollection = new PacketCollection(new List<IPacketDescriptor>());
            ItsWorkingPacketCollection = new PacketCollection(new List<IPacketDescriptor>());
            ItsWorkingPacketCollectionAtCurrentDepth = new PacketCollection(new List<IPacketDescriptor>());
        }

        /// <summary>Takes a parsed capture: all packets become the full and the working collection.</summary>
        public void InitializeManaged(IList<IPacketDescriptor> packetDescriptors, Dictionary<ulong, string> bssids)
        {
            // The packets are copied, so later changes to the parser's list do not reach these
            // collections.
            var packets = new List<IPacketDescriptor>(packetDescriptors);
            ItsBssidToSsidDictionary = new Dictionary<ulong, string>(bssids);
            ItsBadPacketCount = (uint)packets.Count(p => p.ItsProblemFlags != 0);
            ItsMacToVendorDictionary = new Dictionary<ulong, string>();
            foreach (IPacketDescriptor packet in packets)
            {
                foreach (var address in new[] { packet.ItsBssidMacAddress, packet.ItsClientMacAddress })
                {
                    // Each BSSID and client address is looked up once, and the invalid address
                    // value is skipped; a missing generator or vendor gives UnknownVendor.
                    if (address != null && address.ItsUlongValue != InvalidMacAddress && !ItsMacToVendorDictionary.ContainsKey(address.ItsUlongValue))
                        ItsMacToVendorDictionary[address.ItsUlongValue] = itsVendorGenerator?.GetVendor(address) ?? VendorGenerator.UnknownVendor;
                }
            }
            // A deauthentication frame sent by an address other than its own BSSID puts that BSSID
            // on the list, once, however many such frames there are.
            ItsDeAuthSpooferList = packets
                .Where(p => p.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Management && p.ItsFrameSubtype == (uint)IEEE80211FrameSubtypeEnumeration.CmDeauthentication
                            && p.ItsBssidMacAddress != null && p.ItsTransmitterMacAddress != null
                            && p.ItsBssidMacAddress.ItsUlongValue != InvalidMacAddress
                            && p.ItsTransmitterMacAddress.ItsUlongValue != p.ItsBssidMacAddress.ItsUlongValue)
                .Select(p => p.ItsBssidMacAddress.ItsUlongValue).Distinct().ToList();
            ItsSelectedPacket = null;
            ItsFullPacketCollection.SetPackets(packets);
            ItsFullPacketCollection.RaiseCollectionUpdated();
            ItsWorkingPacketCollectionAtCurrentDepth.SetPackets(packets);
            ItsWorkingPacketCollectionAtCurrentDepth.RaiseCollectionUpdated();
            // The returned task is not awaited, so the tree is built in the background after this
            // method returns.
            ReplaceWorkingPacketCollection(packets);
        }

        /// <summary>Takes what the parser wrapper left in its model lists.</summary>
        public void InitializeUnmanaged()
        {
            InitializeManaged(ParserLibWrapper.Model.PacketDescriptorList, ParserLibWrapper.Model.BssidToSsidDictionary);
        }

        /// <summary>Narrows (or widens) the working packets; subscribers are told and the tree is rebuilt on a worker.</summary>
        public Task ReplaceWorkingPacketCollection(IList<IPacketDescriptor> newPackets)
        {
            // The previous build is cancelled first, and the token is taken from the new source,
            // so a build started earlier cannot overwrite this one's result.
            CancelPendingTask();
            CancellationToken token = itsPendingTask.Token;
            ItsWorkingPacketCollection.SetPackets(newPackets);
            ItsWorkingPacketCollection.RaiseCollectionUpdated();
            var package = new TreeBuildPackage
            {
                ItsPackets = ItsWorkingPacketCollection.ItsPackets,
                ItsFriendlyNameLookup = itsPacketFriendlyNameDictionary,
                ItsBssidToBasicDataRateDictionary = new Dictionary<ulong, double>(),
            };
            // If the token is cancelled before the worker starts, Task.Run never runs the build.
            // Once running, Build checks the token on each packet and, if cancelled, returns the
            // old root.
            return itsNodeTree == null ? Task.CompletedTask : Task.Run(() => itsNodeTree.Build(package, token), token);
        }

        /// <summary>The packets under the treepie's current node.</summary>
        public void ReplaceWorkingPacketCollectionAtCurrentDepth(IList<IPacketDescriptor> newPackets)
        {
            ItsWorkingPacketCollectionAtCurrentDepth.SetPackets(newPackets);
            ItsWorkingPacketCollectionAtCurrentDepth.RaiseCollectionUpdated();
        }

        public void CancelPendingTask()
        {
            itsPendingTask.Cancel();
            // A cancelled source cannot be reset, so a fresh one is made for the next build.
            itsPendingTask = new CancellationTokenSource();
        }
    }
}
