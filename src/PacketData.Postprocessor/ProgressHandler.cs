/*
 * Partial class holding a progress notifier together with minimum and maximum values that bound
 * the range of progress being reported.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Enums;
using Microsoft.FSharp.Control;
using PacketEngine.Interfaces;

namespace PacketData.Postprocessor
{
	[CompilationMapping(SourceConstructFlags.ObjectType)]
	[AllowNullLiteral]
	[Serializable]
	public partial class ProgressHandler
	{
		internal IProgressNotifier notifier;

		internal double minimum;

		internal double maximum;
	}
}
