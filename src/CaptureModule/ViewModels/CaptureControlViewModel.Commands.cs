/*
 * Backs the capture controls: channel lists per band, the adapter list from the capture handler,
 * and the Start, Stop and Apply commands. Start first applies the settings, gets a file name from
 * the file saver, starts the capture and waits for the result. Only on success does it switch the
 * buttons and publish CaptureRunningEvent true. Stop stops the handler, publishes false and then
 * publishes the capture path with OpenFileEvent. The commands read _startButtonEnabledFlag and
 * _stopButtonEnabledFlag, so every change to them is followed by RaiseCommands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CaptureModule.Interfaces;
using CaptureModule.Services;
using Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace CaptureModule.ViewModels
{
    public partial class CaptureControlViewModel
    {
        /// <summary>
        /// The 2.4 GHz channels are the strings "1" to "14", formatted with the invariant culture
        /// so int.Parse in Apply reads them back.
        /// </summary>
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
            // The view starts on the 2.4 GHz list, which contains the default "6".
            _channelList = new List<string>(TwoGhzChannels);
            _deviceAmendedList = new List<string>();
            ItsSelectedChannel = _selectedChannel = "6";
            // The command drops the Task from Start, and the button is enabled only by
            // _startButtonEnabledFlag.
            ItsStartButtonCommand = new DelegateCommand(() => Start(), () => _startButtonEnabledFlag);
            ItsStopButtonCommand = new DelegateCommand(Stop, () => _stopButtonEnabledFlag);
            ItsApplyButtonCommand = new DelegateCommand(Apply);
        }

        /// <summary>
        /// Called after MEF sets the imports, so the device lists are filled before the view first
        /// shows.
        /// </summary>
        public void OnImportsSatisfied() => RefreshDevices();

        /// <summary>
        /// The adapters (and the aggregator of them all when there are several), or why there are none. Each list is a new one,
        /// raised before the selection that the combo box would otherwise clear.
        /// </summary>
        public void RefreshDevices()
        {
            // Descriptions keep the adapter order, so an index into _fullDeviceList is the adapter
            // index Apply hands to the handler.
            _fullDeviceList = _captureHandler.ItsAdapterList.Select(a => a.ItsDescription).ToList();
            _deviceAmendedList = new List<string>(_fullDeviceList);
            ItsMultipleAirPcapFlag = _multipleAirPcapFlag = _fullDeviceList.Count > 1;
            // The extra all-adapters entry exists only with two or more adapters and never appears
            // in _fullDeviceList.
            if (_multipleAirPcapFlag)
                _deviceAmendedList.Add(ALL_ADAPTERS);
            RaisePropertyChanged("ItsDeviceAmendedList");
            ItsDeviceFullList = _fullDeviceList;
            ItsAirPcapDetectedFlag = _airpcapDetected = _fullDeviceList.Count > 0;
            ItsConfigurationAvailableFlag = _airpcapDetected;
            // The first entry is selected, or null when no adapter is present.
            ItsSelectedDevice = _selectedDevice = _deviceAmendedList.FirstOrDefault();
            ItsSelectedConfigDevice = _selectedConfigDevice = _selectedDevice;
            ItsInactiveAirPcapHeader = _inactiveAirPcapHeader = _airpcapDetected ? string.Empty : "No AirPcap adapter";
            ItsInactiveAirPcapMessage = _inactiveAirPcapMessage = _airpcapDetected ? string.Empty : "Plug in an AirPcap adapter to capture live.";
            // Start is allowed only when an adapter exists and no capture is running.
            _startButtonEnabledFlag = _airpcapDetected && !_stopButtonEnabledFlag;
            RaiseCommands();
            RaisePropertyChanged("ItsAirPcapDetectedFlag", "ItsSelectedDevice", "ItsInactiveAirPcapHeader", "ItsInactiveAirPcapMessage");
        }

        /// <summary>Hands the band's channel, the bonding and the adapter to the capture handler.</summary>
        public void Apply()
        {
            // Apply only swaps the channel list when the band changed. A channel missing from the
            // new band falls back to its first entry; going from 2.4 GHz with "6" to 5 GHz gives
            // "36".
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
            // A device not in _fullDeviceList, such as the all-adapters entry or null, gives -1,
            // which becomes adapter 0.
            _captureHandler.ItsSelectedAdapter = Math.Max(0, (_fullDeviceList ?? new List<string>()).IndexOf(ItsSelectedDevice));
            // Channel and bonding reach the handler only when it is a CaptureHandler, and
            // StartCaptureAsync reads them from there.
            if (_captureHandler is CaptureHandler handler)
            {
                handler.ItsSelectedChannel = int.Parse(_selectedChannel, CultureInfo.InvariantCulture);
                handler.ItsBondingValue = (int)_bondingValue;
            }
            // Applying clears the settings-changed flag, since the handler now holds the shown
            // values.
            ItsSettingsChangedFlag = _settingsChangedFlag = false;
            RaisePropertyChanged("ItsSelectedChannel", "ItsSettingsChangedFlag");
        }

        public Task<bool> Start()
        {
            Apply();
            _captureFile = _captureHandlerFileSaver.GetCaptureFileName();
            // Result blocks until the start finishes. For CaptureHandler the task is already
            // complete.
            bool started = _captureHandler.StartCaptureAsync(_captureFile).Result;
            // On failure nothing changes, so the Start button stays enabled and no event is
            // published.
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
            // The path exists only after a Start, and it is published so the written capture can
            // be opened.
            if (_captureFile != null)
                _eventAggregator.GetEvent<OpenFileEvent>().Publish(_captureFile);
        }

        /// <summary>
        /// Both commands re-query their CanExecute, and the stop flag's binding is refreshed.
        /// </summary>
        private void RaiseCommands()
        {
            ((DelegateCommand)ItsStartButtonCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ItsStopButtonCommand).RaiseCanExecuteChanged();
            RaisePropertyChanged("ItsStopButtonEnabledFlag");
        }

        public void Dispose()
        {
            // A capture still running when the view model is disposed is stopped through Stop, so
            // listeners still get the false event.
            if (_captureHandler.ItsCaptureActiveFlag)
                Stop();
        }
    }
}
