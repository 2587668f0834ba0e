using RalnoVan.Infrastructure.Events;

namespace CaptureModule
{
    /// <summary>A live capture started (true) or stopped (false).</summary>
    public class CaptureRunningEvent : PubSubEvent<bool>
    {
    }
}
