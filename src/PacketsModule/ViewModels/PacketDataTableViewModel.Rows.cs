using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infrastructure.ViewModels;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using PacketsModule.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Models;
using SharedVisualizationModule;
using SharedVisualizationModule.Events;

namespace PacketsModule.ViewModels
{
    public partial class ValueFromPacketDescriptorConverter
    {
        /// <summary>Names access points by their alias, for the AP Alias column.</summary>
        public ApAliasService ItsApAliasService { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            PacketDescriptorValues.ValueOf(value as IPacketDescriptor,
                                           (PacketDescriptorValueEnum)Enum.Parse(typeof(PacketDescriptorValueEnum), parameter?.ToString() ?? "RowNumber"),
                                           bssid => ItsApAliasService?.GetAlias(bssid));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    public partial class TooltipFromPacketDescriptorConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            PacketDescriptorValues.TooltipOf(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    public sealed partial class PacketDataTableViewModel
    {
        [ImportingConstructor]
        public PacketDataTableViewModel(IPacketCollectionContainer packetCollectionContainer, IAppSettingsAccessor appSettingsAccessor,
                                        IEventAggregator eventAggregator, [Import(AllowDefault = true)] IUnilyticsLogger logger)
        {
            _packetCollectionContainer = packetCollectionContainer;
            _appSettingsAccessor = appSettingsAccessor;
            _eventAggregator = eventAggregator;
            _leanalyticsLogger = logger;
            _packetDescriptorCollection = new ObservableCollection<IPacketDescriptor>();
            ItsPacketDescriptorCollectionViewSource = new CollectionViewSource { Source = _packetDescriptorCollection };
            packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent += OnWorkingPacketsUpdated;
            _aliasesChangedToken = eventAggregator.GetEvent<ApAliasesChangedEvent>().Subscribe(_ =>
                RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(() => ItsPacketDescriptorCollectionViewSource.View?.Refresh()));
        }

        /// <summary>The rows are drawn again when an alias is saved, so the AP Alias column shows it.</summary>
        private readonly SubscriptionToken _aliasesChangedToken;

        /// <summary>The row the user selected: the container's selected packet.</summary>
        public IPacketDescriptor ItsSelectedPacket
        {
            get => _packetCollectionContainer.ItsSelectedPacket;
            set
            {
                _packetCollectionContainer.ItsSelectedPacket = value;
                RaisePropertyChanged("ItsSelectedPacket");
            }
        }

        private void OnWorkingPacketsUpdated(object sender, EventArgs e) => RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(Refresh);

        /// <summary>One row per working packet, each with its time since the one before it.</summary>
        private void Refresh()
        {
            IList<IPacketDescriptor> packets = _packetCollectionContainer.ItsWorkingPacketCollection.ItsPackets;
            for (int i = 0; i < packets.Count; i++)
                packets[i].ItsTimeDelta = i == 0 ? TimeSpan.Zero : packets[i].ItsTimeStamp - packets[i - 1].ItsTimeStamp;
            _packetDescriptorCollection = new ObservableCollection<IPacketDescriptor>(packets);
            ItsPacketDescriptorCollectionViewSource.Source = _packetDescriptorCollection;
            RaisePropertyChanged("ItsPacketDescriptorCollectionViewSource");
        }

        /// <summary>Opens the alias window for the BSSID ("XX:XX:XX:XX:XX:XX").</summary>
        private void EditAliasHandlerMethod(string bssid)
        {
            if (string.IsNullOrEmpty(bssid))
                return;
            ulong value = ulong.Parse(bssid.Replace(":", string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            _leanalyticsLogger?.Log("Edit AP Alias");
            _eventAggregator.GetEvent<EditApAliasEvent>().Publish(new MacAddress(value));
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent -= OnWorkingPacketsUpdated;
            _eventAggregator.GetEvent<ApAliasesChangedEvent>().Unsubscribe(_aliasesChangedToken);
        }
    }

    partial class PacketsDashboardViewModel
    {
        private SubscriptionToken _packetsReadyToken;

        [ImportingConstructor]
        public PacketsDashboardViewModel(IEventAggregator eventAggregator, ProcessingProgressNotifier processingProgressNotifier)
        {
            _eventAggregator = eventAggregator;
            _processingProgressNotifier = processingProgressNotifier;
            processingProgressNotifier.PropertyChanged += OnProcessingProgressChanged;
            _packetsReadyToken = eventAggregator.GetEvent<PacketsReadyEvent>().Subscribe(_ =>
            {
                ItsCanBecomeActiveFlag = true;
                _leanalyticsLogger?.Log("Packets Ready");
            });
        }

        private void OnProcessingProgressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args) =>
            ItsProcessingActiveFlag = _processingProgressNotifier.ItsActiveFlag;

        public void Dispose()
        {
            _eventAggregator.GetEvent<PacketsReadyEvent>().Unsubscribe(_packetsReadyToken);
            _processingProgressNotifier.PropertyChanged -= OnProcessingProgressChanged;
        }
    }
}

namespace PacketsModule.Views
{
    public partial class PacketDataTableView
    {
        [ImportingConstructor]
        public PacketDataTableView(IAppSettingsAccessor appSettingsAccessor)
        {
            InitializeComponent();
            _appSettingsAccessor = appSettingsAccessor;
            _columnsDataDictionary = new Dictionary<string, PacketsTableColumnData>();
            var menuItems = ((ContextMenu)PacketGrid.ContextMenu).Items.OfType<MenuItem>().ToDictionary(m => (string)m.Header);
            foreach (DataGridColumn column in PacketGrid.Columns)
            {
                string header = (string)column.Header;
                _columnsDataDictionary[header] = new PacketsTableColumnData { ItsColumn = column, ItsHeaderString = header, ItsMenuItem = menuItems[header] };
            }
            PacketGrid.SelectionChanged += (sender, args) =>
            {
                if (DataContext is PacketDataTableViewModel viewModel)
                    viewModel.ItsSelectedPacket = PacketGrid.SelectedItem as IPacketDescriptor;
            };
            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is PacketDataTableViewModel viewModel)
                {
                    ((ValueFromPacketDescriptorConverter)Resources["ValueConverter"]).ItsApAliasService = viewModel.ItsApAliasService;
                    viewModel.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "ItsPacketDescriptorCollectionViewSource")
                            PacketGrid.ItemsSource = viewModel.ItsPacketDescriptorCollectionViewSource.View;
                    };
                    _packetsTableSettingsHandler = new PacketsTableSettingsHandler(_appSettingsAccessor, _columnsDataDictionary, viewModel);
                }
            };
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            (DataContext as IDisposable)?.Dispose();
        }
    }

