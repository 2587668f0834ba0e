using System;

namespace Filters.Models.RadioGroups
{
    /// <summary>What the treepie groups by.</summary>
    public enum GroupType
    {
        /// <summary>
        /// Values follow declaration order: Ssid 0, Bssid 1, Client 2.
        /// </summary>
        Ssid,
        Bssid,
        Client,
    }
}
