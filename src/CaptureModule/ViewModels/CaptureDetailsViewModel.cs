using Infrastructure;
using RalnoVan.Infrastructure.ViewModels; //for NotificationObject
using System;
using System.ComponentModel.Composition;
using System.Threading;
using Infrastructure.Constants;
using CaptureModule.Interfaces;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Infrastructure.Events;

namespace CaptureModule.ViewModels
{
    [Export]
    public partial class CaptureDetailsViewModel : RalnoVan.Infrastructure.ViewModels.NotificationObject, IDisposable
    {
        #region PrivateFields
        /// <summary>
        /// Divisor for the file size text, so 2048 bytes shows as "2 KB".
        /// </summary>
        const int BYTES_IN_ONE_KILOBYTE = 1024;
        /// <summary>
        /// MEF fills imported fields after construction. The constructor therefore does not touch
        /// _captureHandler; only Update uses it.
        /// </summary>
        [Import]
        private ICaptureHandler _captureHandler;

        [Import]
        private ILeanalyticsLogger leanalyticsLogger;

        /// <summary>
        /// Each of these holds the same text as its public counterpart; Update assigns both in one
        /// statement.
        /// </summary>
        private string _time;

        private string _badPackets;

        private string _totalPackets;

        private string _capSize;


        /// <summary>
        /// The common EventAggregator used for disconnected Events within the application.
        /// </summary>
        private readonly IEventAggregator _theEventAggregator;

        /// <summary>
        /// Handling updates from the time update event aggregation
        /// </summary>
        private SubscriptionToken _timeUpdateToken;

        /// <summary>
        /// Handles the stop capture request from the capture control view model
        /// </summary>
        private SubscriptionToken _stopCaptureToken;

        /// <summary>
        /// Handles the task of updating the details view based on the time update events
        /// </summary>
        private CancellationTokenSource _tokenSourceTimeUpdate;

        /// <summary>
        /// Handling of flagging analytics for attempted and successful capture starts
        /// </summary>
        private bool _captureInProgress;
        #endregion PrivateFields

        #region PublicProperties

        /// <summary>
        /// These raise nothing themselves; Update calls RaisePropertyChanged after setting them.
        /// </summary>
        public string ItsFileSizeString { get; set; }

        public string ItsDurationString { get; set; }

        public string ItsTotalPacketsString { get; set; }

        public string ItsBadPacketsString { get; set; }

        public bool ItsCaptureInProgressFlag { get; set; }

        #endregion ProperytsAndIndexers
    }
}
