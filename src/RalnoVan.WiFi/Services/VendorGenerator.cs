/*
 * Maps a MAC address to a vendor name using an OUI list embedded in the assembly. The constructor
 * reads every line of the resource once and keys each matching line by the 24-bit value of its
 * three hex octets. Lookups take the top three octets of a 48-bit address. The class is a shared
 * MEF export, so one container builds the table once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
    /// <summary>
    /// Names the vendor of a MAC address from its OUI (the first three octets), using the IEEE
    /// "XX-XX-XX   (hex)		Vendor" list that ships with this assembly (Data/oui.txt).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class VendorGenerator
    {
        public const string UnknownVendor = "Unknown";

        /// <summary>
        /// Only lines shaped like "XX-XX-XX (hex) Name" match. Groups 1–3 are the octets and group
        /// 4 is the name with surrounding whitespace trimmed.
        /// </summary>
        private static readonly Regex OuiLine = new Regex(@"^\s*([0-9A-Fa-f]{2})-([0-9A-Fa-f]{2})-([0-9A-Fa-f]{2})\s+\(hex\)\s+(.+?)\s*$");

        private readonly Dictionary<uint, string> _vendors = new Dictionary<uint, string>();

        public VendorGenerator()
        {
            using (var stream = typeof(VendorGenerator).Assembly.GetManifestResourceStream("RalnoVan.WiFi.oui.txt"))
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var match = OuiLine.Match(line);
                    if (match.Success)
                        _vendors[uint.Parse(match.Groups[1].Value + match.Groups[2].Value + match.Groups[3].Value, NumberStyles.HexNumber)] = match.Groups[4].Value;
                }
            }
        }

        public string GetVendor(IMacAddress macAddress) =>
            macAddress == null ? UnknownVendor : GetVendor(macAddress.ItsUlongValue);

        /// <summary>
        /// Shifting right by 24 and masking keeps the top three octets. For example, 0x001A2B3C4D5E
        /// gives 0x001A2B. Unknown prefixes give UnknownVendor.
        /// </summary>
        public string GetVendor(ulong macAddress) =>
            _vendors.TryGetValue((uint)((macAddress >> 24) & 0xFFFFFF), out var vendor) ? vendor : UnknownVendor;
    }
}
