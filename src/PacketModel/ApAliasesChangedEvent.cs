using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;

namespace PacketModel
{
    /// <summary>The access-point aliases changed (payload: BSSID → alias).</summary>
    public class ApAliasesChangedEvent : PubSubEvent<Dictionary<ulong, string>>
    {
    }
}
