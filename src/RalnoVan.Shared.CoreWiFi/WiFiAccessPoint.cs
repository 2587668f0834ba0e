/*
 * Holds what has been recorded about one WiFi access point, mostly as plain get/set properties
 * over private backing fields, so values are stored and returned exactly as assigned, with no
 * validation. Two properties are worked out on every read instead of being stored: ItsChannels
 * converts the byte channel list through the shared static ChannelConverter, and ItsSecurityMode
 * reads the stored unsigned integer as a WifiSecurityModeEnum. List properties return and accept
 * the list references themselves, so a caller that changes a returned list changes this object's
 * state. Clients are kept as WiFiClient objects, which expose the same channel conversion pattern.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.ViewModel;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Shared.CoreWiFi
{
    /// <summary>
    /// Represents a WiFi Access Point based upon the IWiFiAccessPoint interface
    /// </summary>
    public partial class WiFiAccessPoint : NotificationObject, IWiFiAccessPoint
    {
        #region Fields

        // ReSharper disable InconsistentNaming
        private List<int> itsChannels;
        private bool itsChannelsObservableFlag;
        private List<float> itsSupportedRates;
        private string itsRadioString;
        private bool its80211bFlag;
        private bool its80211gProtectionFlag;
        private bool itsWpsFlag;
        /// <summary>
        /// Kept as the 16-bit unsigned value given to the setter; no unit conversion is applied
        /// here.
        /// </summary>
        private ushort itsBeaconInterval;
        /// <summary>
        /// Kept as one raw 16-bit value; this class does not split it into separate capability
        /// flags.
        /// </summary>
        private ushort itsCapabilities;
        /// <summary>
        /// Channel numbers as raw bytes; ItsChannels is derived from this list on each read, so
        /// this is the list to assign.
        /// </summary>
        private List<byte> itsChannelList;
        /// <summary>
        /// Holds the information element bytes exactly as supplied by the setter; nothing in this
        /// class parses them.
        /// </summary>
        private List<byte> itsRawIeData;
        /// <summary>
        /// Filled only by callers through ItsClients; each WiFiClient carries its own channel list
        /// and converter.
        /// </summary>
        private List<WiFiClient> itsClients;
        private IMacAddress itsMacAddress;
        private List<PhyTypeEnum> itsObservedPhyTypes;
        private string itsDeviceName;
        /// <summary>
        /// Stored as an unsigned integer and only cast to WifiSecurityModeEnum when ItsSecurityMode
        /// is read, so values with no matching enum member are kept unchanged.
        /// </summary>
        private uint itsSecurityModeInt;
        private List<string> itsSsidList;
        private bool itsIsSsidFlag;
        /// <summary>
        /// Static, so one converter is shared by every instance; ItsChannels uses it to map each
        /// channel byte to an int.
        /// </summary>
        private static Converter<byte, int> ChannelConverter;
        // ReSharper restore InconsistentNaming
        #endregion

        #region Properties
        /// <summary>
        /// Access Property for Its80211bFlag
        /// </summary>
        public bool Its80211bFlag
        {
            get
            {
                return its80211bFlag;
            }

            set
            {
                its80211bFlag = value;
            }
        }

        /// <summary>
        /// Access Property Its80211gProtectionFlag
        /// </summary>
        public bool Its80211gProtectionFlag
        {
            get
            {
                return its80211gProtectionFlag;
            }

            set
            {
                its80211gProtectionFlag = value;
            }
        }

        /// <summary>
        /// Access Property Its80211nFlag
        /// </summary>
        public bool Its80211nFlag
        {
            get
            {
                return its80211nFlag;
            }

            set
            {
                its80211nFlag = value;
            }
        }

        /// <summary>
        /// Declared here between the properties rather than in the Fields region; it backs only
        /// Its80211nFlag.
        /// </summary>
        private bool its80211nFlag;

        /// <summary>
        /// Access Property ItsBeaconInterval
        /// </summary>
        public ushort ItsBeaconInterval
        {
            get
            {
                return itsBeaconInterval;
            }

            set
            {
                itsBeaconInterval = value;
            }
        }

        /// <summary>
        /// Access Property ItsCapabilities
        /// </summary>
        public ushort ItsCapabilities
        {
            get
            {
                return itsCapabilities;
            }

            set
            {
                itsCapabilities = value;
            }
        }

        /// <summary>
        /// Access Property ItsChannelList
        /// </summary>
        public List<byte> ItsChannelList
        {
            get
            {
                return itsChannelList;
            }

            set
            {
                itsChannelList = value;
            }
        }

        /// <summary>
        /// Access Property ItsChannels
        /// </summary>
        public List<int> ItsChannels
        {
            get
            {
                // Builds a new list on each read by applying ChannelConverter to every byte of
                // itsChannelList, stores it in itsChannels and returns it; if itsChannelList is
                // null, the null-conditional operator yields null and itsChannels becomes null.
                // Changes made to the returned list are not copied back to ItsChannelList.
                // Example: bytes {1, 6, 11} give a three-item int list in the same order.
                return itsChannels = itsChannelList?.ConvertAll(ChannelConverter);
            }
        }

        /// <summary>
        /// Access Property ItsRawIeData
        /// </summary>
        public List<byte> ItsRawIeData
        {
            get
            {
                return itsRawIeData;
            }

            set
            {
                itsRawIeData = value;
            }
        }

        /// <summary>
        /// Access Property ItsClients
        /// </summary>
        public List<WiFiClient> ItsClients
        {
            get
            {
                return itsClients;
            }

            set
            {
                itsClients = value;
            }
        }

        /// <summary>
        /// Access Property ItsDeviceName
        /// </summary>
        public string ItsDeviceName
        {
            get
            {
                return itsDeviceName;
            }

            set
            {
                itsDeviceName = value;
            }
        }

        /// <summary>
        /// Access Property ItsMacAddress
        /// </summary>
        public IMacAddress ItsMacAddress
        {
            get
            {
                return itsMacAddress;
            }

            set
            {
                itsMacAddress = value;
            }
        }

        /// <summary>
        /// Access Property ItsObservedPhyTypes
        /// </summary>
        public List<PhyTypeEnum> ItsObservedPhyTypes
        {
            get
            {
                return itsObservedPhyTypes;
            }

            set
            {
                itsObservedPhyTypes = value;
            }
        }

        /// <summary>
        /// Access Property ItsRadioString
        /// </summary>
        public string ItsRadioString
        {
            get
            {
                return itsRadioString;
            }

            set
            {
                itsRadioString = value;
            }
        }

        /// <summary>
        /// Access Property ItsSecurityMode
        /// </summary>
        public WifiSecurityModeEnum ItsSecurityMode
        {
            get
            {
                // Casts the stored integer with no range check, so a number that has no named enum
                // member still comes back as an enum value holding that number.
                return (WifiSecurityModeEnum)ItsSecurityModeInt;
            }
        }

        /// <summary>
        /// Access Property ItsSecurityModeInt
        /// </summary>
        public uint ItsSecurityModeInt
        {
            get
            {
                return itsSecurityModeInt;
            }

            set
            {
                // Assigning the value already held leaves the field untouched; any other value
                // replaces it.
                if (itsSecurityModeInt != value)
                {
                    itsSecurityModeInt = value;
                }
            }
        }

        /// <summary>
        /// Access Property ItsSelectedFlag
        /// </summary>
        public bool ItsSelectedFlag
        {
            get
            {
                return itsSelectedFlag;
            }

            set
            {
                itsSelectedFlag = value;
            }
        }

        /// <summary>
        /// Backs ItsSelectedFlag, a value set and read by callers that no other member of this
        /// class consults.
        /// </summary>
        private bool itsSelectedFlag;

        /// <summary>
        /// Access Property ItsSsidList
        /// </summary>
        public List<string> ItsSsidList
        {
            get
            {
                return itsSsidList;
            }

            set
            {
                itsSsidList = value;
            }
        }

        /// <summary>
        /// Access Property ItsSupportedRates
        /// </summary>
        public List<float> ItsSupportedRates
        {
            get
            {
                return itsSupportedRates;
            }

            set
            {
                itsSupportedRates = value;
            }
        }

        /// <summary>
        /// Access Property ItsWpsFlag
        /// </summary>
        public bool ItsWpsFlag
        {
            get
            {
                return itsWpsFlag;
            }

            set
            {
                itsWpsFlag = value;
            }
        }
        #endregion
    }
}
