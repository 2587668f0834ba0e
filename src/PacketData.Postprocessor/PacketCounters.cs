/*
 * Holds shared mutable counters. AccessPointConverter reads and writes Total as AccessPointCount
 * and Increment as LastBssidCount, so Increment stays 1 until a conversion overwrites it.
 */
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Enums;
using Microsoft.FSharp.Control;

internal static class PacketCounters
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int Total = 0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int Increment = 1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int Spare = 0;
}
