/*
 * Keeps the capture details text current. Each CaptureRunningEvent cancels any running refresh
 * loop. When a capture starts, a background loop calls Update about once a second until the next
 * event cancels it. One more Update always runs so the final values show after a stop. Update
 * takes the duration from a CaptureHandler (0 for any other handler), the packet counts and the
 * dump file's size, then raises change notifications for all of them.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CaptureModule.Services;
using RalnoVan.Infrastructure.Events;

namespace CaptureModule.ViewModels
{
    public partial class CaptureDetailsViewModel
    {
        [ImportingConstructor]
        public CaptureDetailsViewModel(IEventAggregator eventAggregator)
        {
            _theEventAggregator = eventAggregator;
            // The subscription token is kept so Dispose can unsubscribe.
            _timeUpdateToken = eventAggregator.GetEvent<CaptureRunningEvent>().Subscribe(running =>
            {
                // Cancelling first means a start after a start never leaves two loops running.
                _tokenSourceTimeUpdate?.Cancel();
                ItsCaptureInProgressFlag = _captureInProgress = running;
                if (running)
                {
                    _tokenSourceTimeUpdate = new CancellationTokenSource();
                    // The token is copied into a local so the loop keeps watching its own source
                    // even after _tokenSourceTimeUpdate is replaced.
                    CancellationToken token = _tokenSourceTimeUpdate.Token;
                    Task.Run(async () =>
                    {
                        while (!token.IsCancellationRequested)
                        {
                            Update();
                            // ContinueWith swallows the cancellation of Delay, so a cancel ends
                            // the loop at the next check instead of faulting the task.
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
            // For example, 90 seconds shows as "00:01:30".
            ItsDurationString = _time = TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
            ItsTotalPacketsString = _totalPackets = _captureHandler.ItsCapturedPacketCount.ToString("N0", CultureInfo.CurrentCulture);
            ItsBadPacketsString = _badPackets = _captureHandler.ItsBadPacketCount.ToString("N0", CultureInfo.CurrentCulture);
            string file = _captureHandler.ItsCaptureFileName;
            // Before the first capture, or if the file is missing, the size is 0.
            long bytes = file != null && File.Exists(file) ? new FileInfo(file).Length : 0;
            // Integer division drops any part of a kilobyte.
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
}
