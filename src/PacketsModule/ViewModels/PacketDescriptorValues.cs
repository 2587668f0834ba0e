/*
 * Maps a packet descriptor and a PacketDescriptorValueEnum member to the text, number, flag or
 * color name that one packet-table cell shows. It also maps column headers to tooltips.
 * ValueFromPacketDescriptorConverter calls ValueOf for each cell and passes its alias lookup.
 * TooltipFromPacketDescriptorConverter calls TooltipOf for each header. The fixed tooltip table is
 * the only state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Infrastructure.Services;
using ParserLibInterface;

namespace PacketsModule.ViewModels
{
    /// <summary>What the packet table shows in each column, and the columns' tooltips.</summary>
    public static class PacketDescriptorValues
    {
        /// <summary>
        /// Keyed by the exact column header text, so a header spelled any other way finds no entry.
        /// </summary>
        private static readonly Dictionary<string, string> Tooltips = new Dictionary<string, string>
        {
            ["Packet Number"] = "The packet's place in the capture file",
            ["Time Stamp"] = "When the packet was captured",
            ["Time Delta"] = "Time since the packet before it in the table",
            ["AP Alias"] = "The name you gave the access point",
            ["BSSID"] = "The access point the packet belongs to",
            ["Client"] = "The client station the packet belongs to",
            ["Channel"] = "The channel the packet was captured on",
            ["Data Rate"] = "The data rate the packet was sent at, in Mb/s",
            ["RSSI"] = "The received signal strength, in dBm",
            ["SSID"] = "The network name of the packet's access point",
            ["Flags"] = "R: the packet is a retry",
            ["Subframe Type"] = "The 802.11 frame type and subtype",
            ["Source Address"] = "Where the packet started",
            ["Destination Address"] = "Where the packet is going",
            ["Receiver Address"] = "The station that receives the packet over the air",
            ["Transmitter Address"] = "The station that sent the packet over the air",
            ["BSSID Vendor"] = "The maker of the access point",
            ["Client Vendor"] = "The maker of the client station",
        };

        /// <summary>
        /// A header with no entry is its own tooltip, and a null header gives null.
        /// </summary>
        public static string TooltipOf(string columnHeader) =>
            columnHeader != null && Tooltips.TryGetValue(columnHeader, out string tooltip) ? tooltip : columnHeader;

        /// <summary>The value of one column for a packet; aliasOf names an access point when it has an alias.</summary>
        public static object ValueOf(IPacketDescriptor packet, PacketDescriptorValueEnum value, Func<ulong, string> aliasOf = null)
        {
            // A row item that isn't a descriptor arrives as null, because the converter casts with
            // as, and its cells stay empty.
            if (packet == null)
                return null;
            switch (value)
            {
                case PacketDescriptorValueEnum.RowNumber: return packet.ItsPacketCount;
                // Seconds with six decimals in invariant culture, so a quarter-second delta reads
                // "0.250000".
                case PacketDescriptorValueEnum.TimeDelta: return packet.ItsTimeDelta.TotalSeconds.ToString("0.000000", CultureInfo.InvariantCulture);
                // A 24-hour clock with microseconds, for example "14:05:09.123456".
                case PacketDescriptorValueEnum.TimeStamp: return packet.ItsTimeStamp.ToString("HH:mm:ss.ffffff", CultureInfo.InvariantCulture);
                case PacketDescriptorValueEnum.Ssid: return packet.ItsSsid ?? string.Empty;
                case PacketDescriptorValueEnum.Client: return Mac(packet.ItsClientMacAddress);
                case PacketDescriptorValueEnum.Bssid: return Mac(packet.ItsBssidMacAddress);
                case PacketDescriptorValueEnum.ReceiverAddress: return Mac(packet.ItsReceiverMacAddress);
                case PacketDescriptorValueEnum.TransmitterAddress: return Mac(packet.ItsTransmitterMacAddress);
                case PacketDescriptorValueEnum.SourceAddress: return Mac(packet.ItsSourceMacAddress);
                case PacketDescriptorValueEnum.DestinationAddress: return Mac(packet.ItsDestinationMacAddress);
                case PacketDescriptorValueEnum.Rssi: return packet.ItsRssi;
                // Retry and RetryInverted give opposite results, as do Invalid and InvalidInverted
                // below, so a binding can use either sense.
                case PacketDescriptorValueEnum.Retry: return packet.ItsRetryFlag ? "R" : string.Empty;
                case PacketDescriptorValueEnum.RetryInverted: return packet.ItsRetryFlag ? string.Empty : "R";
                // Read through the supertype enumeration; a value with no name there shows as its
                // number.
                case PacketDescriptorValueEnum.SubframeType: return ((IEEE80211FrameSupertypeEnumeration)packet.ItsFrameSupertype).ToString();
                case PacketDescriptorValueEnum.DataRate: return packet.ItsDataRate;
                case PacketDescriptorValueEnum.Channel: return packet.ItsChannel;
                case PacketDescriptorValueEnum.PacketBytes: return packet.ItsByteCount;
                case PacketDescriptorValueEnum.BssidVendor: return packet.ItsBssidVendor ?? string.Empty;
                case PacketDescriptorValueEnum.ClientVendor: return packet.ItsClientVendor ?? string.Empty;
                // Any problem flag that is set makes the packet invalid.
                case PacketDescriptorValueEnum.Invalid: return packet.ItsProblemFlags != 0;
                case PacketDescriptorValueEnum.InvalidInverted: return packet.ItsProblemFlags == 0;
                // The thresholds are inclusive. A rate of 54 or 24 gives ForestGreen, 12 or 6
                // gives DarkOrange, and anything below 6 gives Firebrick.
                case PacketDescriptorValueEnum.DataRateColor: return packet.ItsDataRate >= 24 ? "ForestGreen" : packet.ItsDataRate >= 6 ? "DarkOrange" : "Firebrick";
                // Management frames are SteelBlue, control frames are DimGray and all other frame
                // types are Black.
                case PacketDescriptorValueEnum.SubframeTypeColor: return packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Management ? "SteelBlue" : packet.ItsFrameType == (uint)IEEE80211FrameTypeEnumeration.Control ? "DimGray" : "Black";
                case PacketDescriptorValueEnum.ApAlias:
                    // Empty when the packet has no BSSID, when no lookup was passed, or when the
                    // lookup has no alias for that BSSID.
                    return packet.ItsBssidMacAddress == null ? string.Empty : aliasOf?.Invoke(packet.ItsBssidMacAddress.ItsUlongValue) ?? string.Empty;
                // Members with no case here give null.
                default: return null;
            }
        }

        /// <summary>
        /// A missing address shows as an empty cell rather than null.
        /// </summary>
        private static string Mac(RalnoVan.WiFi.Interfaces.IMacAddress address) =>
            address?.ToString() ?? string.Empty;
    }
}
