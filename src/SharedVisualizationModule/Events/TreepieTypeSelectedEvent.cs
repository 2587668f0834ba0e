using Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;

namespace SharedVisualizationModule.Events
{
    /// <summary>The treepie selector chose what the treepie and the time chart measure.</summary>
    public class TreepieTypeSelectedEvent : PubSubEvent<TreepieTypeEnum>
    {
    }
}
