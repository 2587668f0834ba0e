using Microsoft.FSharp.Core;

namespace PacketData.Model.Enum
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [System.Serializable]
    public enum FrameType : int
    {
        ManagementFrame = 0,
        ControlFrame = 1,
        DataFrame = 2,
        None = 3,
    }
}
