using System;
using RalnoVan.Infrastructure.Events;

namespace Filters.Services
{
    /// <summary>The range the time chart selects (start and end time of the packets to keep).</summary>
    public class SelectedTimeRangeEvent : PubSubEvent<Tuple<DateTime, DateTime>>
    {
    }
}
