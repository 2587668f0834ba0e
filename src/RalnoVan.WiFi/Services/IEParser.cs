/*
 * Walks the tag-length-value element list of a beacon or probe-response body and turns chosen
 * elements into an SSID string, a WPS flag or a PhyTypeSettings. All three public methods read
 * through Elements, which copies each element's data into a new array and stops at the first
 * element whose stated length runs past the buffer, so later elements are never seen. Parse folds
 * elements into one settings object in the order they appear. Some fields accumulate with |=,
 * others keep the last matching element, and the rsn flag makes an RSN element that comes earlier
 * win over a later WPA vendor element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
    /// <summary>
    /// Reads the information elements of a beacon or probe-response body
    /// (the element list that follows the fixed fields).
    /// </summary>
    public static class IEParser
    {
        /// <summary>
        /// Element IDs matched against the first byte of each element in Parse's switch.
        /// </summary>
        private const byte Ssid = 0, Rates = 1, DsParameter = 3, Tim = 5, Erp = 42, HtCapabilities = 45,
            Rsn = 48, ExtendedRates = 50, HtOperation = 61, VhtOperation = 192, VendorSpecific = 221;
        /// <summary>
        /// WPS attribute type, compared with the big-endian type field that WpsAttribute reads.
        /// </summary>
        private const ushort WpsDeviceName = 0x1011;

        /// <summary>Each element as (id, data); a truncated element ends the list.</summary>
        public static IEnumerable<KeyValuePair<byte, byte[]>> Elements(byte[] bytes)
        {
            int offset = 0;
            // Each element needs a two-byte header (id, length). A null buffer or one shorter than
            // two bytes yields nothing.
            while (bytes != null && offset + 2 <= bytes.Length)
            {
                byte id = bytes[offset];
                int length = bytes[offset + 1];
                // Example: a 10-byte buffer with an element at offset 6 claiming length 5 needs 6
                // + 2 + 5 = 13 bytes, so the list ends there rather than returning a partial
                // element.
                if (offset + 2 + length > bytes.Length)
                    yield break;
                var data = new byte[length];
                // Each element gets its own array, so callers can keep or change it without
                // touching the caller's buffer.
                Array.Copy(bytes, offset + 2, data, 0, length);
                yield return new KeyValuePair<byte, byte[]>(id, data);
                offset += 2 + length;
            }
        }

        /// <summary>
        /// Returns the first SSID element only, decoded as UTF-8 with trailing NUL bytes trimmed.
        /// It returns an empty string when there is none or the list is truncated before it.
        /// </summary>
        public static string ParseSsid(byte[] bytes)
        {
            foreach (var element in Elements(bytes))
                if (element.Key == Ssid)
                    return Encoding.UTF8.GetString(element.Value).TrimEnd('\0');
            return string.Empty;
        }

        /// <summary>
        /// True as soon as a vendor-specific element carries OUI 00-50-F2 with type byte 4. The
        /// element's contents are not checked.
        /// </summary>
        public static bool ParseWpsPresent(byte[] bytes)
        {
            foreach (var element in Elements(bytes))
                if (element.Key == VendorSpecific && IsMicrosoftOui(element.Value, 4))
                    return true;
            return false;
        }

        public static PhyTypeSettings Parse(byte[] bytes)
        {
            var settings = new PhyTypeSettings();
            bool htForty = false, rsn = false;
            foreach (var element in Elements(bytes))
            {
                byte[] data = element.Value;
                switch (element.Key)
                {
                    case Rates:
                    case ExtendedRates:
                        // The low 7 bits count 500 kb/s units and the top (basic-rate) bit is
                        // masked off. For example, 0x82 gives 2 × 0.5 = 1.0 and 0x6C gives 54.0.
                        // Rates from both rate elements go into the same list, duplicates
                        // included.
                        foreach (byte rate in data)
                            settings.ItsSupportedRates.Add((rate & 0x7F) * 0.5);
                        break;
                    case DsParameter when data.Length >= 1:
                        settings.ItsPrimaryChannel = data[0];
                        break;
                    // TIM data: byte 2 is the bitmap control, whose bit 0 flags buffered
                    // broadcast/multicast frames. Any nonzero byte of the partial bitmap from byte
                    // 3 on sets the data-buffered flag.
                    case Tim when data.Length >= 3:
                        settings.ItsBroadcastBufferedFramesFlag = (data[2] & 0x01) != 0;
                        for (int i = 3; i < data.Length; i++)
                            settings.ItsDataBufferedFramesFlag |= data[i] != 0;
                        break;
                    case Erp when data.Length >= 1:
                        // Bit 0x02 of the first ERP byte turns protection on. It is OR-ed, so the
                        // HT Operation element can also set it but neither clears it.
                        settings.ItsProtectionEnabledFlag |= (data[0] & 0x02) != 0;
                        break;
                    case HtCapabilities when data.Length >= 2:
                        htForty |= (data[0] & 0x02) != 0;
                        break;
                    // HT Operation: byte 0 is the primary channel, and the low two bits of byte 1
                    // are the secondary-channel offset (1 = above, 3 = below, 0 = none).
                    case HtOperation when data.Length >= 3:
                        settings.ItsUnderlyingPrimaryChannel = data[0];
                        settings.ItsUnderlyingPrimaryChannelValid = data[0] != 0;
                        int offset = data[1] & 0x03;
                        if (offset == 1 || offset == 3)
                        {
                            // The secondary channel sits four channel numbers away. For example,
                            // primary 36 with offset 1 gives 40, and with offset 3 gives 32.
                            settings.ItsSecondaryChannel = offset == 1 ? data[0] + 4u : data[0] - 4u;
                            settings.ItsSecondaryChannelValid = true;
                            // With bit 0x04 of byte 1 set, the width is raised only from Twenty to
                            // Forty, so a wider width already set by an earlier VHT element is
                            // kept.
                            if ((data[1] & 0x04) != 0 && settings.ItsChannelWidth == ChannelWidthSupport.Twenty)
                                settings.ItsChannelWidth = ChannelWidthSupport.Forty;
                        }
                        // Any nonzero HT protection mode (low two bits of byte 2) also turns
                        // protection on.
                        settings.ItsProtectionEnabledFlag |= (data[2] & 0x03) != 0;
                        break;
                    case VhtOperation when data.Length >= 3:
                        // Passes the VHT channel-width byte and the two centre-segment bytes.
                        // VhtWidth keeps the current width for values it does not know.
                        settings.ItsChannelWidth = VhtWidth(data[0], data[1], data[2], settings.ItsChannelWidth);
                        break;
                    case Rsn:
                        rsn = true;
                        // RSN data begins with a two-byte version, so the cipher suites start at
                        // offset 2. Suites are matched against OUI 00-0F-AC.
                        settings.ItsSecurityAuthentication = Authentication(data, 2, 0x00, 0x0F, 0xAC,
                            WlanAuthentication.WPA_2_Enterprise, WlanAuthentication.WPA_2_PreShared);
                        break;
                    // A WPA vendor element (OUI 00-50-F2, type 1) is used only while no RSN
                    // element has been seen. Its suites start at offset 6, after the 4-byte
                    // OUI/type and a 2-byte version.
                    case VendorSpecific when IsMicrosoftOui(data, 1) && !rsn:
                        settings.ItsSecurityAuthentication = Authentication(data, 6, 0x00, 0x50, 0xF2,
                            WlanAuthentication.WPA_Enterprise, WlanAuthentication.WPA_PreShared);
                        break;
                    case VendorSpecific when IsMicrosoftOui(data, 4):
                        // Keeps any earlier device name when this WPS element has no device-name
                        // attribute or is truncated.
                        settings.ItsDeviceName = WpsAttribute(data, WpsDeviceName) ?? settings.ItsDeviceName;
                        break;
                }
            }
            return settings;
        }

        /// <summary>
        /// Width 1 with segment1 zero is plain 80 MHz. With segment1 set, centres 8 apart mean 160
        /// (e.g. 42 and 50), and any other gap means EightyY80. Width 2 maps straight to OneSixty,
        /// 3 to EightyY80, and 0 or anything else leaves the current width.
        /// </summary>
        private static ChannelWidthSupport VhtWidth(byte width, byte segment0, byte segment1, ChannelWidthSupport current)
        {
            switch (width)
            {
                case 1:
                    if (segment1 == 0)
                        return ChannelWidthSupport.Eighty;
                    return Math.Abs(segment1 - segment0) == 8 ? ChannelWidthSupport.OneSixty : ChannelWidthSupport.EightyY80;
                case 2:
                    return ChannelWidthSupport.OneSixty;
                case 3:
                    return ChannelWidthSupport.EightyY80;
                default:
                    return current;
            }
        }

        /// <summary>
        /// Requires at least four bytes: the OUI 00-50-F2 followed by the given type byte.
        /// </summary>
        private static bool IsMicrosoftOui(byte[] data, byte type) =>
            data.Length >= 4 && data[0] == 0x00 && data[1] == 0x50 && data[2] == 0xF2 && data[3] == type;

        /// <summary>Reads the AKM suites of an RSN or WPA element; 1 is 802.1X, 2 is PSK.</summary>
        private static WlanAuthentication Authentication(byte[] data, int start, byte oui0, byte oui1, byte oui2,
                                                        WlanAuthentication enterprise, WlanAuthentication preShared)
        {
            // Skips the 4-byte group cipher suite to reach the little-endian pairwise suite count.
            int offset = start + 4;
            if (offset + 2 > data.Length)
                return preShared;
            int pairwise = data[offset] | (data[offset + 1] << 8);
            // Skips the pairwise suites at 4 bytes each to reach the AKM count.
            offset += 2 + 4 * pairwise;
            if (offset + 2 > data.Length)
                return preShared;
            int akmCount = data[offset] | (data[offset + 1] << 8);
            offset += 2;
            bool psk = false, dot1x = false;
            // Stops at the stated AKM count or at the end of the buffer, whichever comes first, so
            // an overstated count cannot read past the data.
            for (int i = 0; i < akmCount && offset + 4 <= data.Length; i++, offset += 4)
            {
                // Only suites under the expected OUI count; others are skipped.
                if (data[offset] != oui0 || data[offset + 1] != oui1 || data[offset + 2] != oui2)
                    continue;
                psk |= data[offset + 3] == 2;
                dot1x |= data[offset + 3] == 1;
            }
            // Enterprise only when an 802.1X suite is present and no PSK suite is. For example,
            // AKMs {1, 2} give preShared, and so does a list with no matching suite.
            return dot1x && !psk ? enterprise : preShared;
        }

        private static string WpsAttribute(byte[] data, ushort type)
        {
            // WPS attributes follow the 4-byte OUI/type header, each with a big-endian 2-byte type
            // and 2-byte length.
            int offset = 4;
            while (offset + 4 <= data.Length)
            {
                int attribute = (data[offset] << 8) | data[offset + 1];
                int length = (data[offset + 2] << 8) | data[offset + 3];
                // A truncated attribute ends the search with null instead of a partial name.
                if (offset + 4 + length > data.Length)
                    return null;
                if (attribute == type)
                    return Encoding.UTF8.GetString(data, offset + 4, length);
                offset += 4 + length;
            }
            return null;
        }
    }
}
