/*
 * Sets up the Packets dashboard. Initialize places the table and mini treepie views in their
 * regions and has SharedViewsDistributor fill the filters, progress, slidie combo and ring-info
 * regions. It then registers three report delegates and records the dashboard's tab tag on
 * _CrashRecoveryDashboardNavigator as the last dashboard. The _ModuleInitilized flag ties Dispose
 * to a finished Initialize.
 */
using SharedVisualizationModule;

namespace PacketsModule
{
    public partial class PacketsModuleDefinition
    {
        /// <summary>Fills the Packets dashboard's regions and registers its report delegates.</summary>
        public void Initialize()
        {
            // AddToRegion returns the region manager, so the two calls chain.
            RegionManager.AddToRegion(Views.PacketsDashboardRegionNames.PacketsTableRegion, PacketDataTableView)
                         .AddToRegion(Views.PacketsDashboardRegionNames.PacketsMiniTreepieRegion, MiniTreepieView);
            SharedViewsDistributor.Distribute(RegionManager, Views.PacketsDashboardRegionNames.PacketsFiltersViewRegion,
                                              Views.PacketsDashboardRegionNames.PacketsProgressViewRegion,
                                              Views.PacketsDashboardRegionNames.PacketsSlidieComboRegion,
                                              Views.PacketsDashboardRegionNames.PacketsRingInfoRegion);
            ReportBuilderService.RegisterReportDelegate(PacketDataTableViewModel);
            ReportBuilderService.RegisterReportDelegate(MiniTreepieView);
            ReportBuilderService.RegisterReportDelegate(DashboardNavigationViewModel);
            _CrashRecoveryDashboardNavigator.ItsLastDashboardTag = _PacketsDashboardViewModel.ItsTabTag;
            // Set last, so Dispose only disposes the views once Initialize has run to its end.
            _ModuleInitilized = true;
        }

        public void Dispose()
        {
            // Dispose before Initialize does nothing, and so does a second Dispose, because the
            // flag is cleared below.
            if (!_ModuleInitilized)
                return;
            PacketDataTableView.Dispose();
            PacketsDashboardView.Dispose();
            _ModuleInitilized = false;
        }
    }
}
