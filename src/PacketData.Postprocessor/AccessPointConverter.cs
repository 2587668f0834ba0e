/*
 * Converts Bssid scan records into WiFiAccessPoint models, either directly or wrapped in an F#
 * async. ToAccessPoints stores the input length in LastBssidCount and resets AccessPointCount to
 * zero. It then maps each record through ToAccessPoint, which adds one to AccessPointCount per
 * record. Both counters live in PacketCounters statics, so overlapping conversions share them.
 * When information-element bytes are present, they are parsed for security mode and supported
 * rates.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using PacketEngine;

[CompilationMapping(SourceConstructFlags.Module)]
internal static class AccessPointConverter
{
	[CompilationMapping(SourceConstructFlags.Value)]
	internal static int AccessPointCount
	{
		get
		{
			return PacketCounters.Total;
		}
		set
		{
			PacketCounters.Total = value;
		}
	}

	[CompilationMapping(SourceConstructFlags.Value)]
	internal static int LastBssidCount
	{
		get
		{
			return PacketCounters.Increment;
		}
		set
		{
			PacketCounters.Increment = value;
		}
	}

	internal static void IncrementAccessPointCount()
	{
		AccessPointConverter.AccessPointCount++;
	}

	internal static List<float> ToFloatList(List<double> values)
	{
		List<float> result = new List<float>();
		// Copies the input into an F# list, narrows each double to float, then appends the results
		// to result in their original order; for example, 5.5 becomes 5.5f.
		ListModule.Iterate<float>(new FloatCollector(result), ListModule.Map<double, float>(new DoubleToFloat(), SeqModule.ToList<double>(values)));
		return result;
	}

	internal static WiFiAccessPoint ToAccessPoint(Bssid bssid)
	{
		WiFiAccessPoint result = new WiFiAccessPoint();
		result.ItsWpsFlag = bssid.ItsWpsFlag;
		result.Its80211gProtectionFlag = bssid.ItsGProtectionFlag;
		result.ItsChannelList = new List<byte>();
		// Convert.ToByte throws OverflowException if the channel value does not fit in 0–255.
		result.ItsChannelList.Add(Convert.ToByte(bssid.ItsChannel));
		result.ItsDeviceName = bssid.ItsDeviceName;
		result.ItsMacAddress = new MacAddress((ulong)bssid.ItsBssid);
		result.ItsSsidList = new List<string>();
		result.ItsSsidList.Add(bssid.ItsEssid);
		// Null IE bytes give an empty raw list and leave the security mode and supported rates at
		// their defaults.
		if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<byte[]>(bssid.ItsInformationElementBytes, null))
		{
			result.ItsRawIeData = new List<byte>();
		}
		else
		{
			result.ItsRawIeData = bssid.ItsInformationElementBytes.ToList<byte>();
			PhyTypeSettings phyTypeSettings = IEParser.Parse(bssid.ItsInformationElementBytes);
			result.ItsSecurityModeInt = Convert.ToUInt32(phyTypeSettings.ItsSecurityAuthentication);
			result.ItsSupportedRates = ToFloatList(phyTypeSettings.ItsSupportedRates);
		}
		// These properties cannot be derived from a Bssid, so they get fixed empty or false
		// values.
		result.Its80211bFlag = false;
		result.Its80211nFlag = false;
		result.ItsBeaconInterval = 0;
		result.ItsCapabilities = 0;
		result.ItsObservedPhyTypes = new List<PhyTypeEnum>();
		result.ItsClients = new List<WiFiClient>();
		result.ItsRadioString = string.Empty;
		// Counts each converted record; ToAccessPoints zeroes the count first, so after converting
		// three records it reads 3.
		AccessPointConverter.AccessPointCount++;
		return result;
	}

	internal static FSharpList<WiFiAccessPoint> ToAccessPoints(FSharpList<Bssid> bssids)
	{
		// Records how many records this run will convert before the per-record increments begin.
		AccessPointConverter.LastBssidCount = bssids.Length;
		AccessPointConverter.AccessPointCount = 0;
		return ListModule.Map<Bssid, WiFiAccessPoint>(new BssidToAccessPoint(), bssids);
	}

	internal static FSharpAsync<FSharpList<WiFiAccessPoint>> ToAccessPointsAsync(FSharpList<Bssid> bssids)
	{
		// Delay postpones the conversion, including the counter reset, until the async is run, and
		// repeats it on every run.
		return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpList<WiFiAccessPoint>>(new AccessPointsAsyncLoader(bssids));
	}

	[Serializable]
	internal class FloatCollector : FSharpFunc<float, Unit>
	{
		public List<float> @out;

		internal FloatCollector(List<float> @out)
		{
			this.@out = @out;
		}

		public override Unit Invoke(float n)
		{
			this.@out.Add(n);
			// null is how F# represents the unit value.
			return null;
		}
	}

	[Serializable]
	internal class DoubleToFloat : FSharpFunc<double, float>
	{
		internal DoubleToFloat()
		{
		}

		public override float Invoke(double n)
		{
			return (float)n;
		}
	}

	[Serializable]
	internal class BssidToAccessPoint : FSharpFunc<Bssid, WiFiAccessPoint>
	{
		internal BssidToAccessPoint()
		{
		}

		public override WiFiAccessPoint Invoke(Bssid bssid)
		{
			return AccessPointConverter.ToAccessPoint(bssid);
		}
	}

	[Serializable]
	internal class AccessPointsAsyncLoader : FSharpFunc<Unit, FSharpAsync<FSharpList<WiFiAccessPoint>>>
	{
		public FSharpList<Bssid> bssidList;

		internal AccessPointsAsyncLoader(FSharpList<Bssid> bssidList)
		{
			this.bssidList = bssidList;
		}

		public override FSharpAsync<FSharpList<WiFiAccessPoint>> Invoke(Unit unitVar)
		{
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpList<WiFiAccessPoint>>(AccessPointConverter.ToAccessPoints(this.bssidList));
		}
	}
}
