/*
 * Holds the tabs and the header (breadcrumb) elements of the filters view as two observable
 * collections. Elements that implement IHeaderTabElement go to ItsHeaders and all others to
 * ItsTabs, and every add, remove, insert and contains goes through ListOf. MEF shares one instance
 * per container, so all importers see the same collections.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace Filters.Models
{
    /// <summary>The tabs the filters view shows, and the elements (the breadcrumb) that it shows above them.</summary>
    [Export(typeof(IFilterTabHandler))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FilterTabHandler : IFilterTabHandler
    {
        public ObservableCollection<ITabElement> ItsTabs { get; } = new ObservableCollection<ITabElement>();

        public ObservableCollection<ITabElement> ItsHeaders { get; } = new ObservableCollection<ITabElement>();

        /// <summary>
        /// ListOf is the only place that decides which list an element belongs to.
        /// </summary>
        private ObservableCollection<ITabElement> ListOf(ITabElement tabElement) => tabElement is IHeaderTabElement ? ItsHeaders : ItsTabs;

        public void AddTab(ITabElement tabElement)
        {
            // Adding an element already present does nothing, so repeated AddTab calls never
            // duplicate a tab.
            if (!ContainsTab(tabElement))
                ListOf(tabElement).Add(tabElement);
        }

        public void RemoveTab(ITabElement tabElement) => ListOf(tabElement).Remove(tabElement);

        public void InsertTab(int index, ITabElement tabElement)
        {
            ObservableCollection<ITabElement> list = ListOf(tabElement);
            // An index past the end is clamped to Count, which appends. A negative index makes
            // Insert throw.
            list.Insert(System.Math.Min(index, list.Count), tabElement);
        }

        public bool ContainsTab(ITabElement tabElement) => ListOf(tabElement).Contains(tabElement);

        /// <summary>
        /// Only ItsTabs is searched, and the result is null when no tag matches. Equals also
        /// matches two null tags.
        /// </summary>
        public ITabElement SearchTabByTag(object tag) => ItsTabs.FirstOrDefault(t => Equals(t.ItsTag, tag));
    }
}
