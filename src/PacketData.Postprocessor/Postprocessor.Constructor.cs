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
            this.progress = new ProgressHandler(progressNotifier, 0, 40);
        }
    }

    public partial class ProgressHandler
    {
        public ProgressHandler(IProgressNotifier notifier, double minimum, double maximum)
        {
            this.notifier = notifier;
            this.minimum = minimum;
            this.maximum = maximum;
        }

        /// <summary>Reports a fraction of the current share as a fraction of the whole.</summary>
        public void Report(double fraction)
        {
            double percent = this.minimum + (this.maximum - this.minimum) * System.Math.Max(0.0, System.Math.Min(1.0, fraction));
            this.notifier?.Report((float)(percent / 100.0));
        }
    }
}
