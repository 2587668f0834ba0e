/*
 * Names the four frame categories by integer codes 0 through 3, with Reserved taking 3.
 */
using Microsoft.FSharp.Core;

namespace PacketData.Model.Enum
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [System.Serializable]
    public enum FrameType : int
    {
        Management = 0,
        Control = 1,
        Data = 2,
        Reserved = 3,
    }
}
