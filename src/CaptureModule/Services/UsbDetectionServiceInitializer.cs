/*
 * Exported through MEF, this initializer keeps one read-only DeviceMonitor instance.
 */
using Infrastructure.Services;
using System.ComponentModel.Composition;

namespace CaptureModule.Services
{
    [Export]
    public partial class UsbDetectionServiceInitializer
    {
        private readonly DeviceMonitor itsDetectionService;
    }
}
