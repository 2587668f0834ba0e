using System.Windows.Input;
using Filters.Services;
using Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Globals;
using PacketModel.Events;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.Shared.CoreWiFi.MapManager;
using RalnoVan.WiFi.Enums;
using Microsoft.Practices.Prism.ViewModel;
using PacketModel;
using RalnoVan.UnilyticsLogger;

namespace SharedVisualizationModule.ViewModel
{
    public class SelectedNodeViewModel : NotificationObject
    {
        bool itsSelectionEnabledFlag;
        private GroupType itsGroupType;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        readonly IEventAggregator itsEventAggregator;
        WiFiAccessPoint itsAccessPoint;
        private ICommand itsSelectApCommand;

        #region Properties

        public WiFiAccessPoint ItsAccessPoint
        {
            get { return itsAccessPoint; }
            set { itsAccessPoint = value; }
        }

        public ICommand ItsSelectApCommand
        {
            get
            {
                return itsSelectApCommand;
            }
            set
            {
                itsSelectApCommand = value;
            }
        }

        public bool ItsSelectionEnabledFlag { get; set; }

        public GroupType ItsSelectedGroupType { get; set; }

        #endregion
    }
}
