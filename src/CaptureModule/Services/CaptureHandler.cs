using CaptureModule.Interfaces;
using RalnoVan.Capture;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;

namespace CaptureModule.Services
{
    /// <summary>
    /// Handles the capture and passes packets to the packet handler and to the storage medium if necessary
    /// </summary>
    [Export(typeof(ICaptureHandler))]
    [Export(typeof(CaptureHandler))]
    public partial class CaptureHandler : ICaptureHandler
    {
        #region Constructors and Finalizers

        #endregion Constructors and Finalizers

        #region Properties and Indexers

        /// <summary>
        /// The field is replaced by RefreshAdapterList, so a caller holding this list keeps the old
        /// one.
        /// </summary>
        public List<AirpcapDevice> ItsAdapterList => _airpcapAdapterList;

        /// <summary>
        /// Written by the analysis thread while a capture runs.
        /// </summary>
        public int ItsBadPacketCount { get; private set; }

        /// <summary>
        /// Cast to ChannelBondValuesEnum when a capture starts.
        /// </summary>
        public int ItsBondingValue { get; set; }

        /// <summary>
        /// True from a successful StartCaptureAsync until StopCapture.
        /// </summary>
        public bool ItsCaptureActiveFlag => _isCaptureActive;

        /// <summary>
        /// Set under _lock by the capture thread, one per frame read.
        /// </summary>
        public int ItsCapturedPacketCount { get; private set; }
        public string ItsCaptureFileName { get; set; }
        public int ItsControlPacketCount { get; set; }
        public int ItsDataPacketCount { get; set; }
        public int ItsManagementPacketCount { get; set; }
        /// <summary>
        /// The queue the capture and analysis threads pass frames through, under a private lock.
        /// </summary>
        public Queue<byte[]> ItsPacketStream => _packetStreamForProcessing;
        public int ItsRetryCount { get; set; }
        /// <summary>
        /// Index into ItsAdapterList. It is clamped to the list when a capture starts.
        /// </summary>
        public int ItsSelectedAdapter { get; set; }
        /// <summary>
        /// Read only when a capture starts, so a change during a capture does not retune the
        /// adapter.
        /// </summary>
        public int ItsSelectedChannel { get; set; }
        public string ItsFilename { get; set; }

        #endregion Properties and Indexers

        #region Fields

        /// <summary>
        /// An object that can be shared for locks
        /// </summary>
        private readonly object _lock;

        /// <summary>
        /// Multiple Device nmber to determine if in aggregator or not.
        /// </summary>
        private readonly bool _multipleDeviceNumber;

        /// <summary>
        /// Cancellation token for ending packet analysis thread
        /// </summary>
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// Cancellation token for ending capture thread
        /// </summary>
        private CancellationTokenSource _tokenSourceCapture;

        /// <summary>
        /// A list of Airpcap Adapters
        /// </summary>
        private List<RalnoVan.Capture.AirpcapDevice> _airpcapAdapterList;

        /// <summary>
        /// The number of bad packets received
        /// </summary>
        private int _totalBadPacketsCaptured;

        /// <summary>
        /// the total count of the capure packets
        /// </summary>
        private int _totalPacketCount;

        /// <summary>
        /// The amount of time the capture has been going for
        /// </summary>
        private int _captureDuration;

        /// <summary>
        /// Whether the duration has been reset or not
        /// </summary>
        private bool _durationReset;

        /// <summary>
        /// Whether or not there is a capture currently
        /// </summary>
        private bool _isCaptureActive;

        /// <summary>
        /// A queue of packets that have been captured
        /// </summary>
        private Queue<byte[]> _packetStreamForProcessing;

        /// <summary>
        /// The current number of retries
        /// </summary>
        private int _retryCount;

        /// <summary>
        /// The selected Adapter's index
        /// </summary>
        private int _selectedAdapter;

        /// <summary>
        /// The selected channel
        /// </summary>
        private int _selectedChannel;

        /// <summary>
        /// The name of the capture file
        /// </summary>
        private string capFileName;
        /// <summary>
        /// Per-type counts: they are zeroed at each start, incremented only by the analysis thread,
        /// and mirrored to the public properties.
        /// </summary>
        private int mgmtCount;
        private int ctrlCount;

        /// <summary>
        /// Counts data frames the same way.
        /// </summary>
        private int dataCount;
        /// <summary>
        /// The name of the file to save capture
        /// </summary>
        private string captureFilename;

        #endregion Fields
    }
}
