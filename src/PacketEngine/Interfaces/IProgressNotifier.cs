/*
 * A named, prioritised sink for float progress that also exposes its current value and an active
 * flag.
 */
using System;

namespace PacketEngine.Interfaces
{
    public interface IProgressNotifier : IProgress<float>
    {
        string ItsName { get; }
        int ItsPriority { get; }
        bool ItsActiveFlag { get; set; }
        float ItsValue { get; }
    }
}
