/*
 * Shared static state: a Unix epoch reference built with unspecified DateTimeKind, a list of
 * pending OutPacket values that starts empty, and sequence counters starting at 0 and 1.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using PacketEngine;

internal static class PacketGlobals
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static FSharpList<OutPacket> PendingPackets = ListModule.Empty<OutPacket>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int Sequence = 0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int SequenceStart = 1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int Marker;
}
