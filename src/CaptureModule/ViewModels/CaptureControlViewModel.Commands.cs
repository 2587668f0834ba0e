using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using CaptureModule.Interfaces;
using CaptureModule.Services;
using CaptureModule.ViewModels;
using CaptureModule.Views;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Capture;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace CaptureModule
{
    /// <summary>A live capture started (true) or stopped (false).</summary>
    public class CaptureRunningEvent : PubSubEvent<bool>
    {
    }

    public partial class CaptureModuleDefinition
    {
        [Import]
        private ICaptureHandler _captureHandler;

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
            TheRegionManager.AddToRegion(CaptureDashboardRegionNames.CaptureControlContentRegion, capConView)
                            .AddToRegion(CaptureDashboardRegionNames.CaptureDetailsContentRegion, detailsView)
                            .AddToRegion(CaptureDashboardRegionNames.RecentFilesViewContentRegion, ViewToShowDefault);
            if (string.IsNullOrEmpty(recoveryNavigator.ItsLastDashboardTag))
                recoveryNavigator.ItsLastDashboardTag = DashboardViewModel.ItsTabTag;
        }

        public void Dispose() => _captureHandler.Cleanup();
    }
}

namespace CaptureModule.ViewModels
{
    public partial class CaptureDashboardViewModel
    {
        public CaptureDashboardViewModel()
        {
            _title = "Capture";
            ItsTabTag = "_capture";
            ItsCanBecomeActiveFlag = true;
        }
    }

    public partial class CaptureControlViewModel
    {
        private static readonly string[] TwoGhzChannels = Enumerable.Range(1, 14).Select(c => c.ToString(CultureInfo.InvariantCulture)).ToArray();
        private static readonly string[] FiveGhzChannels = { "36", "40", "44", "48", "52", "56", "60", "64", "100", "104", "108", "112", "116", "120", "124", "128", "132", "136", "140", "149", "153", "157", "161", "165" };
        private string _captureFile;

        [ImportingConstructor]
        public CaptureControlViewModel(ICaptureHandler captureHandler, ICaptureFileSaver fileSaver, IEventAggregator eventAggregator,
                                       ProgressNotificationViewModel notificationViewModel, CapturingProgressNotifier progressNotifier,
                                       [Import(AllowDefault = true)] IUnilyticsLogger logger)
        {
            _captureHandler = captureHandler;
            _captureHandlerFileSaver = fileSaver;
            _eventAggregator = eventAggregator;
            _notificationViewModel = notificationViewModel;
            _progressNotifier = progressNotifier;
            _unilyticsLogger = logger;
            ItsAirPcapConfigurationBoxTitle = "AirPcap Configuration";
            _channelList = new List<string>(TwoGhzChannels);
            _deviceAmendedList = new List<string>();
            ItsSelectedChannel = _selectedChannel = "6";
            ItsStartButtonCommand = new DelegateCommand(() => Start(), () => _startButtonEnabledFlag);
            ItsStopButtonCommand = new DelegateCommand(Stop, () => _stopButtonEnabledFlag);
            ItsApplyButtonCommand = new DelegateCommand(Apply);
        }

        public void OnImportsSatisfied() => RefreshDevices();

        /// <summary>
        /// The adapters (and the aggregator of them all when there are several), or why there are none. Each list is a new one,
        /// raised before the selection that the combo box would otherwise clear.
        /// </summary>
        public void RefreshDevices()
        {
            _fullDeviceList = _captureHandler.ItsAdapterList.Select(a => a.ItsDescription).ToList();
            _deviceAmendedList = new List<string>(_fullDeviceList);
            ItsMultipleAirPcapFlag = _multipleAirPcapFlag = _fullDeviceList.Count > 1;
            if (_multipleAirPcapFlag)
                _deviceAmendedList.Add(ALL_ADAPTERS);
            RaisePropertyChanged("ItsDeviceAmendedList");
            ItsDeviceFullList = _fullDeviceList;
            ItsAirPcapDetectedFlag = _airpcapDetected = _fullDeviceList.Count > 0;
            ItsConfigurationAvailableFlag = _airpcapDetected;
            ItsSelectedDevice = _selectedDevice = _deviceAmendedList.FirstOrDefault();
            ItsSelectedConfigDevice = _selectedConfigDevice = _selectedDevice;
            ItsInactiveAirPcapHeader = _inactiveAirPcapHeader = _airpcapDetected ? string.Empty : "No AirPcap adapter";
            ItsInactiveAirPcapMessage = _inactiveAirPcapMessage = _airpcapDetected ? string.Empty : "Plug in an AirPcap adapter to capture live.";
            _startButtonEnabledFlag = _airpcapDetected && !_stopButtonEnabledFlag;
            RaiseCommands();
            RaisePropertyChanged("ItsAirPcapDetectedFlag", "ItsSelectedDevice", "ItsInactiveAirPcapHeader", "ItsInactiveAirPcapMessage");
        }

        /// <summary>Hands the band's channel, the bonding and the adapter to the capture handler.</summary>
        public void Apply()
        {
            var channels = ItsChannelBand == ChannelBandEnum.FiveGhz ? FiveGhzChannels : TwoGhzChannels;
            string channel = ItsSelectedChannel;
            if (!_channelList.SequenceEqual(channels))
            {
                _channelList = new List<string>(channels);
                if (!_channelList.Contains(channel))
                    channel = _channelList[0];
                RaisePropertyChanged("ItsAvailableChannelList");
            }
            _channelBand = ItsChannelBand;
            _bondingValue = ItsBondedChannelValue;
            ItsSelectedChannel = _selectedChannel = channel;
            _captureHandler.ItsSelectedAdapter = Math.Max(0, (_fullDeviceList ?? new List<string>()).IndexOf(ItsSelectedDevice));
            if (_captureHandler is CaptureHandler handler)
            {
                handler.ItsSelectedChannel = int.Parse(_selectedChannel, CultureInfo.InvariantCulture);
                handler.ItsBondingValue = (int)_bondingValue;
            }
            ItsSettingsChangedFlag = _settingsChangedFlag = false;
            RaisePropertyChanged("ItsSelectedChannel", "ItsSettingsChangedFlag");
        }

