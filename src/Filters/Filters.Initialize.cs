using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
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
            bool filtersFirst = true;
            _editFilterTabOrderCommand = new DelegateCommand(() =>
            {
                ITabElement first = _filterTabHandler.SearchTabByTag("Filters");
                _filterTabHandler.RemoveTab(first);
                _filterTabHandler.InsertTab(filtersFirst ? 1 : 0, first);
                filtersFirst = !filtersFirst;
            });
            _menuService.AddMenuItem("Export to Wireshark", new DelegateCommand(() => _uiEventAggregator.GetEvent<WiresharkExportRequestedEvent>().Publish(null)));
            _menuService.AddMenuItem("Swap Filter Tabs", _editFilterTabOrderCommand);
        }
    }
}

namespace Filters.Models
{
    /// <summary>One tab of the filters view: a name and the view model it shows.</summary>
    public class FilterTab : ITabElement
    {
        public FilterTab(object tag, object content)
        {
            ItsTag = tag;
            ItsContent = content;
        }

        public object ItsTag { get; set; }
        public object ItsContent { get; }
    }

    /// <summary>The tabs the filters view shows, and the elements (the breadcrumb) that it shows above them.</summary>
    [Export(typeof(IFilterTabHandler))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FilterTabHandler : IFilterTabHandler
    {
        public ObservableCollection<ITabElement> ItsTabs { get; } = new ObservableCollection<ITabElement>();

        public ObservableCollection<ITabElement> ItsHeaders { get; } = new ObservableCollection<ITabElement>();

        private ObservableCollection<ITabElement> ListOf(ITabElement tabElement) => tabElement is IHeaderTabElement ? ItsHeaders : ItsTabs;

        public void AddTab(ITabElement tabElement)
        {
            if (!ContainsTab(tabElement))
                ListOf(tabElement).Add(tabElement);
        }

        public void RemoveTab(ITabElement tabElement) => ListOf(tabElement).Remove(tabElement);

        public void InsertTab(int index, ITabElement tabElement)
        {
            ObservableCollection<ITabElement> list = ListOf(tabElement);
            list.Insert(System.Math.Min(index, list.Count), tabElement);
        }

        public bool ContainsTab(ITabElement tabElement) => ListOf(tabElement).Contains(tabElement);

        public ITabElement SearchTabByTag(object tag) => ItsTabs.FirstOrDefault(t => Equals(t.ItsTag, tag));
    }
}

namespace Filters.Models
{
    /// <summary>A tab element that heads the filter tabs (the treepie breadcrumb).</summary>
    public interface IHeaderTabElement : ITabElement
    {
    }
}
