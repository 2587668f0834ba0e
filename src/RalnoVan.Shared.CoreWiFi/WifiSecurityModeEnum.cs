namespace RalnoVan.Shared.CoreWiFi
{
	/// <summary>
	/// Values follow declaration order, from Open as 0 to Wpa2 as 5.
	/// </summary>
	public enum WifiSecurityModeEnum
	{
		Open,
		Wep,
		WpaPsk,
		Wpa,
		Wpa2Psk,
		Wpa2
	}
}