        public Task<bool> Start()
        {
            Apply();
            _captureFile = _captureHandlerFileSaver.GetCaptureFileName();
            bool started = _captureHandler.StartCaptureAsync(_captureFile).Result;
            if (started)
            {
                _progressNotifier.ItsActiveFlag = true;
                _startButtonEnabledFlag = false;
                ItsStopButtonEnabledFlag = _stopButtonEnabledFlag = true;
                _unilyticsLogger?.Log("Capture Started");
                _eventAggregator.GetEvent<CaptureRunningEvent>().Publish(true);
                RaiseCommands();
            }
            return Task.FromResult(started);
        }

        /// <summary>Stops the capture and opens what it wrote.</summary>
        public void Stop()
        {
            _captureHandler.StopCapture();
            _progressNotifier.ItsActiveFlag = false;
            _startButtonEnabledFlag = _airpcapDetected;
            ItsStopButtonEnabledFlag = _stopButtonEnabledFlag = false;
            _eventAggregator.GetEvent<CaptureRunningEvent>().Publish(false);
            RaiseCommands();
            if (_captureFile != null)
                _eventAggregator.GetEvent<OpenFileEvent>().Publish(_captureFile);
        }

        private void RaiseCommands()
        {
            ((DelegateCommand)ItsStartButtonCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ItsStopButtonCommand).RaiseCanExecuteChanged();
            RaisePropertyChanged("ItsStopButtonEnabledFlag");
        }

        public void Dispose()
        {
            if (_captureHandler.ItsCaptureActiveFlag)
                Stop();
        }
    }

    public partial class CaptureDetailsViewModel
    {
        [ImportingConstructor]
        public CaptureDetailsViewModel(IEventAggregator eventAggregator)
        {
            _theEventAggregator = eventAggregator;
            _timeUpdateToken = eventAggregator.GetEvent<CaptureRunningEvent>().Subscribe(running =>
            {
                _tokenSourceTimeUpdate?.Cancel();
                ItsCaptureInProgressFlag = _captureInProgress = running;
                if (running)
                {
                    _tokenSourceTimeUpdate = new CancellationTokenSource();
                    CancellationToken token = _tokenSourceTimeUpdate.Token;
                    Task.Run(async () =>
                    {
                        while (!token.IsCancellationRequested)
                        {
                            Update();
                            await Task.Delay(1000, token).ContinueWith(_ => { });
                        }
                    });
                }
                Update();
            });
        }

        /// <summary>Duration, packet counts and file size of the capture, as text.</summary>
        public void Update()
        {
            int seconds = (_captureHandler as CaptureHandler)?.ItsCaptureDuration ?? 0;
            ItsDurationString = _time = TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
            ItsTotalPacketsString = _totalPackets = _captureHandler.ItsCapturedPacketCount.ToString("N0", CultureInfo.CurrentCulture);
            ItsBadPacketsString = _badPackets = _captureHandler.ItsBadPacketCount.ToString("N0", CultureInfo.CurrentCulture);
            string file = _captureHandler.ItsCaptureFileName;
            long bytes = file != null && File.Exists(file) ? new FileInfo(file).Length : 0;
            ItsFileSizeString = _capSize = $"{bytes / BYTES_IN_ONE_KILOBYTE:N0} KB";
            RaisePropertyChanged("ItsDurationString");
            RaisePropertyChanged("ItsTotalPacketsString");
            RaisePropertyChanged("ItsBadPacketsString");
            RaisePropertyChanged("ItsFileSizeString");
            RaisePropertyChanged("ItsCaptureInProgressFlag");
        }

        public void Dispose()
        {
            _tokenSourceTimeUpdate?.Cancel();
            _theEventAggregator.GetEvent<CaptureRunningEvent>().Unsubscribe(_timeUpdateToken);
        }
    }

    /// <summary>Checks a radio button when the bound value is the parameter's enum member.</summary>
    public class EnumMatchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value != null && string.Equals(value.ToString(), parameter?.ToString(), StringComparison.Ordinal);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool isChecked && isChecked ? Enum.Parse(targetType, parameter.ToString()) : Binding.DoNothing;
    }
}

namespace CaptureModule.Views
{
    public partial class CaptureControlView
    {
        [Import]
        private CaptureControlViewModel ItsViewModel
        {
            set => DataContext = value;
        }
    }

    public partial class CaptureDetailsView
    {
        public CaptureDetailsView()
        {
            InitializeComponent();
            _initialized = true;
        }
    }

    public partial class CaptureDashboardView : IPartImportsSatisfiedNotification
    {
        [Import]
        private IRegionManager _regionManager;

        public CaptureDashboardView()
        {
            InitializeComponent();
        }

        /// <summary>Each region host shows the views its region holds.</summary>
        public void OnImportsSatisfied()
        {
            ControlRegionHost.ItemsSource = _regionManager[CaptureDashboardRegionNames.CaptureControlContentRegion].Views;
            DetailsRegionHost.ItemsSource = _regionManager[CaptureDashboardRegionNames.CaptureDetailsContentRegion].Views;
            RecentFilesRegionHost.ItemsSource = _regionManager[CaptureDashboardRegionNames.RecentFilesViewContentRegion].Views;
            _initialized = true;
        }
    }
}
