namespace RalnoVan.WiFi.Enums
{
    /// <summary>The channel width an access point operates at.</summary>
    public enum ChannelWidthSupport
    {
        /// <summary>
        /// Twenty is the zero value, so settings with no width element report 20 MHz.
        /// </summary>
        Twenty,
        Forty,
        Eighty,
        OneSixty,
        EightyY80,
    }

    /// <summary>
    /// The authentication an access point announces; the values line up with
    /// RalnoVan.Shared.CoreWiFi.WifiSecurityModeEnum (Open, Wep, WpaPsk, Wpa, Wpa2Psk, Wpa2).
    /// </summary>
    public enum WlanAuthentication
    {
        Open = 0,
        WEP = 1,
        WPA_PreShared = 2,
        WPA_Enterprise = 3,
        WPA_2_PreShared = 4,
        WPA_2_Enterprise = 5,
    }
}
