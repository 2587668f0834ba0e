/*
 * Shows one checkable item per named subframe of each frame type, plus an "Other" item per type,
 * and turns the checked set into subframe filters on the shared packets filter service. Each item
 * holds its owner, so ticking one in the view rebuilds every filter and refilters at once. Select
 * instead sets many items without refiltering and applies only once at the end. Apply clears the
 * service's subframe filters before adding the checked ones, so no filter from an earlier
 * selection survives.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Filters.Interfaces;
using Filters.Services;
using Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.ViewModels
{
    /// <summary>One checkable subframe (or "other" subframes of a frame type).</summary>
    public class SubframeItem : NotificationObject
    {
        private bool checkedFlag;
        private readonly SubframeFilterViewModel owner;

        internal SubframeItem(SubframeFilterViewModel owner, string name, IEEE80211FrameTypeEnumeration frameType, IEEE80211FrameSupertypeEnumeration? subframe)
        {
            this.owner = owner;
            ItsName = name;
            ItsFrameType = frameType;
            ItsSubframe = subframe;
        }

        public string ItsName { get; }
        public IEEE80211FrameTypeEnumeration ItsFrameType { get; }

        /// <summary>The subframe, or null for the type's other subframes.</summary>
        public IEEE80211FrameSupertypeEnumeration? ItsSubframe { get; }

        public bool ItsCheckedFlag
        {
            get => checkedFlag;
            set
            {
                checkedFlag = value;
                RaisePropertyChanged("ItsCheckedFlag");
                // Every change made through this setter rebuilds all subframe filters and
                // refilters, even when the value did not change.
                owner.Apply();
            }
        }

        /// <summary>
        /// Changes the flag and notifies the view without calling Apply, so Select can set every
        /// item before a single refilter.
        /// </summary>
        internal void SetChecked(bool value)
        {
            checkedFlag = value;
            RaisePropertyChanged("ItsCheckedFlag");
        }
    }

    /// <summary>The subframe filter: with none checked every subframe passes.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SubframeFilterViewModel : NotificationObject
    {
        public const int WiresharkTypeShift = 4;
        private readonly IPacketsFilterService filterService;

        [ImportingConstructor]
        public SubframeFilterViewModel(IPacketsFilterService filterService)
        {
            this.filterService = filterService;
            // Item order follows NamedSubframes: each type's named subframes, then its "Other"
            // item. That item's null subframe makes Apply add an other-subframes filter for the
            // type.
            foreach (var named in SubframeFiltersFactory.NamedSubframes)
            {
                foreach (var subframe in named.Value)
                    ItsSubframes.Add(new SubframeItem(this, subframe.ToString(), named.Key, subframe));
                ItsSubframes.Add(new SubframeItem(this, "Other " + named.Key, named.Key, null));
            }
        }

        public List<SubframeItem> ItsSubframes { get; } = new List<SubframeItem>();

        public IEnumerable<SubframeItem> ItsCheckedSubframes => ItsSubframes.Where(s => s.ItsCheckedFlag);

        /// <summary>Hands the checked subframes to the filter service and filters again.</summary>
        public Task Apply()
        {
            filterService.RemoveSubframeFilters();
            foreach (SubframeItem item in ItsCheckedSubframes)
            {
                if (item.ItsSubframe.HasValue)
                    filterService.AddSubframeFilter(item.ItsSubframe.Value, item.ItsName);
                else
                    filterService.AddOtherSubframesFilter(item.ItsFrameType);
            }
            return filterService.FilterWorkingPacketCollection();
        }

        /// <summary>Checks exactly these items, then applies once.</summary>
        public Task Select(params string[] names)
        {
            // An item is checked only if its ItsName is among names, so unmatched names are
            // ignored and a call with no names unchecks everything, which lets every subframe
            // pass.
            foreach (SubframeItem item in ItsSubframes)
                item.SetChecked(names.Contains(item.ItsName));
            return Apply();
        }
    }
}
