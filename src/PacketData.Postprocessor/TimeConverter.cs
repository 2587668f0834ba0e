/*
 * Converts unsigned millisecond and microsecond counts to seconds as doubles; dividing by 1000.0
 * keeps the fraction, so 1500 ms gives 1.5 rather than 1.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Enums;

[CompilationMapping(SourceConstructFlags.Module)]
internal static class TimeConverter
{
	internal static double MillisecondsToSeconds(uint milliseconds)
	{
		return milliseconds / 1000.0;
	}

	internal static double MillisecondsToSecondsAlt(uint milliseconds)
	{
		return milliseconds / 1000.0;
	}

	internal static double MicrosecondsToSeconds(uint microseconds)
	{
		// Divides by 1000 twice, so 2,500,000 µs gives 2.5 seconds.
		return microseconds / 1000.0 / 1000.0;
	}
}
