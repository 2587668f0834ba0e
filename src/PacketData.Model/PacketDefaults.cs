/*
 * Re-exposes the default values kept in DefaultModels under PacketDefaults for code in this
 * assembly. Each getter reads the matching DefaultModels member on every access and adds no logic
 * or caching of its own.
 */
using Microsoft.FSharp.Core;
using PacketData.Model;

/// <summary>
/// The Module mapping marks this static class as an F# module, and each Value mapping marks a
/// property as a module-level value.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
internal static class PacketDefaults
{
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static MacAddresses DefaultMacAddresses
    {
        get { return DefaultModels.DefaultMacAddresses; }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FrameControlFlags DefaultFrameControlFlags
    {
        get { return DefaultModels.DefaultFrameControlFlags; }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static SequenceControl DefaultSequenceControl
    {
        get { return DefaultModels.DefaultSequenceControl; }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static BlockAckControl DefaultBlockAckControl
    {
        get { return DefaultModels.DefaultBlockAckControl; }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static PlcpInfo DefaultPlcpInfo
    {
        get { return DefaultModels.DefaultPlcpInfo; }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static PacketNavigation DefaultPacketNavigation
    {
        get { return DefaultModels.DefaultPacketNavigation; }
    }
}
