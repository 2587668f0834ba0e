// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions (Prism 4 is not served by any
// registry here): only the members this program calls, written from its callers. A region is
// a named, observable list of views that a host control shows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }
        ObservableCollection<object> Views { get; }
        void Add(object view);
        void Remove(object view);
    }

    public interface IRegionManager
    {
        /// <summary>The region of that name, made on first use.</summary>
        IRegion this[string regionName] { get; }

        IRegionManager AddToRegion(string regionName, object view);
    }

    public class Region : IRegion
    {
        public Region(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public ObservableCollection<object> Views { get; } = new ObservableCollection<object>();

        public void Add(object view)
        {
            if (!Views.Contains(view))
                Views.Add(view);
        }

        public void Remove(object view) => Views.Remove(view);
    }

    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

        public IRegion this[string regionName]
        {
            get
            {
                lock (_regions)
                {
                    if (!_regions.TryGetValue(regionName, out IRegion region))
                        _regions[regionName] = region = new Region(regionName);
                    return region;
                }
            }
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            this[regionName].Add(view);
            return this;
        }
    }

    /// <summary>Orders views (tabs) by a hint string.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            Hint = hint;
        }

        public string Hint { get; }
    }
}

namespace Microsoft.Practices.Prism
{
    /// <summary>A view or view model that knows whether it is the active one.</summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }
}
