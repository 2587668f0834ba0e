using RalnoVan.Infrastructure.Events;

namespace PacketModel
{
    /// <summary>The tree has been built from the working packets.</summary>
    public class TreeBuildCompletedEvent : PubSubEvent<TreeBuildCompletedEventArgs>
    {
    }
}
