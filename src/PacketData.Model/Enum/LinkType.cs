/*
 * Gives capture link types their integer codes; the members are listed out of numeric order.
 */
using Microsoft.FSharp.Core;

namespace PacketData.Model.Enum
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [System.Serializable]
    public enum LinkType : int
    {
        Ethernet = 1,
        Ppi = 192,
        Prism = 119,
        RadioTap = 127,
        Ieee80211 = 105,
    }
}
