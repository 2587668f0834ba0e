using RalnoVan.Infrastructure.Events;

namespace Filters.Services
{
    /// <summary>Asks for the current packets to be opened in Wireshark with the current filters.</summary>
    public class WiresharkExportRequestedEvent : PubSubEvent<object>
    {
    }
}
