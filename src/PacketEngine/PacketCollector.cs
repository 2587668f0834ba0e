using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using PacketData.Model;
using PacketEngine.Interfaces;

namespace PacketEngine
{
    /// <summary>
    /// This class is expected to run as the calling thread of a Task for asynchronous use,
    /// however it can be used synchronously if calling method enters the read lock first.
    /// </summary>
    [Export]
    public partial class PacketCollector : IPacketCollector, IDisposable
    {
        #region Packet database (enumeration performance)

        /// <summary>
        /// The number of packets represented by the file.
        /// 
        /// It is used for progress reporting, so it should be as accurate as possible.
        /// </summary>
        private ulong    mNumPackets = 0;

        /// <summary>
        /// Flag for whether or not packets are currently being captured.
        /// </summary>
        internal bool IsCapturing { get; set; }

        internal ulong PacketCount => mNumPackets;

        /// <summary>
        /// Flag to indicate whether to overwrite packets and bssids.
        /// </summary>
        private bool    mAppendData = false;

        #region Database-related members

        private DatabaseSession    mDatabaseSession;

        #endregion
        #region Cancellation-related members

        /// <summary>
        /// Flag for cancellation requests.
        /// </summary>
        private readonly CancellationTokenSource mCancellationTokenSource = new CancellationTokenSource();

        #endregion
        #region Other members

        private readonly IProgressNotifier mProgressNotifier;
        private          bool              mProgressReportOnEveryTick;
        #endregion

        public void Dispose()
        {
            mCancellationTokenSource.Dispose();
            mDatabaseSession?.Dispose();
        }
    }

    #endregion
}
