using System;
using System.ComponentModel.Composition;
using System.Threading;

namespace Infrastructure.Services
{
    /// <summary>Watches how many devices of a kind are plugged in, and tells when that changes.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceMonitor : IDisposable
    {
        private Timer timer;
        private Func<int> countDevices;
        /// <summary>
        /// -1 is never a real count, so the first Check always raises DevicesChanged.
        /// </summary>
        private int lastCount = -1;

        public event EventHandler DevicesChanged;

        /// <summary>Counts the devices every interval; the first count and every change raise DevicesChanged.</summary>
        public void Start(Func<int> countDevices, TimeSpan interval)
        {
            this.countDevices = countDevices;
            // Restarting drops the old timer, so only one polls.
            timer?.Dispose();
            // The first check runs at once, on a thread-pool thread, so handlers must not assume
            // the UI thread.
            timer = new Timer(_ => Check(), null, TimeSpan.Zero, interval);
        }

        public void Check()
        {
            int count = countDevices();
            // Timer callbacks may overlap, so the new count is stored and the old one read in one
            // atomic step.
            if (Interlocked.Exchange(ref lastCount, count) != count)
                DevicesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => timer?.Dispose();
    }
}
