/*
 * Gives the shared filter, progress, slider-combo and active-selection views to whichever
 * dashboard asks for them. Distribute adds each view to the region name the caller passes.
 * AttachHeader puts the breadcrumb tab first among the filter tabs and inserts it only once.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule
{
    public partial class SharedViewsDistributor
    {
        /// <summary>
        /// Filled in by MEF composition, so it is null until the part has been composed.
        /// </summary>
        [Import]
        private ParentActiveSelectionViewModel itsActiveSelectionViewModel;

        public ParentActiveSelectionViewModel ItsActiveSelectionViewModel => itsActiveSelectionViewModel;

        /// <summary>The breadcrumb heads the filter tabs.</summary>
        public void AttachHeader()
        {
            // Calling this again leaves the tabs unchanged, since the tab is inserted only when
            // missing.
            if (!ItsFilterTabHandler.ContainsTab(itsHeaderTabElement))
                ItsFilterTabHandler.InsertTab(0, itsHeaderTabElement);
        }

        /// <summary>Puts the shared views into a dashboard's regions.</summary>
        public void Distribute(IRegionManager regionManager, string filtersRegion, string progressRegion, string slidieComboRegion, string activeSelectionRegion)
        {
            // AddToRegion returns the region manager, so the four additions chain in order.
            regionManager.AddToRegion(filtersRegion, ItsFiltersView)
                         .AddToRegion(progressRegion, ItsProgressView)
                         .AddToRegion(slidieComboRegion, ItsSlidieComboView)
                         .AddToRegion(activeSelectionRegion, ItsActiveSelectionView);
        }
    }
}
