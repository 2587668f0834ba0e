using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RalnoVan.Shared.CoreWiFi
{
	/// <summary>
	/// Shares member names with IWiFiAccessPoint, but neither interface inherits from the other.
	/// </summary>
	public interface IWiFiClient
	{
		List<byte> ItsChannelList { get; }

		WiFi.Interfaces.IMacAddress ItsMacAddress { get; }

		List<PhyTypeEnum> ItsObservedPhyTypes { get; }

		List<string> ItsSsidList { get; }

		List<float> ItsSupportedRates { get; }
	}
}
