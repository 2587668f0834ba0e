using Microsoft.FSharp.Core;

namespace PacketData.Model.Enum
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [System.Serializable]
    public enum PhyType : int
    {
        Ieee80211a = 1,
        Ieee80211b = 2,
        Ieee80211g = 4,
        Ieee80211n = 8,
        Ac = 16,
        Unknown = 32,
    }
}
