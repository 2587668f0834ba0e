/*
 * Lays out the Packets dashboard. Each region host on the view shows the views its named region
 * holds. A ProcessingActiveFlag dependency property, bound to the view model's
 * ItsProcessingActiveFlag, shows or hides the processing area. _regionManager is filled by import
 * after construction, so the hosts are connected in OnImportsSatisfied and not in the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;

namespace PacketsModule.Views
{
    public partial class PacketsDashboardView
    {
        [Import]
        private Microsoft.Practices.Prism.Regions.IRegionManager _regionManager;

        [ImportingConstructor]
        public PacketsDashboardView(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _appSettingsAccessor = appSettingsAccessor;
        }

        /// <summary>Each region host shows the views its region holds.</summary>
        public void OnImportsSatisfied()
        {
            // The six names match the regions PacketsModuleDefinition.Initialize fills: it places
            // the table and mini treepie itself and leaves the other four to
            // SharedViewsDistributor. Each host displays its region's Views collection.
            foreach (var host in new Dictionary<ItemsControl, string>
            {
                [FiltersRegionHost] = PacketsDashboardRegionNames.PacketsFiltersViewRegion,
                [SlidieComboRegionHost] = PacketsDashboardRegionNames.PacketsSlidieComboRegion,
                [TableRegionHost] = PacketsDashboardRegionNames.PacketsTableRegion,
                [MiniTreepieRegionHost] = PacketsDashboardRegionNames.PacketsMiniTreepieRegion,
                [RingInfoRegionHost] = PacketsDashboardRegionNames.PacketsRingInfoRegion,
                [ProgressRegionHost] = PacketsDashboardRegionNames.PacketsProgressViewRegion,
            })
                host.Key.ItemsSource = _regionManager[host.Value].Views;
            // The binding path is relative to the DataContext, so the flag follows the dashboard
            // view model.
            SetBinding(ProcessingActiveFlagProperty, new Binding("ItsProcessingActiveFlag"));
        }

        private static void OnProcessingActiveFlagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (PacketsDashboardView)d;
            // True shows the processing container; false collapses it so it takes no space.
            view.ProcessingContainer.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            // The guard above keeps this view from disposing its view model twice.
            _viewModel?.Dispose();
        }
    }
}
