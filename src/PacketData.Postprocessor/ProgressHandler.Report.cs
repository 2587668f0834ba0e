using PacketEngine.Interfaces;

namespace PacketData.Postprocessor
{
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
            // Fraction is clamped to [0, 1]; e.g. minimum 20, maximum 60 and fraction 0.5 give 40.
            double percent = this.minimum + (this.maximum - this.minimum) * System.Math.Max(0.0, System.Math.Min(1.0, fraction));
            // The notifier takes a 0–1 value, so 40 is sent as 0.4f. With no notifier nothing is
            // reported.
            this.notifier?.Report((float)(percent / 100.0));
        }
    }
}
