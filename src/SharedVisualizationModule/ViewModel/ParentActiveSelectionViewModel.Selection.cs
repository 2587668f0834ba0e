/*
 * Backs the summary beside the treepie. Each time the bucket generator reports new buckets, it
 * passes the selected date range, and whether no bucket carries airtime, to the root-node view
 * model. Each TreepieCurrentNodeChangedEvent shows the new node in the selected-node view model,
 * with the access point found by walking up to the node's BSSID ancestor. Dispose removes both
 * subscriptions.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Filters.Services;
using PacketModel;
using PacketModel.Services;
using RalnoVan.Infrastructure.Events;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    public partial class ParentActiveSelectionViewModel
    {
        /// <summary>
        /// Kept so the handler can read the latest buckets and Dispose can detach from the
        /// generator.
        /// </summary>
        private readonly PacketBucketsGenerator _bucketsGenerator;

        [ImportingConstructor]
        public ParentActiveSelectionViewModel(IEventAggregator eventAggregator, WiFiAccessPointContainer accessPointContainer, PacketBucketsGenerator bucketsGenerator,
                                              BarChartViewModel barChartViewModel)
        {
            ItsBarChartViewModel = barChartViewModel;
            itsEventAggregator = eventAggregator;
            _wiFiAccessPointContainer = accessPointContainer;
            // The synchronizer is shared with the selected-node view model, which writes the
            // selected group type into it.
            _selectedGroupTypeSynchronizer = new SelectedGroupTypeSynchronizer();
            ItsRootNodeViewModel = itsRootNodeViewModel = new RootNodeViewModel();
            ItsSelectedNodeViewModel = itsSelectedNodeViewModel = new SelectedNodeViewModel(eventAggregator, _selectedGroupTypeSynchronizer);
            _bucketsGenerator = bucketsGenerator;
            bucketsGenerator.PacketBucketsAvailableEvent += OnBucketsAvailable;
            // The token is kept so Dispose can unsubscribe.
            itsWifiApCollectionContainerSelectionChangedPublishedSubscriptionToken =
                eventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Subscribe(OnNodeChanged);
        }

        private void OnBucketsAvailable(object sender, EventArgs args)
        {
            itsDateRange = _bucketsGenerator.ItsSelectedDateRange;
            // Airtime counts as invalid when every bucket has zero aggregate airtime; All is true
            // for an empty list, so no buckets also counts as invalid.
            itsRootNodeViewModel.Update(itsDateRange, _bucketsGenerator.ItsAllBuckets.All(b => b.ItsAggregateAirTimeTicks == 0));
            RaisePropertyChanged("ItsRootNodeViewModel");
        }

        /// <summary>The data rates of the node the treepie shows.</summary>
        public BarChartViewModel ItsBarChartViewModel { get; }

        /// <summary>The summary follows the treepie: the access point of the node it shows, if any.</summary>
        private void OnNodeChanged(Node node)
        {
            Node accessPointNode = node;
            // Walks up from a node deeper than BSSID level, such as a client, to its access point
            // node; a node at or above that level is left where it is.
            while (accessPointNode != null && accessPointNode.ItsDepth > Node.BssidDepth)
                accessPointNode = accessPointNode.ItsParent;
            // Only a node exactly at BSSID depth gives a MAC address; any other node uses 0 as the
            // address to look up.
            ulong bssid = accessPointNode != null && accessPointNode.ItsDepth == Node.BssidDepth ? accessPointNode.ItsMacAddressLongValue : 0UL;
            // When no access point matches, null is passed, which turns off selection in the
            // selected-node view.
            itsSelectedNodeViewModel.Show(node, _wiFiAccessPointContainer.ItsWiFiAccessPoints.FirstOrDefault(ap => ap.ItsMacAddress.ItsUlongValue == bssid));
            RaisePropertyChanged("ItsSelectedNodeViewModel");
        }

        public void Dispose()
        {
            itsEventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Unsubscribe(itsWifiApCollectionContainerSelectionChangedPublishedSubscriptionToken);
            _bucketsGenerator.PacketBucketsAvailableEvent -= OnBucketsAvailable;
        }
    }
}
