using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RalnoVan.Shared.CoreWiFi
{
	/// <summary>
	/// Properties are read-only, but the returned lists are mutable, so callers can change their
	/// contents.
	/// </summary>
	public interface IWiFiAccessPoint
	{
		bool Its80211bFlag { get; }

		bool Its80211gProtectionFlag { get; }

		bool Its80211nFlag { get; }

		ushort ItsBeaconInterval { get; }

		ushort ItsCapabilities { get; }

		List<byte> ItsChannelList { get; }

		string ItsDeviceName { get; }

		List<byte> ItsRawIeData { get; }

		WiFi.Interfaces.IMacAddress ItsMacAddress { get; }

		List<PhyTypeEnum> ItsObservedPhyTypes { get; }

		string ItsRadioString { get; }

		/// <summary>
		/// Exposed as a plain uint rather than WifiSecurityModeEnum.
		/// </summary>
		uint ItsSecurityModeInt { get; }

		List<string> ItsSsidList { get; }

		List<float> ItsSupportedRates { get; }

		bool ItsWpsFlag { get; }
	}
}
