using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism.Modularity;
using SharedVisualizationModule.View;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule
{
    [ModuleDependency("FiltersModuleDefinition")]
    [ModuleDependency("PacketModelModuleDefinition")]
    [ModuleDependency("ReportBuilderModuleDefinition")]
    [RalnoVanModule(typeof(SharedVisualizationModuleDefinition), Guid = "B9680801-B2F4-4F83-B6BF-E7A68DA8DE0A")]
    public partial class SharedVisualizationModuleDefinition : IDisposable, IModule
    {
        /// <summary>
        /// MEF fills these fields during composition, so they are still null inside the
        /// constructor.
        /// </summary>
        [Import]
        private IReportBuilderService reportBuilderService;

        [Import]
        private SlidieComboView slidieComboView;

        /// <summary>
        /// The view model is created only on first access to Value, not at import.
        /// </summary>
        [Import]
        private Lazy<AliasWindowViewModel> aliasWindowViewModel;

        [Import]
        private IEventAggregator eventAggregator;
    }
}
