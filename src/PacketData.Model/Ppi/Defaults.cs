/*
 * Exposes the shared default PPI header as an F# module value; every read returns the single
 * instance that DefaultHeaderStore builds.
 */
using Microsoft.FSharp.Core;

namespace PacketData.Model.Ppi
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Defaults
    {
        [CompilationMapping(SourceConstructFlags.Value)]
        public static PacketData.Model.Ppi.Header defaultHeader
        {
            get
            {
                return DefaultHeaderStore.DefaultHeaderInstance;
            }
        }
    }
}
