using Infrastructure.Enums;
using PacketModel;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace SharedVisualizationModule.Events
{
    /// <summary>The treepie selector chose what the treepie and the time chart measure.</summary>
    public class TreepieTypeSelectedEvent : PubSubEvent<TreepieTypeEnum>
    {
    }

    /// <summary>The treepie went to another node (drill down or up); payload: the node it shows now.</summary>
    public class TreepieCurrentNodeChangedEvent : PubSubEvent<Node>
    {
    }

    /// <summary>Someone asks to edit the alias of this access point.</summary>
    public class EditApAliasEvent : PubSubEvent<IMacAddress>
    {
    }
}
