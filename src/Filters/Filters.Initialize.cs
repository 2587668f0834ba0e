/*
 * Sets up the Filters module: it adds the Filters and Subframes tabs, builds a command that swaps
 * their order, and adds two menu items. The swap command and the Wireshark export item are
 * registered through the menu service. The export item only publishes the event, leaving the
 * export to whatever subscribes to it.
 */
using System.ComponentModel.Composition;
using Filters.Models;
using Filters.Services;
using Filters.ViewModels;
using Microsoft.Practices.Prism.Commands;

namespace Filters
{
    public partial class FiltersModuleDefinition
    {
        [Import]
        private IFilterTabHandler _filterTabHandler;

        [Import]
        private PrimaryFiltersViewModel _primaryFiltersViewModel;

        [Import]
        private SubframeFilterViewModel _subframeFilterViewModel;

        /// <summary>Puts the filter tabs in place, adds the menu commands and keeps the Wireshark export listening.</summary>
        public void Initialize()
        {
            _moduleName = nameof(FiltersModuleDefinition);
            _filterTabHandler.AddTab(new FilterTab("Filters", _primaryFiltersViewModel));
            _filterTabHandler.AddTab(new FilterTab("Subframes", _subframeFilterViewModel));
            // The lambda captures this local, so the order state lives as long as the command.
            bool filtersFirst = true;
            _editFilterTabOrderCommand = new DelegateCommand(() =>
            {
                ITabElement first = _filterTabHandler.SearchTabByTag("Filters");
                _filterTabHandler.RemoveTab(first);
                // With [Filters, Subframes], removing gives [Subframes], and inserting at 1 gives
                // [Subframes, Filters]. The next run inserts at 0 and restores the order.
                _filterTabHandler.InsertTab(filtersFirst ? 1 : 0, first);
                filtersFirst = !filtersFirst;
            });
            // The export event carries no payload; null is published.
            _menuService.AddMenuItem("Export to Wireshark", new DelegateCommand(() => _uiEventAggregator.GetEvent<WiresharkExportRequestedEvent>().Publish(null)));
            _menuService.AddMenuItem("Swap Filter Tabs", _editFilterTabOrderCommand);
        }
    }
}
