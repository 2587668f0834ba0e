/*
 * Wraps a ProgressNotifier: its name and priority are copied at construction, and each progress
 * value is passed straight to it.
 */
using Infrastructure.ViewModels;

namespace PacketModel
{
    public partial class FsharpProgressNotifier
    {
        public FsharpProgressNotifier(ProgressNotifier progressNotifier)
        {
            itsProgressNotifier = progressNotifier;
            ItsName = progressNotifier.ItsName;
            ItsPriority = progressNotifier.ItsPriority;
        }

        public void Report(float value) => itsProgressNotifier.Report(value);
    }
}
