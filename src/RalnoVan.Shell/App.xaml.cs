/*
 * Builds one catalog from the assembly of each marker type and lets ModuleBootstrapper compose it
 * and initialize the modules in dependency order. Only then does it create the Shell over the same
 * container, so the views and services the Shell resolves are the ones the modules have set up.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Shell
{
    /// <summary>The start: composes the module assemblies, initializes the modules and shows the Shell.</summary>
    public partial class App : Application
    {
        /// <summary>The assemblies whose exports (modules, views, services) make up the program.</summary>
        internal static readonly Type[] ModuleAssemblyMarkers =
        {
            typeof(ModuleBootstrapper),
            typeof(ReportBuilderModuleDefinition),
            typeof(RalnoVan.WiFi.Services.VendorGenerator),
            typeof(RalnoVan.UnilyticsLogger.LocalUnilyticsLogger),
            typeof(PacketModel.PacketParser),
            typeof(Filters.FiltersModuleDefinition),
            typeof(RalnoVan.Analyzer.AnalyzerModuleDefinition),
            typeof(SharedVisualizationModule.SharedVisualizationModuleDefinition),
            typeof(PacketsModule.PacketsModuleDefinition),
            typeof(CaptureModule.CaptureModuleDefinition),
        };

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var catalog = new AggregateCatalog();
            // Each marker must come from a different assembly: an assembly added twice yields each
            // module export twice, and the bootstrapper's dictionary keyed by module name then
            // throws.
            foreach (Type marker in ModuleAssemblyMarkers)
                catalog.Catalogs.Add(new AssemblyCatalog(marker.Assembly));
            var bootstrapper = new ModuleBootstrapper(catalog);
            bootstrapper.InitializeModules();
            MainWindow = new Shell(bootstrapper.Container);
            MainWindow.Show();
        }
    }
}
