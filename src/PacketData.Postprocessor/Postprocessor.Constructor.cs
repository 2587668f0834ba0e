using PacketEngine.Interfaces;

namespace PacketData.Postprocessor
{
    public partial class Postprocessor
    {
        /// <summary>Progress shares, in percent: access points up to 40, packets 70, unresolved roles 90, the list 100.</summary>
        public Postprocessor(IRetriever retriever, IProgressNotifier progressNotifier)
        {
            this.retriever = retriever;
            this.progressNotifier = progressNotifier;
            this.PACKET_COLLECTION_PROGRESS_MAX = 70;
            this.PACKET_UNRESOLVED_PROGRESS_MAX = 90;
            this.PACKET_TO_LIST_PROGRESS_MAX = 100;
            // The first band is 0 to 40; each later phase sets minimum to the previous maximum
            // before raising the maximum.
            this.progress = new ProgressHandler(progressNotifier, 0, 40);
        }
    }
}
