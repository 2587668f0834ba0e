/*
 * Builds the Capture module from MEF: the importing constructor keeps the region manager, event
 * aggregator, settings accessor, views and dashboard view model in the class's members. Initialize
 * then places the capture controls, the capture details and the recent files view into the three
 * regions of the capture dashboard. It also makes the capture dashboard's tab tag the
 * crash-recovery navigator's last dashboard, but only when no tag is recorded yet. Dispose passes
 * on to the imported capture handler's Cleanup.
 */
using System.ComponentModel.Composition;
using CaptureModule.Interfaces;
using CaptureModule.Services;
using CaptureModule.ViewModels;
using CaptureModule.Views;
using Infrastructure.Views;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;

namespace CaptureModule
{
    public partial class CaptureModuleDefinition
    {
        [Import]
        private ICaptureHandler _captureHandler;

        /// <summary>
        /// Listing UsbDetectionServiceInitializer as a parameter makes MEF construct it before this
        /// module, and its constructor starts the adapter monitoring even though the value is not
        /// kept here.
        /// </summary>
        [ImportingConstructor]
        public CaptureModuleDefinition(IEventAggregator eventAggregator, IRegionManager regionManager, IAppSettingsAccessor settingsAccessor,
                                       CaptureControlView controlView, CaptureDashboardView dashboard, CaptureDashboardViewModel dashboardViewModel,
                                       CaptureDetailsView details, CrashRecoveryDashboardNavigator navigator, RecentFilesView recentFiles,
                                       UsbDetectionServiceInitializer usbDetection)
        {
            TheEventAggregator = eventAggregator;
            TheRegionManager = regionManager;
            TheSettingsAccessor = settingsAccessor;
            capConView = controlView;
            dashboardView = dashboard;
            DashboardViewModel = dashboardViewModel;
            detailsView = details;
            recoveryNavigator = navigator;
            ViewToShowDefault = recentFiles;
        }

        /// <summary>The capture controls, the capture details and, by default, the recent files go into the Capture dashboard's regions.</summary>
        public void Initialize()
        {
            // Each AddToRegion returns the region manager, so the three calls chain, and each view
            // lands in the region of the same name that the dashboard view binds its hosts to.
            TheRegionManager.AddToRegion(CaptureDashboardRegionNames.CaptureControlContentRegion, capConView)
                            .AddToRegion(CaptureDashboardRegionNames.CaptureDetailsContentRegion, detailsView)
                            .AddToRegion(CaptureDashboardRegionNames.RecentFilesViewContentRegion, ViewToShowDefault);
            // The tag is written only when empty, so a tag already set is kept and the capture
            // dashboard serves as the fallback.
            if (string.IsNullOrEmpty(recoveryNavigator.ItsLastDashboardTag))
                recoveryNavigator.ItsLastDashboardTag = DashboardViewModel.ItsTabTag;
        }

        public void Dispose() => _captureHandler.Cleanup();
    }
}
