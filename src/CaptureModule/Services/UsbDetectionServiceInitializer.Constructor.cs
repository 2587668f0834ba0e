/*
 * Keeps the adapter list current. On each DevicesChanged event it refreshes the capture handler's
 * list and then, on the UI thread, the controls' device lists. The monitor is started with a
 * function that counts adapters (zero without the driver) and a two-second interval.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Capture;

namespace CaptureModule.Services
{
    /// <summary>Refreshes the adapter list, and the capture controls' devices, whenever an adapter is plugged in or out.</summary>
    public partial class UsbDetectionServiceInitializer
    {
        [ImportingConstructor]
        public UsbDetectionServiceInitializer(Infrastructure.Services.DeviceMonitor deviceMonitor, CaptureHandler captureHandler, ViewModels.CaptureControlViewModel controls)
        {
            itsDetectionService = deviceMonitor;
            // The handler is attached before Start, so a change seen by the first check is not
            // missed.
            deviceMonitor.DevicesChanged += (sender, args) =>
            {
                captureHandler.RefreshAdapterList();
                // RefreshDevices raises property changes and command changes for bound controls,
                // so it runs on the UI thread.
                RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(controls.RefreshDevices);
            };
            deviceMonitor.Start(() => AirpcapDevice.DriverPresent() ? AirpcapDevice.GetDevices().Count : 0, TimeSpan.FromSeconds(2));
        }
    }
}
