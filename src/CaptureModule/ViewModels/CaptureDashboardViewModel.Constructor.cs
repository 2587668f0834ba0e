/*
 * Sets the Capture tab's title and its "_capture" tag, which the module uses as the crash-recovery
 * fallback.
 */
namespace CaptureModule.ViewModels
{
    public partial class CaptureDashboardViewModel
    {
        public CaptureDashboardViewModel()
        {
            _title = "Capture";
            ItsTabTag = "_capture";
            ItsCanBecomeActiveFlag = true;
        }
    }
}
