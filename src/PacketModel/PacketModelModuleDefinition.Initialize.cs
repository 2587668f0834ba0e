namespace PacketModel
{
    public partial class PacketModelModuleDefinition
    {
        /// <summary>Importing the parser and the tree has created them; the parser listens for File → Open.</summary>
        public void Initialize()
        {
        }
    }
}
