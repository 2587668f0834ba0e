/*
 * Declares the operations for adding and removing packet filters and for applying them through
 * FilterWorkingPacketCollection, whose Task return lets callers await the filtering. Each
 * TryAdding method returns a bool, and the channel and MAC versions also hand back a formatted
 * value through an out parameter.
 */
using System.Threading.Tasks;
using Infrastructure.Services;

namespace Filters.Interfaces
{
	/// <summary>
	/// Specifies a service that may be used to filter packet collections.
	/// </summary>
	public interface IPacketsFilterService
	{
		void AddSubframeFilter(IEEE80211FrameSupertypeEnumeration type, string name);
		void AddOtherSubframesFilter(IEEE80211FrameTypeEnumeration frameType);
		Task FilterWorkingPacketCollection();
		void RemoveChannelFilter();
		void RemoveDataRateFilter();
		/// <summary>
		/// Takes the same query and isAdditive as its TryAdding counterpart, while the channel,
		/// data rate and RSSI removals take no arguments.
		/// </summary>
		void RemoveMacFilter(string query, bool isAdditive);
		void RemoveRssiFilter();
		void RemoveSsidVendorFilter(string query, bool isAdditive);
		void RemoveClientVendorFilter(string query, bool isAdditive);
		void RemoveSubframeFilters();
		bool TryAddingChannelFilter(string query, out string formattedChannel);
		bool TryAddingDataRateFilter(string query, bool isAdditive);
		bool TryAddingInvalidPacketFilter(bool showInvalidPackets);
		bool TryAddingMacFilter(string query, bool isAdditive, out string formattedMac);
		bool TryAddingRssiFilter(string query, bool isAdditive);
		bool TryAddingSsidVendorFilter(string query, bool isAdditive);
		bool TryAddingClientVendorFilter(string query, bool isAdditive);
	}
}
