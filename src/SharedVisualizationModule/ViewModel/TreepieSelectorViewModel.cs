using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.SegmentPacket.Constants;
using RalnoVan.WiFi;

using Infrastructure;
using Infrastructure.Enums;
using PacketModel.Interfaces;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Handles the treepie selector, which will allow the user to select a 
    /// avariety of radio buttons that change the treepie graph, as well
    /// as changing the values displayed on some parent active selection views as well.
    /// </summary>
    [Export]
    public partial class TreepieSelectorViewModel : NotificationObject, IDisposable
    {
        #region Constructors

        #endregion

        #region Backing fields

        /// <summary>
        /// Was the "Bytes" menu option selected on the treepie?
        /// </summary>
        private bool? itsBytesCheckedFlag;
        /// <summary>
        /// Was the "Packets" menu option selected on the treepie?
        /// </summary>
        private bool? itsPacketsCheckedFlag;
        /// <summary>
        /// Is the treepie selector shared workflow listening?
        /// </summary>
        private bool itsSelectorsEnabledFlag;
        /// <summary>
        /// Was the "Time" menu option selected on the treepie?
        /// </summary>
        private bool? itsTimeCheckedFlag;

        /// <summary>
        /// Used to get which data to visualize from treepies.
        /// </summary>
        private readonly IEventAggregator itsEventAggregator;

        /// <summary>
        /// The token that subscribes to a SelectorsEnabled busy event.
        /// </summary>
        private SubscriptionToken itsSelectorsEnabledToken;
        /// <summary>
        /// The token that subscribes to the SwitchToTab0 event.
        /// </summary>
        private SubscriptionToken itsSwitchToTab0Token;
        /// <summary>
        /// The token that subscribes to a StopListening event.
        /// </summary>
        private SubscriptionToken itsStopListeningToken;

        /// <summary>
        /// The method to execute when the bytes button is enabled.
        /// </summary>
        private ICommand itsBytesChecked;

        /// <summary>
        /// The method to execute when the packets button is enabled.
        /// </summary>
        private ICommand itsPacketsChecked;

        /// <summary>
        /// The method to execute when the time button is enabled.
        /// </summary>
        private ICommand itsTimeChecked;

        #endregion

        #region Backing Property Accessors

        /// <summary>
        /// Determines if the over time graph should be visualized in bytes.
        /// </summary>
        public bool? ItsBytesCheckedFlag
        {
            get
            {
                return itsBytesCheckedFlag;
            }
            // Notifies on every assignment, even of the same value; SetFlags assigns all three
            // flags on each selection.
            set
            {
                // Nullable; ItsSelectedType compares with true, so null counts as unchecked.
                itsBytesCheckedFlag = value;
                RaisePropertyChanged("ItsBytesCheckedFlag");
            }
        }

        /// <summary>
        ///  The method to handle the bytes button being checked.
        /// </summary>
        public ICommand ItsBytesCheckedHandler
        {
            get
            {
                return itsBytesChecked;
            }
            // Assigned once in the constructor to a command that calls Select with BytesPerSecond.
            set
            {
                itsBytesChecked = value;
                RaisePropertyChanged("ItsBytesCheckedHandler");
            }
        }

        /// <summary>
        /// Determines if the over time graph should be visualized in packets.
        /// </summary>
        public bool? ItsPacketsCheckedFlag
        {
            get
            {
                return itsPacketsCheckedFlag;
            }
            // ItsSelectedType tests this flag before the time flag, so packets wins if both are
            // true.
            set
            {
                itsPacketsCheckedFlag = value;
                RaisePropertyChanged("ItsPacketsCheckedFlag");
            }
        }

        /// <summary>
        ///  The method to handle the packets button being checked.
        /// </summary>
        public ICommand ItsPacketsCheckedHandler
        {
            get
            {
                return itsPacketsChecked;
            }
            // Assigned once in the constructor to a command that calls Select with
            // PacketsPerSecond.
            set
            {
                itsPacketsChecked = value;
                RaisePropertyChanged("ItsPacketsCheckedHandler");
            }
        }

        /// <summary>
        /// Starts false and is set true on each PacketsReady event.
        /// </summary>
        public bool ItsSelectorsEnabledFlag
        {
            get
            {
                return itsSelectorsEnabledFlag;
            }
            set
            {
                // Notifies only on a real change, so repeated PacketsReady events raise nothing
                // after the first.
                if (itsSelectorsEnabledFlag != value)
                {
                    itsSelectorsEnabledFlag = value;
                    RaisePropertyChanged("ItsSelectorsEnabledFlag");
                }
            }
        }

        /// <summary>
        /// Determines if the over time graph should be visualized in time.
        /// </summary>
        public bool? ItsTimeCheckedFlag
        {
            get
            {
                return itsTimeCheckedFlag;
            }
            // When neither packets nor time is true, ItsSelectedType falls back to BytesPerSecond,
            // whatever the bytes flag holds.
            set
            {
                itsTimeCheckedFlag = value;
                RaisePropertyChanged("ItsTimeCheckedFlag");
            }
        }

        /// <summary>
        ///  The method to handle the time button being checked.
        /// </summary>
        public ICommand ItsTimeCheckedHandler
        {
            get
            {
                return itsTimeChecked;
            }
            // Calls Select with PercentUtilization, the type whose treepie can show the air-time
            // message.
            set
            {
                itsTimeChecked = value;
                RaisePropertyChanged("ItsTimeCheckedHandler");
            }
        }

        #endregion

        #region Methods

        #endregion

        #region IDisposable implementation

        #endregion
    }
}
