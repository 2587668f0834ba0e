using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Filters.Models.RadioGroups;
using Filters.Services;
using Microsoft.Practices.Prism.Commands;
using PacketModel;
using PacketModel.Interfaces;
using PacketModel.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Interfaces;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    public partial class ParentActiveSelectionViewModel
    {
        private readonly PacketBucketsGenerator _bucketsGenerator;

        [ImportingConstructor]
        public ParentActiveSelectionViewModel(IEventAggregator eventAggregator, WiFiAccessPointContainer accessPointContainer, PacketBucketsGenerator bucketsGenerator,
                                              BarChartViewModel barChartViewModel)
        {
            ItsBarChartViewModel = barChartViewModel;
            itsEventAggregator = eventAggregator;
            _wiFiAccessPointContainer = accessPointContainer;
            _selectedGroupTypeSynchronizer = new SelectedGroupTypeSynchronizer();
            ItsRootNodeViewModel = itsRootNodeViewModel = new RootNodeViewModel();
            ItsSelectedNodeViewModel = itsSelectedNodeViewModel = new SelectedNodeViewModel(eventAggregator, _selectedGroupTypeSynchronizer);
            _bucketsGenerator = bucketsGenerator;
            bucketsGenerator.PacketBucketsAvailableEvent += OnBucketsAvailable;
            itsWifiApCollectionContainerSelectionChangedPublishedSubscriptionToken =
                eventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Subscribe(OnNodeChanged);
        }

        private void OnBucketsAvailable(object sender, EventArgs args)
        {
            itsDateRange = _bucketsGenerator.ItsSelectedDateRange;
            itsRootNodeViewModel.Update(itsDateRange, _bucketsGenerator.ItsAllBuckets.All(b => b.ItsAggregateAirTimeTicks == 0));
            RaisePropertyChanged("ItsRootNodeViewModel");
        }

        /// <summary>The data rates of the node the treepie shows.</summary>
        public BarChartViewModel ItsBarChartViewModel { get; }

        /// <summary>The summary follows the treepie: the access point of the node it shows, if any.</summary>
        private void OnNodeChanged(Node node)
        {
            Node accessPointNode = node;
            while (accessPointNode != null && accessPointNode.ItsDepth > Node.BssidDepth)
                accessPointNode = accessPointNode.ItsParent;
            ulong bssid = accessPointNode != null && accessPointNode.ItsDepth == Node.BssidDepth ? accessPointNode.ItsMacAddressLongValue : 0UL;
            itsSelectedNodeViewModel.Show(node, _wiFiAccessPointContainer.ItsWiFiAccessPoints.FirstOrDefault(ap => ap.ItsMacAddress.ItsUlongValue == bssid));
            RaisePropertyChanged("ItsSelectedNodeViewModel");
        }

        public void Dispose()
        {
            itsEventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Unsubscribe(itsWifiApCollectionContainerSelectionChangedPublishedSubscriptionToken);
            _bucketsGenerator.PacketBucketsAvailableEvent -= OnBucketsAvailable;
        }
    }

    public partial class RootNodeViewModel
    {
        internal void Update(DateRange dateRange, bool airTimeIsInvalid)
        {
            ItsDateRange = itsDateRange = dateRange;
            ItsAirTimeIsInvalid = itsAirTimeIsInvalidFlag = airTimeIsInvalid;
        }
    }

    public partial class SelectedNodeViewModel
    {
        public SelectedNodeViewModel(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer synchronizer)
        {
            itsEventAggregator = eventAggregator;
            _selectedGroupTypeSynchronizer = synchronizer;
            ItsSelectApCommand = itsSelectApCommand = new DelegateCommand(
                () => itsEventAggregator.GetEvent<EditApAliasEvent>().Publish(ItsAccessPoint.ItsMacAddress), () => ItsAccessPoint != null);
        }

        public Node ItsNode { get; private set; }

        internal void Show(Node node, WiFiAccessPoint accessPoint)
        {
            ItsNode = node;
            ItsAccessPoint = accessPoint;
            ItsSelectionEnabledFlag = itsSelectionEnabledFlag = accessPoint != null;
            ItsSelectedGroupType = itsGroupType = node == null || node.ItsDepth <= Node.BssidGroupDepth ? GroupType.Ssid
                                                : node.ItsDepth == Node.BssidDepth ? GroupType.Bssid : GroupType.Client;
            _selectedGroupTypeSynchronizer.ItsSelectedGroupType = ItsSelectedGroupType;
            ((DelegateCommand)itsSelectApCommand).RaiseCanExecuteChanged();
            RaisePropertyChanged("ItsNode", "ItsAccessPoint", "ItsSelectionEnabledFlag", "ItsSelectedGroupType");
        }
    }

    public partial class AliasWindowViewModel
    {
        [ImportingConstructor]
        public AliasWindowViewModel(ApAliasService apAliasService)
        {
            _apAliasService = apAliasService;
            ItsFinishedAliasEditingCommand = _finishedAliasEditingCommand = new DelegateCommand(Save);
            ItsEditCompletedCommandHandler = _editCompletedCommandHandler = new DelegateCommand(() => Closed?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>The window should close (saved or cancelled).</summary>
        public event EventHandler Closed;

        /// <summary>Starts editing the alias of this access point.</summary>
        public void Edit(IMacAddress bssid)
        {
            ItsBssid = _bssid = bssid;
            ItsCurrentAlias = _currentAlias = _apAliasService.GetAlias(bssid.ItsUlongValue) ?? string.Empty;
            ItsNewAlias = _newAlias = ItsCurrentAlias;
            RaisePropertyChanged("ItsBssid", "ItsCurrentAlias", "ItsNewAlias");
        }

        /// <summary>Saves the new alias (an empty one removes it) through the alias service.</summary>
        private void Save()
        {
            _apAliasService.SetAlias(ItsBssid.ItsUlongValue, ItsNewAlias);
            ItsCurrentAlias = _currentAlias = ItsNewAlias;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
