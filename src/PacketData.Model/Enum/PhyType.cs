/*
 * Each physical-layer kind gets a distinct power of two, Unknown included, though no Flags
 * attribute is applied.
 */
using Microsoft.FSharp.Core;

namespace PacketData.Model.Enum
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [System.Serializable]
    public enum PhyType : int
    {
        A = 1,
        B = 2,
        G = 4,
        N = 8,
        Ac = 16,
        Unknown = 32,
    }
}