    public partial class PacketsTableSettingsHandler
    {
        public const string GridName = "PacketsTable";

        /// <summary>Shows the columns the settings keep as shown; a click on a column's menu item shows or hides it and keeps that.</summary>
        public PacketsTableSettingsHandler(IAppSettingsAccessor appSettingsAccessor, Dictionary<string, PacketsTableColumnData> columnData, PacketDataTableViewModel viewModel)
        {
            this.appSettingsAccessor = appSettingsAccessor;
            this.columnData = columnData;
            dataGridSettingsHandler = new DataGridSettingsHandler(appSettingsAccessor, GridName);
            foreach (PacketsTableColumnData data in columnData.Values)
            {
                Apply(data, dataGridSettingsHandler.GetColumnVisibility(data.ItsHeaderString, true), viewModel);
                data.ItsMenuItem.Click += (sender, args) =>
                {
                    dataGridSettingsHandler.SetColumnVisibility(data.ItsHeaderString, data.ItsMenuItem.IsChecked);
                    Apply(data, data.ItsMenuItem.IsChecked, viewModel);
                };
            }
        }

        private static void Apply(PacketsTableColumnData data, bool visible, PacketDataTableViewModel viewModel)
        {
            data.ItsColumn.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            data.ItsMenuItem.IsChecked = visible;
            switch (data.ItsHeaderString)
            {
                case "BSSID": viewModel.ItsBssidVisibilityFlag = visible; break;
                case "Client": viewModel.ItsClientVisibilityFlag = visible; break;
                case "BSSID Vendor": viewModel.ItsBssidVendorVisibilityFlag = visible; break;
                case "Client Vendor": viewModel.ItsClientVendorVisibilityFlag = visible; break;
                case "SSID": viewModel.ItsSsidVisibilityFlag = visible; break;
            }
        }
    }

    public partial class MiniTreepieView
    {
        public MiniTreepieView()
        {
            InitializeComponent();
        }
    }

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
            SetBinding(ProcessingActiveFlagProperty, new Binding("ItsProcessingActiveFlag"));
        }

        private static void OnProcessingActiveFlagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (PacketsDashboardView)d;
            view.ProcessingContainer.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _viewModel?.Dispose();
        }
    }
}

namespace PacketsModule
{
    public partial class PacketsModuleDefinition
    {
        /// <summary>Fills the Packets dashboard's regions and registers its report delegates.</summary>
        public void Initialize()
        {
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
            _ModuleInitilized = true;
        }

        public void Dispose()
        {
            if (!_ModuleInitilized)
                return;
            PacketDataTableView.Dispose();
            PacketsDashboardView.Dispose();
            _ModuleInitilized = false;
        }
    }
}
