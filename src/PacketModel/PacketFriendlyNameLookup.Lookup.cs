/*
 * Turns MAC addresses into short display names and caches them by their numeric value. One shared
 * instance is exported, and the lock keeps the cache consistent when several threads ask at once.
 * A known vendor gives the first word of the vendor name joined to the tail of the address text.
 * An unknown vendor gives the address text unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;

namespace PacketModel
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PacketFriendlyNameLookup
    {
        public PacketFriendlyNameLookup()
        {
            _friendlyNames = new Dictionary<ulong, string>();
        }

        internal PacketFriendlyNameLookup(VendorGenerator vendorGenerator) : this()
        {
            _vendorGenerator = vendorGenerator;
        }

        /// <summary>"Vendor_XX:XX:XX" (the vendor and the last three octets), or the address when the vendor is unknown.</summary>
        public string GetFriendlyName(IMacAddress macAddress)
        {
            // A null address gives the empty string and is not cached.
            if (macAddress == null)
                return string.Empty;
            lock (_friendlyNames)
            {
                if (_friendlyNames.TryGetValue(macAddress.ItsUlongValue, out string name))
                    return name;
                string text = macAddress.ToString();
                string vendor = _vendorGenerator?.GetVendor(macAddress) ?? VendorGenerator.UnknownVendor;
                // For an address shown as "AA:BB:CC:DD:EE:FF", Substring(9) gives "DD:EE:FF", and
                // a vendor of "Example Networks, Inc." becomes "Example_DD:EE:FF".
                name = vendor == VendorGenerator.UnknownVendor ? text : vendor.Split(' ', ',')[0] + "_" + text.Substring(9);
                _friendlyNames[macAddress.ItsUlongValue] = name;
                return name;
            }
        }
    }
}
