using PacketModel;
using RalnoVan.Infrastructure.Events;

namespace SharedVisualizationModule.Events
{
    /// <summary>The treepie went to another node (drill down or up); payload: the node it shows now.</summary>
    public class TreepieCurrentNodeChangedEvent : PubSubEvent<Node>
    {
    }
}
