using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Shared.CoreWiFi
{
    public partial class WiFiClient : IWiFiClient
    {
        #region Fields
        private List<int> itsChannels;
        private List<byte> itsChannelList;
        private IMacAddress itsMacAddress;
        private List<PhyTypeEnum> itsObservedPhyTypes;
        private List<string> itsSsidList;	// Generally only one SSID per tile, but a client could be configured
        // to communicate with more than one in the future
        private List<float> itsSupportedRates;
        
        /// <summary>
        /// Assigned by the static constructor in the other part of this class and shared by every
        /// instance.
        /// </summary>
        private static Converter<byte, int> ChannelConverter;
        #endregion 
    
        #region Properties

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
                // Stores the caller's list itself, not a copy; ItsChannels is derived from it on
                // each read.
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
                // Derived fresh on every read: null when ItsChannelList is null, otherwise a new
                // list, so changes made to the returned list do not persist.
                return itsChannels = itsChannelList?.ConvertAll(ChannelConverter);
            }
        }

        // used to identify a single client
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

        // A client could associate with an SS with more than one SSID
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
                // Stores the caller's list itself, not a copy.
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

        #endregion
    }
}
