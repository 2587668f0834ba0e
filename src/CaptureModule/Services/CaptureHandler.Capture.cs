/*
 * Runs a live AirPcap capture on two background threads. The capture thread reads frames, writes
 * each one to the dump file and queues a byte copy under _lock. The analysis thread dequeues the
 * copies and counts them. StopCapture cancels capture first and analysis second, so every queued
 * frame is counted before the dump and the adapter close. While a capture runs, the duration is
 * computed from _captureStart; afterwards it is the value frozen at stop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Services;
using RalnoVan.Capture;

namespace CaptureModule.Services
{
    public partial class CaptureHandler
    {
        /// <summary>
        /// Bit 0x10 of the radiotap Flags field says the 802.11 frame ends with its 4-byte FCS.
        /// </summary>
        private const int RadiotapFlagsFcsAtEnd = 0x10;
        private AirpcapDevice _device;
        private IntPtr _dumper;
        private Thread _captureThread;
        private Thread _analysisThread;
        private DateTime _captureStart;

        public CaptureHandler()
        {
            _lock = new object();
            _packetStreamForProcessing = new Queue<byte[]>();
            // Channel 6 matches the "6" the control view model starts with.
            _selectedChannel = 6;
            ItsSelectedChannel = 6;
            // Filling the list here lets StartCaptureAsync and the view model's RefreshDevices
            // work before any device change is reported.
            RefreshAdapterList();
        }

        /// <summary>How long the capture has run, in seconds.</summary>
        public int ItsCaptureDuration => _isCaptureActive ? (int)(DateTime.UtcNow - _captureStart).TotalSeconds : _captureDuration;

        /// <summary>The AirPcap adapters plugged in now (none without the driver).</summary>
        public void RefreshAdapterList()
        {
            // Without the driver the list is empty, so StartCaptureAsync returns false and the
            // controls show no adapter.
            _airpcapAdapterList = AirpcapDevice.DriverPresent() ? AirpcapDevice.GetDevices() : new List<AirpcapDevice>();
        }

        /// <summary>
        /// Opens the selected adapter on the selected channel and bonding, then captures to the file on a capture thread
        /// while an analysis thread counts the frames. False when a capture runs already or there is no adapter.
        /// </summary>
        public Task<bool> StartCaptureAsync(string filename)
        {
            if (_isCaptureActive || _airpcapAdapterList.Count == 0)
                return Task.FromResult(false);
            // The index is clamped into the list. With two adapters, 5 becomes 1 and -1 becomes 0.
            _selectedAdapter = Math.Max(0, Math.Min(ItsSelectedAdapter, _airpcapAdapterList.Count - 1));
            _selectedChannel = ItsSelectedChannel;
            _device = _airpcapAdapterList[_selectedAdapter];
            _device.Open();
            _device.SetChannel((uint)_selectedChannel, (ChannelBondValuesEnum)ItsBondingValue);
            _dumper = _device.OpenDump(filename);
            // If the dump could not open, the adapter is closed again and nothing else changes.
            if (_dumper == IntPtr.Zero)
            {
                _device.Close();
                return Task.FromResult(false);
            }
            // Every name field gets the same path, and CaptureDetailsViewModel reads
            // ItsCaptureFileName for the file size.
            captureFilename = capFileName = ItsCaptureFileName = ItsFilename = filename;
            // Counters restart at zero for each capture, together with the public copies on the
            // next line.
            _totalPacketCount = _totalBadPacketsCaptured = _retryCount = mgmtCount = ctrlCount = dataCount = 0;
            ItsCapturedPacketCount = ItsBadPacketCount = ItsRetryCount = ItsManagementPacketCount = ItsControlPacketCount = ItsDataPacketCount = 0;
            _packetStreamForProcessing.Clear();
            _durationReset = true;
            _captureStart = DateTime.UtcNow;
            // Two token sources let the capture thread stop while the analysis thread keeps
            // draining the queue.
            _tokenSourceCapture = new CancellationTokenSource();
            _tokenSource = new CancellationTokenSource();
            _isCaptureActive = true;
            // Background threads do not keep the process alive if a capture is still running at
            // exit.
            _captureThread = new Thread(() => Capture(_tokenSourceCapture.Token)) { IsBackground = true, Name = "AirPcap capture" };
            _analysisThread = new Thread(() => Analyze(_tokenSource.Token)) { IsBackground = true, Name = "AirPcap analysis" };
            _captureThread.Start();
            _analysisThread.Start();
            // All the work is done synchronously, so the returned task is already complete.
            return Task.FromResult(true);
        }

        private void Capture(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // When the wait times out or ReadPacket does not return 1, the loop goes round and
                // checks the token again, so cancellation is noticed between waits.
                if (!_device.WaitForPackets(100) || _device.ReadPacket(out IntPtr header, out IntPtr data) != 1)
                    continue;
                // The frame is written to the file first, and only the managed copy goes to the
                // queue for counting.
                AirpcapDevice.Dump(_dumper, header, data);
                byte[] frame = AirpcapDevice.CopyPacket(header, data);
                // Queue<T> is not thread-safe, so Enqueue here and Dequeue in Analyze share _lock.
                lock (_lock)
                {
                    _packetStreamForProcessing.Enqueue(frame);
                    ItsCapturedPacketCount = ++_totalPacketCount;
                }
            }
            // Flushing after the loop makes the file complete before StopCapture closes the dump.
            AirpcapDevice.FlushDump(_dumper);
        }

        private void Analyze(CancellationToken token)
        {
            // The loop returns only when the queue is empty and cancellation has been requested,
            // so frames queued before the stop are still counted.
            while (true)
            {
                byte[] frame = null;
                lock (_lock)
                {
                    if (_packetStreamForProcessing.Count > 0)
                        frame = _packetStreamForProcessing.Dequeue();
                }
                if (frame != null)
                    Count(frame);
                else if (token.IsCancellationRequested)
                    return;
                else
                    Thread.Sleep(10);
            }
        }

        /// <summary>Counts one radiotap frame: bad when its FCS does not match, then by type, and retries.</summary>
        internal void Count(byte[] frame)
        {
            // Anything shorter than the fixed radiotap header (version, pad, 2-byte length, 4-byte
            // present word) is ignored.
            if (frame.Length < 8)
                return;
            // The header length is little-endian in bytes 2 and 3. For example, 0x12 and 0x00 give
            // 18.
            int radiotapLength = frame[2] | (frame[3] << 8);
            uint present = BitConverter.ToUInt32(frame, 4);
            int flagsOffset = 8;
            // While bit 31 of a present word is set, another present word follows. With one
            // extension word, the loop reads offset 8 and leaves flagsOffset at 12. Without one,
            // flagsOffset stays 8.
            for (uint word = present; (word & 0x80000000u) != 0 && flagsOffset + 4 <= radiotapLength; flagsOffset += 4)
                word = BitConverter.ToUInt32(frame, flagsOffset);
            // When TSFT (bit 0) is present, its 8-byte field is aligned to 8 and skipped. 12
            // rounds to 16, then becomes 24. 8 becomes 16.
            if ((present & 0x1) != 0)
                flagsOffset = (flagsOffset + 7) / 8 * 8 + 8;
            // Bit 1 means a Flags byte is present at flagsOffset, and it is read only if it lies
            // inside the header.
            bool fcsAtEnd = (present & 0x2) != 0 && flagsOffset < radiotapLength && (frame[flagsOffset] & RadiotapFlagsFcsAtEnd) != 0;
            int length = frame.Length - radiotapLength;
            // At least the 2-byte frame control must follow the header.
            if (length < 2)
                return;
            // The CRC covers the 802.11 bytes without the last four, which hold the FCS. A frame
            // that fails is counted only as bad, not by type or retry.
            if (fcsAtEnd && length >= 4 && Crc32.Compute(frame, radiotapLength, length - 4) != BitConverter.ToUInt32(frame, frame.Length - 4))
            {
                ItsBadPacketCount = ++_totalBadPacketsCaptured;
                return;
            }
            // The type is bits 2-3 of the first frame-control byte; 0x08 gives 2. A value that
            // matches none of the three cases is left uncounted.
            byte control = frame[radiotapLength], flags = frame[radiotapLength + 1];
            switch ((IEEE80211FrameTypeEnumeration)((control >> 2) & 0x3))
            {
                case IEEE80211FrameTypeEnumeration.Management: ItsManagementPacketCount = ++mgmtCount; break;
                case IEEE80211FrameTypeEnumeration.Control: ItsControlPacketCount = ++ctrlCount; break;
                case IEEE80211FrameTypeEnumeration.Data: ItsDataPacketCount = ++dataCount; break;
            }
            // Bit 0x08 of the second frame-control byte is the 802.11 Retry flag, counted for
            // every frame type.
            if ((flags & 0x08) != 0)
                ItsRetryCount = ++_retryCount;
        }

        /// <summary>Stops both threads once the frames captured so far are counted, and closes the file and the adapter.</summary>
        public void StopCapture()
        {
            // Stopping when nothing runs does nothing, so Cleanup and a repeated Stop are
            // harmless.
            if (!_isCaptureActive)
                return;
            // The capture thread is joined before analysis is cancelled, so no frame is queued
            // after Analyze may return.
            _tokenSourceCapture.Cancel();
            _captureThread.Join();
            _tokenSource.Cancel();
            _analysisThread.Join();
            AirpcapDevice.CloseDump(_dumper);
            _dumper = IntPtr.Zero;
            _device.Close();
            // The duration is frozen here, and ItsCaptureDuration reports it once _isCaptureActive
            // is false.
            _captureDuration = (int)(DateTime.UtcNow - _captureStart).TotalSeconds;
            _durationReset = false;
            _isCaptureActive = false;
        }

        /// <summary>
        /// Cleanup stops any capture and empties the adapter list, so a refresh is needed before
        /// another start.
        /// </summary>
        public void Cleanup()
        {
            StopCapture();
            _airpcapAdapterList.Clear();
        }
    }
}
