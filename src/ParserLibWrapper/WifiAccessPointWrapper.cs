/*
 * Presents one access point's observed details (address, channels, SSIDs, raw information-element
 * bytes, capability flags, security mode, PHY types and supported rates) through read-only
 * properties that return private fields. The beacon interval and capabilities are the only members
 * callers can set.
 */
using System.Collections.Generic;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;

namespace ParserLibWrapper
{
    public class WifiAccessPointWrapper : IWiFiAccessPoint
    {
        private IMacAddress _macAddress;
        private List<byte> _channelList;
        private List<byte> _rawIeData;
        private List<string> _ssidList;
        private ushort _beaconInterval;
        private ushort _capabilities;
        private bool _80211bFlag;
        private bool _80211nFlag;
        private bool _80211gProtectionFlag;
        private bool _wpsFlag;
        private uint _securityMode;
        private List<PhyTypeEnum> _observedPhyTypes;
        private List<float> _supportedRates;

        public virtual IMacAddress ItsMacAddress => _macAddress;

        /// <summary>
        /// Returns the stored list itself, not a copy, so any change a caller makes shows up
        /// through this object; the same holds for every list property here.
        /// </summary>
        public virtual List<byte> ItsChannelList => _channelList;

        public virtual List<byte> ItsRawIeData => _rawIeData;

        public virtual List<string> ItsSsidList => _ssidList;

        public virtual bool Its80211bFlag => _80211bFlag;

        public virtual bool Its80211nFlag => _80211nFlag;

        public virtual bool Its80211gProtectionFlag => _80211gProtectionFlag;

        public virtual bool ItsWpsFlag => _wpsFlag;

        public virtual uint ItsSecurityModeInt => _securityMode;

        /// <summary>
        /// Keeps its value in the property itself, not in the similarly named field, and can be set
        /// by callers, as ItsCapabilities can.
        /// </summary>
        public virtual ushort ItsBeaconInterval { get; set; }

        public virtual ushort ItsCapabilities { get; set; }

        public virtual List<PhyTypeEnum> ItsObservedPhyTypes => _observedPhyTypes;

        public virtual List<float> ItsSupportedRates => _supportedRates;

        /// <summary>
        /// Always an empty string here, as is ItsDeviceName.
        /// </summary>
        public virtual string ItsRadioString => "";

        public virtual string ItsDeviceName => "";
    }
}
