/*
 * A plain bag of announced values, with no checks between them.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Models
{
    /// <summary>What the information elements of a beacon or probe response announce.</summary>
    public class PhyTypeSettings
    {
        /// <summary>
        /// When unset, the width is Twenty and the authentication is Open, the first values of
        /// their enums, and the channels start at 0 with their Valid flags false.
        /// </summary>
        public ChannelWidthSupport ItsChannelWidth { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, just as ItsDeviceName starts as an empty
        /// string.
        /// </summary>
        public List<double> ItsSupportedRates { get; set; } = new List<double>();
        public uint ItsPrimaryChannel { get; set; }
        public uint ItsUnderlyingPrimaryChannel { get; set; }
        public bool ItsUnderlyingPrimaryChannelValid { get; set; }
        public uint ItsSecondaryChannel { get; set; }
        public bool ItsSecondaryChannelValid { get; set; }
        public bool ItsProtectionEnabledFlag { get; set; }
        public string ItsDeviceName { get; set; } = string.Empty;
        public bool ItsBroadcastBufferedFramesFlag { get; set; }
        public bool ItsDataBufferedFramesFlag { get; set; }
        public WlanAuthentication ItsSecurityAuthentication { get; set; }
    }
}
