using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace SharedVisualizationModule.Events
{
    /// <summary>Someone asks to edit the alias of this access point.</summary>
    public class EditApAliasEvent : PubSubEvent<IMacAddress>
    {
    }
}
