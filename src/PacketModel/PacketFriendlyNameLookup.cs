/*
 * Keeps names keyed by 64-bit values, with a VendorGenerator supplied by MEF import.
 */
using RalnoVan.WiFi.Services;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace PacketModel
{
    public partial class PacketFriendlyNameLookup
    {
        private readonly Dictionary<ulong, string> _friendlyNames;

        [Import]
        private VendorGenerator _vendorGenerator;
    }
}
