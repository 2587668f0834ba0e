using CaptureModule.Interfaces;
using CaptureModule.ViewModels;
using CaptureModule.Views;
using Infrastructure.Constants;
using Infrastructure.Views;
using RalnoVan.Capture;
using RalnoVan.Infrastructure.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Leanalytics.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;

namespace CaptureModule
{
    /// <summary>
    /// This file defines the client module, whichs act as the bootstrapper to the module. 
    /// This module handles showing and hiding views, as well as injecting instances
    /// into views
    /// </summary>
    [RalnoVanModule(typeof(CaptureModuleDefinition), Guid = "6D91D51A-B04C-4527-9AF7-8CC31EFF7AF6")]
    public partial class CaptureModuleDefinition : IModule, IDisposable
    {
        #region PrivateFields
                
        /// <summary>
        /// Views and the view model arrive through the importing constructor and keep the instances
        /// MEF hands over. Initialize places the views in the dashboard's regions.
        /// </summary>
        private CaptureControlView capConView;

        /// <summary>
        /// The Capture dashboard view, as passed to the importing constructor.
        /// </summary>
        private CaptureDashboardView dashboardView;

        /// <summary>
        /// The View items to display in the main App region
        /// </summary>
        private CaptureDashboardViewModel DashboardViewModel;

        /// <summary>
        /// Goes into the capture details region of the dashboard when the module initializes.
        /// Initialize also reads the view model's tab tag as the default dashboard.
        /// </summary>
        private CaptureDetailsView detailsView;
        

        /// <summary>
        /// For integration with the Dashboard, so that each module can overwrite it and let
        /// the dashboard know which view to show
        /// </summary>
        private CrashRecoveryDashboardNavigator recoveryNavigator;

        /// <summary>
        /// The common EventAggregator used for disconnected Events within the application.
        /// </summary>
        private readonly IEventAggregator TheEventAggregator;

        /// <summary>
        /// The view that is shown by default, in the module
        /// </summary>
        private RecentFilesView ViewToShowDefault;

        /// <summary>
        /// The common RegionManager of the application.  It knows about Regions defined in the Shell.
        /// </summary>
        private IRegionManager TheRegionManager;

        /// <summary>
        /// Used to modify and query state of application
        /// </summary>
        private IAppSettingsAccessor TheSettingsAccessor;

        #endregion
    }
}
