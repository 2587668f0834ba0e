/*
 * Defines a Prism module whose views, view models and services arrive through MEF field imports.
 * Its declared dependency on the report builder module makes Prism load that module first.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.ReportBuilder.Models;
using PacketsModule.ViewModels;
using PacketsModule.Views;
using SharedVisualizationModule;
using SharedVisualizationModule.ViewModel;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure;

namespace PacketsModule
{
    [RalnoVanModule(typeof(PacketsModuleDefinition), Guid = "AD24F69E-79CD-4DFE-B8CF-8836D42480C8")]
    [ModuleDependency("ReportBuilderModuleDefinition")]
    public partial class PacketsModuleDefinition : IModule, IDisposable
    {
        /// <summary>
        /// MEF sets these private fields after the constructor runs, so they are still null inside
        /// it. An import with no matching export makes composition fail.
        /// </summary>
        [Import]
        PacketsDashboardView PacketsDashboardView;
        [Import]
        IRegionManager RegionManager;
        [Import]
        MiniTreepieView MiniTreepieView;
        [Import]
        SharedViewsDistributor SharedViewsDistributor;
        [Import]
        IReportBuilderService ReportBuilderService;
        [Import]
        PacketDataTableView PacketDataTableView;
        [Import]
        PacketDataTableViewModel PacketDataTableViewModel;
        /// <summary>
        /// MEF matches the import by its type, ParentActiveSelectionViewModel, not by this field's
        /// name.
        /// </summary>
        [Import]
        ParentActiveSelectionViewModel DashboardNavigationViewModel;
        [Import]
        CrashRecoveryDashboardNavigator _CrashRecoveryDashboardNavigator;
        [Import]
        PacketsDashboardViewModel _PacketsDashboardViewModel;
        [Import]
        IAppSettingsAccessor _AppSettingsAccessor;
        /// <summary>
        /// Starts false on each new instance.
        /// </summary>
        bool _ModuleInitilized = false;
    }
}
