/*
 * Builds one shared default value for each of six model types, and declares a counter, the first
 * time the class is used. The static constructor assigns every readonly field exactly once, so
 * callers reuse these instances instead of building zeroed models themselves. All members are
 * hidden from the debugger's variable views.
 */
using Microsoft.FSharp.Collections;
using PacketData.Model;
using System.Diagnostics;

internal static class DefaultModels
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly MacAddresses DefaultMacAddresses;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly FrameControlFlags DefaultFrameControlFlags;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly SequenceControl DefaultSequenceControl;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly BlockAckControl DefaultBlockAckControl;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly PlcpInfo DefaultPlcpInfo;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static readonly PacketNavigation DefaultPacketNavigation;

  /// <summary>
  /// This field is mutable and never assigned in the constructor, so it starts at zero. Every
  /// caller that changes it shares that one value.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal static int Counter;

  static DefaultModels()
  {
    DefaultModels.DefaultMacAddresses = new MacAddresses(0UL, 0UL, 0UL, 0UL);
    DefaultModels.DefaultFrameControlFlags = new FrameControlFlags(false, false, false, false, false, false, false, false);
    DefaultModels.DefaultSequenceControl = new SequenceControl(0U, 0U);
    DefaultModels.DefaultBlockAckControl = new BlockAckControl(false, false, false, 0U);
    // Arguments are positional, so their order must match the PlcpInfo constructor exactly. Every
    // one is false or zero except the single 1.
    DefaultModels.DefaultPlcpInfo = new PlcpInfo(false, false, false, false, false, 0, 0, 0, false, false, false, false, false, false, false, false, 0, 0, false, false, 0, 1, 0, false, 0, 0, 0, 0);
    // The navigation default starts with no previous packet states, using the F# empty list rather
    // than null.
    DefaultModels.DefaultPacketNavigation = new PacketNavigation(0, 0, 0, 0, 0, FSharpList<PreviousPacketState>.Empty);
  }
}
