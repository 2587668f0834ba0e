using RalnoVan.Capture;
using System.Windows.Input;
using Infrastructure.ViewModels;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Microsoft.Win32;
using Infrastructure.Enums;
using CaptureModule.Interfaces;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Infrastructure.Events;

namespace CaptureModule.ViewModels
{
    [Export (typeof (CaptureControlViewModel))]
    public partial class CaptureControlViewModel : NotificationObject, IDisposable, IPartImportsSatisfiedNotification
    {
        #region StaticStringFields

        /// <summary>
        /// Added to the amended list only. The full list lacks it, so choosing it maps to adapter
        /// 0.
        /// </summary>
        private const string ALL_ADAPTERS = "Multi-Channel Aggregator";

        #endregion StaticStringFields

        #region PrivateFields

        /// <summary>
        /// Whether or not AirPcap has been detected
        /// </summary>
        private bool _airpcapDetected;

        /// <summary>
        /// The bonding value for the capture
        /// </summary>
        private ChannelBondValuesEnum _bondingValue;

        /// <summary>
        /// The capture handler
        /// </summary>
        private readonly ICaptureHandler _captureHandler;

        /// <summary>
        /// The File saver object
        /// </summary>
        private readonly ICaptureFileSaver _captureHandlerFileSaver;

        /// <summary>
        /// An enum for which band that one is on
        /// </summary>
        private ChannelBandEnum _channelBand;

        /// <summary>
        /// The list of channels that are available
        /// </summary>
        private List<string> _channelList;

        /// <summary>
        /// The common EventAggregator used for disconnected Events within the application.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The list of available devices (including "All")
        /// </summary>
        private List<string> _fullDeviceList;

        /// <summary>
        /// The header shown when AirPcap is inactive
        /// </summary>
        private string _inactiveAirPcapHeader;

        /// <summary>
        /// The message shown when AirPcap is inactive
        /// </summary>
        private string _inactiveAirPcapMessage;

        /// <summary>
        /// Whether more than one AirPcap is present
        /// </summary>
        private bool _multipleAirPcapFlag;

        /// <summary>
        /// The selected channel
        /// </summary>
        private string _selectedChannel;

        /// <summary>
        /// The selected device for configuration
        /// </summary>
        private string _selectedConfigDevice;

        /// <summary>
        /// The selected device
        /// </summary>
        private string _selectedDevice;

        /// <summary>
        /// The amended list of devices
        /// </summary>
        private List<string> _deviceAmendedList;

        /// <summary>
        /// Subscription token to listen for Event that Capture has started/stopped
        /// </summary>
        private SubscriptionToken _isCaptureRunningToken;

        /// <summary>
        /// The notification view model - used to show a progress that a capture is in progress after the 
        /// capture has been stopped
        /// </summary>
        private readonly ProgressNotificationViewModel _notificationViewModel;

        /// <summary>
        /// The progress notifier for showing a progress notification when capturing is stopped
        /// </summary>
        private readonly CapturingProgressNotifier _progressNotifier;

        /// <summary>
        /// Whether the settings have been changed
        /// </summary>
        private bool _settingsChangedFlag;

        /// <summary>
        /// A bool that controls whether or not the start button is active
        /// </summary>
        private bool _startButtonEnabledFlag;

        /// <summary>
        /// Whether the capture is running or not - used to change the placeholder text on exit
        /// </summary>
        private bool _stopButtonEnabledFlag;

        /// <summary>
        /// Handling for the Global command set message
        /// </summary>
        private SubscriptionToken _subscriberToken;

        /// <summary>
        /// The UnilyticsLogger for logging captures
        /// </summary>
        private readonly IUnilyticsLogger _unilyticsLogger;
        private ICommand _closeNotifierCommand;
        private ICommand _exitCommand;
        private ICommand _openGlobalSettingsPopupCommand;

        #endregion PrivateFields

        #region Constructors and Finalizers

        #endregion Constructors and Finalizers

        #region StaticMethods

        #endregion StaticMethods
    
        #region Properties and Indexers

        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        public string ItsAirPcapConfigurationBoxTitle { get; }

        /// <summary>
        /// Empty while an adapter is detected. Set by RefreshDevices.
        /// </summary>
        public string ItsInactiveAirPcapHeader { get; set; }

        /// <summary>
        /// Empty while an adapter is detected. Set by RefreshDevices.
        /// </summary>
        public string ItsInactiveAirPcapMessage { get; set; }

        public bool ItsAirPcapDetectedFlag { get; set; }

        /// <summary>
        /// Apply has no CanExecute, so it is always enabled.
        /// </summary>
        public ICommand ItsApplyButtonCommand { get; set; }

        /// <summary>
        /// Replaced only when Apply finds the band changed, and then raised by name.
        /// </summary>
        public List<string> ItsAvailableChannelList => _channelList;

        /// <summary>
        /// Takes effect on Apply, which also passes it to the handler.
        /// </summary>
        public ChannelBondValuesEnum ItsBondedChannelValue { get; set; }

        /// <summary>
        /// Only FiveGhz selects the 5 GHz list. Any other value gives 2.4 GHz channels, applied on
        /// Apply.
        /// </summary>
        public ChannelBandEnum ItsChannelBand { get; set; }

        /// <summary>
        /// A new list on each RefreshDevices. It has no setter, so its change is raised by name.
        /// </summary>
        public List<string> ItsDeviceAmendedList => _deviceAmendedList;

        /// <summary>
        /// Adapters only, without the aggregator entry.
        /// </summary>
        public List<string> ItsDeviceFullList { get; set; }

        public bool ItsMultipleAirPcapFlag { get; set; }

        /// <summary>
        /// Apply may replace this when the channel is missing from the chosen band.
        /// </summary>
        public string ItsSelectedChannel { get; set; }

        public string ItsSelectedConfigDevice { get; set; }

        /// <summary>
        /// May be the aggregator entry, which Apply maps to adapter 0.
        /// </summary>
        public string ItsSelectedDevice { get; set; }

        public ICommand ItsStartButtonCommand { get; set; }

        public ICommand ItsStopButtonCommand { get; set; }

        public bool ItsConfigurationAvailableFlag { get; set; }

        /// <summary>
        /// Cleared by Apply.
        /// </summary>
        public bool ItsSettingsChangedFlag { get; set; }

        /// <summary>
        /// Has no notifying setter. Bindings learn of changes when RaiseCommands raises its name.
        /// </summary>
        public bool ItsStopButtonEnabledFlag { get; set; }

        public enum ChannelBandEnum { TwoGhz = 0, FiveGhz = 1 }
        #endregion Properties and Indexers
    }
}
