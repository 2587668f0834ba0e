/*
 * Holds the primary filters the user adds, both as PrimaryFilterEntry rows for the view and as
 * predicates in the filter service, and keeps the two in step. AddFilter hands the query to the
 * matching Try... method and records the entry only when the service accepts it. It then replaces
 * any entries the service overwrote and refilters. RemoveFilter undoes an entry the same way, and
 * the Wireshark builder reads ItsFilters and the invalid-packet switch.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Filters.Interfaces;
using Filters.Models;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.ViewModels
{
    /// <summary>One active primary filter as the user typed it.</summary>
    public class PrimaryFilterEntry
    {
        public PrimaryFilterEntry(FilterElementType type, string query, bool isAdditive)
        {
            ItsType = type;
            ItsQuery = query;
            ItsAdditiveFlag = isAdditive;
        }

        public FilterElementType ItsType { get; }
        public string ItsQuery { get; }
        public bool ItsAdditiveFlag { get; }
        /// <summary>
        /// Example: an excluded MAC entry reads "Mac: not 00:50:F2".
        /// </summary>
        public string ItsText => $"{ItsType}: {(ItsAdditiveFlag ? "" : "not ")}{ItsQuery}";
    }

    /// <summary>The primary filters (SSID/vendor, client vendor, MAC, channel, RSSI, data rate) and the invalid-packet switch.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PrimaryFiltersViewModel : NotificationObject
    {
        private readonly IPacketsFilterService filterService;
        /// <summary>
        /// Starts true, so no invalid-packet filter is set until the user turns the switch off.
        /// </summary>
        private bool showInvalidPacketsFlag = true;

        [ImportingConstructor]
        public PrimaryFiltersViewModel(IPacketsFilterService filterService)
        {
            this.filterService = filterService;
            // The add command reads the current type, text and sense at the moment it runs.
            ItsAddFilterCommand = new DelegateCommand(() => AddFilter(ItsSelectedType, ItsQueryText, ItsAdditiveFlag));
            ItsRemoveFilterCommand = new DelegateCommand<PrimaryFilterEntry>(entry => RemoveFilter(entry));
        }

        public ObservableCollection<PrimaryFilterEntry> ItsFilters { get; } = new ObservableCollection<PrimaryFilterEntry>();

        public FilterElementType[] ItsFilterTypes { get; } = (FilterElementType[])System.Enum.GetValues(typeof(FilterElementType));

        public FilterElementType ItsSelectedType { get; set; }

        public string ItsQueryText { get; set; }

        public bool ItsAdditiveFlag { get; set; } = true;

        public string ItsErrorText { get; private set; }

        public ICommand ItsAddFilterCommand { get; }

        public ICommand ItsRemoveFilterCommand { get; }

        public bool ItsShowInvalidPacketsFlag
        {
            get => showInvalidPacketsFlag;
            set
            {
                showInvalidPacketsFlag = value;
                // Sets or drops the service filter before refiltering; every set refilters, even
                // when the value is unchanged.
                filterService.TryAddingInvalidPacketFilter(value);
                RaisePropertyChanged("ItsShowInvalidPacketsFlag");
                filterService.FilterWorkingPacketCollection();
            }
        }

        /// <summary>Adds a filter and filters again; false (with an error text) when the service can't read the query.</summary>
        public bool AddFilter(FilterElementType type, string query, bool isAdditive)
        {
            // Starts as the trimmed query; the channel and MAC methods replace it with their
            // formatted form, which becomes the entry's query.
            string formatted = query?.Trim();
            bool accepted;
            switch (type)
            {
                case FilterElementType.Channel:
                    accepted = filterService.TryAddingChannelFilter(query, out formatted);
                    break;
                case FilterElementType.Mac:
                    accepted = filterService.TryAddingMacFilter(query, isAdditive, out formatted);
                    break;
                case FilterElementType.DataRate:
                    accepted = filterService.TryAddingDataRateFilter(query, isAdditive);
                    break;
                case FilterElementType.Rssi:
                    accepted = filterService.TryAddingRssiFilter(query, isAdditive);
                    break;
                case FilterElementType.SsidOrVendor:
                    accepted = filterService.TryAddingSsidVendorFilter(query, isAdditive);
                    break;
                default:
                    accepted = filterService.TryAddingClientVendorFilter(query, isAdditive);
                    break;
            }
            // On failure, the error text shows the query as typed, and the entry list and service
            // filters stay as they were.
            ItsErrorText = accepted ? null : $"Can't read \"{query}\" as a {type} filter";
            RaisePropertyChanged("ItsErrorText");
            if (!accepted)
                return false;
            // Channel, data rate and RSSI allow one filter each because the service drops the old
            // one, so any old entry of that type goes; for the other types only an entry with the
            // same text and sense is replaced, matching the service's key overwrite.
            bool single = type == FilterElementType.Channel || type == FilterElementType.DataRate || type == FilterElementType.Rssi;
            foreach (var old in ItsFilters.Where(f => f.ItsType == type && (single || (f.ItsQuery == formatted && f.ItsAdditiveFlag == isAdditive))).ToList())
                ItsFilters.Remove(old);
            // Channel entries are always additive, as the service stores them.
            ItsFilters.Add(new PrimaryFilterEntry(type, formatted, type == FilterElementType.Channel || isAdditive));
            filterService.FilterWorkingPacketCollection();
            return true;
        }

        public Task RemoveFilter(PrimaryFilterEntry entry)
        {
            // Each case calls the service remover that matches how AddFilter stored the entry: the
            // whole kind for single kinds, query and sense for keyed ones.
            switch (entry.ItsType)
            {
                case FilterElementType.Channel: filterService.RemoveChannelFilter(); break;
                case FilterElementType.Mac: filterService.RemoveMacFilter(entry.ItsQuery, entry.ItsAdditiveFlag); break;
                case FilterElementType.DataRate: filterService.RemoveDataRateFilter(); break;
                case FilterElementType.Rssi: filterService.RemoveRssiFilter(); break;
                case FilterElementType.SsidOrVendor: filterService.RemoveSsidVendorFilter(entry.ItsQuery, entry.ItsAdditiveFlag); break;
                default: filterService.RemoveClientVendorFilter(entry.ItsQuery, entry.ItsAdditiveFlag); break;
            }
            ItsFilters.Remove(entry);
            // Returns the refilter task so a caller can await the new working collection.
            return filterService.FilterWorkingPacketCollection();
        }
    }
}
