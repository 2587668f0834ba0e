/*
 * View model for the selected node: the chosen WiFi access point, a command for selecting an
 * access point, a flag for whether selection is enabled and the selected group type.
 */
using System.Windows.Input;
using Filters.Services;
using Filters.Models.RadioGroups;
using Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Enums;
using Microsoft.Practices.Prism.ViewModel;
using PacketModel;
using RalnoVan.UnilyticsLogger;

namespace SharedVisualizationModule.ViewModel
{
    public partial class SelectedNodeViewModel : NotificationObject
    {
        bool itsSelectionEnabledFlag;
        private GroupType itsGroupType;
        /// <summary>
        /// Readonly, so the synchronizer and event aggregator are set only during construction.
        /// </summary>
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        readonly IEventAggregator itsEventAggregator;
        WiFiAccessPoint itsAccessPoint;
        private ICommand itsSelectApCommand;

        #region Properties

        /// <summary>
        /// Backing-field properties here raise no PropertyChanged on set.
        /// </summary>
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
