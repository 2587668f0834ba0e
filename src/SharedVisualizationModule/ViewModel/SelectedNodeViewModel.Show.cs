/*
 * Holds the node the treepie shows and its access point. Show sets both, derives the group type
 * from the node's depth and copies it to the shared synchronizer. The select command publishes an
 * alias-edit request for the access point's MAC address and is enabled only while an access point
 * is set.
 */
using Filters.Models.RadioGroups;
using Filters.Services;
using Microsoft.Practices.Prism.Commands;
using PacketModel;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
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
            // A null node, or one at or above BSSID-group depth, gives Ssid; exactly BSSID depth
            // gives Bssid; anything deeper gives Client.
            ItsSelectedGroupType = itsGroupType = node == null || node.ItsDepth <= Node.BssidGroupDepth ? GroupType.Ssid
                                                : node.ItsDepth == Node.BssidDepth ? GroupType.Bssid : GroupType.Client;
            _selectedGroupTypeSynchronizer.ItsSelectedGroupType = ItsSelectedGroupType;
            ((DelegateCommand)itsSelectApCommand).RaiseCanExecuteChanged();
            RaisePropertyChanged("ItsNode", "ItsAccessPoint", "ItsSelectionEnabledFlag", "ItsSelectedGroupType");
        }
    }
}
