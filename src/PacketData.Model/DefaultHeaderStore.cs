/*
 * Holds one shared default PPI header, which the static constructor builds once, plus a static
 * Sequence field that starts at 0.
 */
using System.Diagnostics;

internal static class DefaultHeaderStore
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly PacketData.Model.Ppi.Header DefaultHeaderInstance;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int Sequence;

    static DefaultHeaderStore() {
        DefaultHeaderStore.DefaultHeaderInstance = new PacketData.Model.Ppi.Header(0, false, 0, 0u, true, true, 0, 1, -50, -50, false, false, false, false, false, false, false, false);
    }
}
