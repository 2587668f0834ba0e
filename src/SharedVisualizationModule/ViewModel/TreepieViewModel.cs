using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;
using PacketModel.Interfaces;
using Filters.Services;

using Infrastructure.Enums;
using Infrastructure.Services;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// This viewmodel handles associating the data layer colors with the arcs,
    /// which are packed into a list that is visualized by the treepie, which is housed in the container.
    /// </summary>
    [Export]
    public sealed partial class TreepieViewModel : NotificationObject, IDisposable
    {
        #region CONSTANTS

        /// <summary>
        /// The four values run 0 to 3 in sequence; nothing but these declarations keeps them
        /// distinct.
        /// </summary>
        private const int TOATTRIBUTESKEY = 0;
        private const int TOBSSIDSKEY = 1;
        private const int TOESSIDSKEY = 2;
        private const int TOSELECTIONKEY = 3;

        #endregion

        #region Backing fields

        /// <summary>
        /// Is the tree graph visible?
        /// </summary>
        private bool itsArcVisibilityFlag;
        /// <summary>
        /// Is the tree graph visible?
        /// </summary>
        private bool itsAtHomeFlag;
        /// <summary>
        /// Whether or not the over time graph should clear the treepie contents when visualizing new contents.
        /// </summary>
        private bool itsClearOldTreepiesInViewFlag;
        /// <summary>
        /// Whether or not the tree graph should show text when there's too many data points to visualize for an AS filter.
        /// </summary>
        private bool itsSplashTextVisibilityFlag;
        /// <summary>
        /// Determines if the radio buttons have been transferred over to one of the treepies
        /// in a breadcrumb.
        /// </summary>
        private bool itsTorchTransferedFlag;
        /// <summary>
        /// Determines if treepie slices are in view.
        /// </summary>
        private bool isVisualizeTreepieFlag;
        /// <summary>
        /// Used for the visualizing subservient treepies when one of the slices of its parent treepie is selected.
        /// </summary>
        private Arc itsHighlightedArc;
        /// <summary>
        /// Used for the 'drilldown' tree graph viz functionality. When an arc in a tree graph is clicked, 
        /// it should display a slice corresponding to the user clicking it, allowing the user to investigate ssids a little better. 
        /// </summary>
        private Arc itsSelectedArc;

        private TreepieTypeEnum itsSelectedTreepie;
        /// <summary>
        /// Readonly dependencies can be assigned only in a constructor, so they cannot be swapped
        /// after creation.
        /// </summary>
        private readonly IEventAggregator itsEventAggregator;
        private readonly IAppSettingsAccessor itsAppSettingsAccessor;
        /// <summary>
        /// Prism subscription tokens: Unsubscribe needs the matching token to remove a
        /// subscription, so overwriting one without unsubscribing loses the handle to the old
        /// subscription.
        /// </summary>
        private SubscriptionToken itsGetDataDictionaryVizToken;
        private double itsTreepieRadius;
        private SubscriptionToken itsStopListeningToken;
        private readonly IPacketCollectionContainer itsPacketCollectionContainer;
        private SubscriptionToken itsSwitchToTreepieToken;
        private SubscriptionToken itsSelectedArcDataChartToken;
        private SubscriptionToken itsResetTimeGraphToken;
        private bool itsSelectedArcStickyFlag;
        private SubscriptionToken itsSelectedArcExportDataToken;
        private SubscriptionToken itsThemeChangedToken;
        private SubscriptionToken itsTreepieUpdatedToken;
        private List<TreepieBaseViewModel> itsTreepies;
        /// <summary>
        /// Indexing with a TreepieTypeEnum that was never added throws KeyNotFoundException.
        /// </summary>
        private Dictionary<TreepieTypeEnum, int> itsTreepieSelectionKeyDictionary;
        /// <summary>
        /// Cancelling this source signals every token handed out from it. A cancelled source cannot
        /// be reset, so a new one is needed for each further wait.
        /// </summary>
        private CancellationTokenSource itsCancelFirstPacketToken;

        /// <summary>
        /// Used to synchronize the group selection control that is in the same filter namespace, but a
        /// different assembly namespace. 
        /// </summary>
        private readonly SelectedGroupTypeSynchronizer itsSelectedGroupTypeSynchronizer = new SelectedGroupTypeSynchronizer();

        private readonly IWorkflowStatusProvider itsWorkflowStatusProvider;
        private readonly IUnilyticsLogger itsUnilyticsLogger;
        private SubscriptionToken itsAllFiltersHaveBeenAppliedToken;
        private ICommand itsSwitchCommand;

        #endregion

        #region Backing Property Accessors

        /// <summary>
        /// Auto-property that raises no PropertyChanged, so a view bound to it does not see later
        /// changes.
        /// </summary>
        public bool ItsArcVisibilityFlag { get; set; }

        /// <summary>
        /// Like ItsArcVisibilityFlag, changes here are not announced to bindings.
        /// </summary>
        public bool ItsAtHomeFlag { get; set; }

        /// <summary>
        /// Determines if the over time graph should clear the graph before visualizing new data.
        /// </summary>
        public bool ItsClearOldTreepiesInViewFlag
        {
            get
            {
                return itsClearOldTreepiesInViewFlag;
            }
            set
            {
                itsClearOldTreepiesInViewFlag = value;
                RaisePropertyChanged("ItsClearOldTreepiesInViewFlag");
            }
        }

        public Arc ItsHighlightedArc
        {
            get
            {
                return itsHighlightedArc;
            }
            set
            {
                // No PropertyChanged is raised, so a binding to the highlighted arc keeps showing
                // the previous value.
                itsHighlightedArc = value;
            }
        }

        public Arc ItsSelectedArc
        {
            get
            {
                return itsSelectedArc;
            }
            set
            { 
                // Also set without notification; only code that reads the property afterwards sees
                // the new arc.
                itsSelectedArc = value;
            }
        }

        /// <summary>
        /// Determines whether the currently displayed treepie is drilled down to a ssid treepie. 
        /// Defaults to attributes.
        /// </summary>
        public TreepieTypeEnum ItsSelectedTreepie
        {
            get
            {
                return itsSelectedTreepie;
            }
            set
            {
                // Changing the selected treepie type raises nothing, so bindings to it are not
                // refreshed.
                itsSelectedTreepie = value;
            }
        }

        /// <summary>
        /// Determines if the splash text should be visible in the treepie.
        /// </summary>
        public bool ItsSplashTextVisibilityFlag
        {
            get
            {
                return itsSplashTextVisibilityFlag;
            }
            set
            {
                itsSplashTextVisibilityFlag = value;
                RaisePropertyChanged("ItsSplashTextVisibilityFlag");
            }
        }

        /// <summary>
        /// Command is initialized and private, but Public accessor allows XAML to use
        /// command bindings.
        /// </summary>
        public ICommand ItsSwitchCommand { get; private set; }

        /// <summary>
        /// Determines if the radiobutton options have been transferred to one of the breadcrumb treepies.
        /// </summary>
        public bool ItsTorchTransferedFlag
        {
            get
            {
                return itsTorchTransferedFlag;
            }
            set
            {
                itsTorchTransferedFlag = value;
            }
        }

        /// <summary>
        /// The size of the treepies, needs to be accesible when infrastructure double clicked mouse event is called to
        /// determine & pass correct values to the opening method for the details window.
        /// </summary>
        public double ItsTreepieRadius
        {
            get
            {
                return itsTreepieRadius;
            }
            set
            {
                // No range check is applied; any double, including zero or a negative value, is
                // stored as given.
                itsTreepieRadius = value;
            }
        }

        /// <summary>
        /// The result of the entire treepie breadcrumb visualization logic. This is what makes
        /// the view layer of software able to actually visualize the treepies, brings the stack
        /// together into a nice accessor for easy visualization.
        /// </summary>
        public List<TreepieBaseViewModel> ItsTreepies
        {
            get
            {
                return itsTreepies;
            }
            private set
            {
                // Replacing the list is not announced, and List<T> raises no collection-change
                // events, so items added or removed in place are not seen by an ItemsControl bound
                // to it.
                itsTreepies = value;
            }
        }

        /// <summary>
        /// Determins if the treepies slices are in view...
        /// </summary>
        public bool ItsVisualizeTreepieFlag
        {
            get
            {
                return isVisualizeTreepieFlag;
            }
            set
            {
                isVisualizeTreepieFlag = value;
                // The event name must stay "ItsVisualizeTreepieFlag", the property name, not the
                // name of the backing field isVisualizeTreepieFlag.
                RaisePropertyChanged("ItsVisualizeTreepieFlag");
            }
        }

        #endregion
    }
}
