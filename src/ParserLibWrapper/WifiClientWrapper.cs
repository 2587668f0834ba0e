/*
 * Presents one client station's address, channels, SSIDs, PHY types and supported rates through
 * read-only properties. Each list property returns the stored list itself, so a caller that
 * changes it also changes what this object reports.
 */
using System.Collections.Generic;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;

namespace ParserLibWrapper
{
    public class WifiClientWrapper : IWiFiClient
    {
        private IMacAddress _macAddress;
        private List<byte> _channelList;
        private List<string> _ssidList;
        private List<PhyTypeEnum> _observedPhyTypes;
        private List<float> _supportedRates;


        public virtual IMacAddress ItsMacAddress => _macAddress;

        public virtual List<byte> ItsChannelList => _channelList;

        public virtual List<string> ItsSsidList => _ssidList;

        public virtual List<PhyTypeEnum> ItsObservedPhyTypes => _observedPhyTypes;

        public virtual List<float> ItsSupportedRates => _supportedRates;

    }
}
