using Infrastructure.Services;
using System.ComponentModel.Composition;

namespace CaptureModule.Services
{
    [Export]
    public class UsbDetectionServiceInitializer
    {
        private readonly DeviceMonitor itsDetectionService;
    }
}
