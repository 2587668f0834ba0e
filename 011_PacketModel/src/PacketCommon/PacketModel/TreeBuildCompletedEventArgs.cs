namespace PacketModel
{
    public class TreeBuildCompletedEventArgs
    {
        public Node ItsEssidNode { get; set; }
        public Node ItsRadioNode { get; set; }
    }
}
