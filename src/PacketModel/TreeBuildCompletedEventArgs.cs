/*
 * Event arguments carrying an ESSID node and a radio node.
 */
namespace PacketModel
{
    public class TreeBuildCompletedEventArgs : System.EventArgs
    {
        public Node ItsEssidNode { get; set; }
        public Node ItsRadioNode { get; set; }
    }
}
