/*
 * MEF part that gathers shared views and services: the container fills each [Import] member when
 * the part is composed, so all of them are null before composition. Each import is required, so
 * composition fails if no matching export exists.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Filters;
using Filters.Models;
using Filters.Models.RadioGroups;
using Filters.Services;
using Filters.Views;
using Infrastructure;
using Infrastructure.Models;
using Infrastructure.Views;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using PacketModel;
using SharedVisualizationModule.View;
using SharedVisualizationModule.ViewModel;
using Infrastructure.Enums;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Interfaces;
using PacketModel.Services;
using Microsoft.Practices.Prism.ViewModel;

namespace SharedVisualizationModule
{
    [Export]
    public partial class SharedViewsDistributor
    {
        /// <summary>
        /// MEF can fill non-public fields like this one.
        /// </summary>
        [Import]
        IHeaderTabElement itsHeaderTabElement;

        private ParentActiveSelectionView _parentActiveSelectionView;
        private FiltersView _filtersView;
        private ProgressView _progressView;
        private SlidieComboView _slidieComboView;

        #region Properties

        /// <summary>
        /// Public setter, so code other than the container can replace the view after composition.
        /// </summary>
        [Import]
        public ParentActiveSelectionView ItsActiveSelectionView
        {
            get { return _parentActiveSelectionView; }
            set { _parentActiveSelectionView = value; }
        }

        /// <summary>
        /// No access modifier, so this property is private; MEF still sets it.
        /// </summary>
        [Import]
        IFilterTabHandler ItsFilterTabHandler { set; get; }

        [Import]
        public FiltersView ItsFiltersView
        {
            get { return _filtersView; }
            set { _filtersView = value; }
        }

        /// <summary>
        /// Plain backing-field property: setting it raises no change notification.
        /// </summary>
        [Import]
        public ProgressView ItsProgressView
        {
            get { return _progressView; }
            set { _progressView = value; }
        }

        [Import]
        public SlidieComboView ItsSlidieComboView
        {
            get { return _slidieComboView; }
            set { _slidieComboView = value; }
        }

        #endregion
    }
}
