/*
 * MEF-exported, disposable view model that exposes a selected-node and a root-node view model and
 * acts as a report delegate named Summary. It keeps tokens for its event-aggregator subscriptions
 * to access-point collection, property and container-selection changes.
 */
using Filters.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.ReportBuilder.Models;
using PacketModel;
using PacketModel.Services;
using PacketModel.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public partial class ParentActiveSelectionViewModel : NotificationObject, IDisposable, IReportDelegate
    {
        private DateRange itsDateRange;
        /// <summary>
        /// Readonly fields like this one are set only during construction.
        /// </summary>
        readonly IEventAggregator itsEventAggregator;
        SubscriptionToken itsWifiApCollectionChangedPublishedToken;
        SubscriptionToken itsWifiApPropertyChangedPublishedToken;
        private SelectedNodeViewModel itsSelectedNodeViewModel;
        private RootNodeViewModel itsRootNodeViewModel;
        SubscriptionToken itsWifiApCollectionContainerSelectionChangedPublishedSubscriptionToken;
        private readonly WiFiAccessPointContainer _wiFiAccessPointContainer;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

        #region Properties

        /// <summary>
        /// Always returns the same fixed name.
        /// </summary>
        public string ItsReportName
        {
            get { return "Summary"; } 
        }

        /// <summary>
        /// Plain auto-properties: assignment raises no change notification by itself.
        /// </summary>
        public SelectedNodeViewModel ItsSelectedNodeViewModel { get; set; }

        public RootNodeViewModel ItsRootNodeViewModel { get; set; }

        #endregion
    }
}
