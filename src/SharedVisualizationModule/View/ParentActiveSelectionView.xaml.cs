using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Filters.Models;
using Filters.Services;

using RalnoVan.ReportBuilder.Models;
using SharedVisualizationModule.ViewModel;

using Infrastructure;

using RalnoVan.Infrastructure;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for ParentActiveSelectionView.xaml
    /// </summary>
    [Export]
    public partial class ParentActiveSelectionView : IReportControlsHost
    {
        #region Dependency Properties

        /// <summary>
        /// The property related to the UI more accessor for the AS BssidNode.
        /// </summary>
        public static readonly DependencyProperty BssidNodeProperty =
            DependencyProperty.Register(
                "BssidNode",
                typeof (BssidActiveSelectionView),
                typeof (ParentActiveSelectionView),
                new PropertyMetadata(null));

        /// <summary>
        /// The property related to the UI more accessor for the AS ClientNode.
        /// </summary>
        public static readonly DependencyProperty ClientNodeProperty =
            DependencyProperty.Register(
                "ClientNode",
                typeof (ClientActiveSelectionView),
                typeof (ParentActiveSelectionView),
                new PropertyMetadata(null));

        /// <summary>
        /// The property related to the UI more accessor for the AS BssidGroupNode.
        /// </summary>
        public static readonly DependencyProperty BssidGroupNodeProperty =
            DependencyProperty.Register(
                "BssidGroupNode",
                typeof (EssidActiveSelectionView),
                typeof (ParentActiveSelectionView),
                new PropertyMetadata(null));

        /// <summary>
        /// The property related to the UI more accessor for the subframe node.
        /// </summary>
        public static readonly DependencyProperty SubframeNodeProperty =
            DependencyProperty.Register(
                "SubframeNode",
                typeof(ClientActiveSelectionView),
                typeof(ParentActiveSelectionView),
                new PropertyMetadata(null));

        /// <summary>
        /// The property related to the UI more accessor for the AS RootNode.
        /// </summary>
        public static readonly DependencyProperty RootNodeProperty =
            DependencyProperty.Register(
                "RootNode",
                typeof(RootActiveSelectionView),
                typeof(ParentActiveSelectionView),
                new PropertyMetadata(null));

        #endregion

        #region Backing fields

        /// <summary>
        /// The active selection view for bssids.
        /// </summary>
        private readonly BssidActiveSelectionView itsBssidNode;

        /// <summary>
        /// The active selection view for clients.
        /// </summary>
        private readonly ClientActiveSelectionView itsClientNode;

        /// <summary>
        /// The active selection view for grouped bssids.
        /// </summary>
        private readonly EssidActiveSelectionView itsBssidGroupNode;

        /// <summary>
        /// The active selection view for subframes.
        /// </summary>
        private readonly ClientActiveSelectionView itsSubframeNode;

        /// <summary>
        /// The active selection view for the root of the tree.
        /// </summary>
        private readonly RootActiveSelectionView itsRootNode;

        /// <summary>
        /// The active selection view for radios.
        /// </summary>
        private RadioActiveSelectionView itsRadioNode;

        /// <summary>
        /// Used to synchronize the treepie selector in the filter namespace, but different assembly namespace that is responsive
        /// to such state changes.
        /// </summary>
        private SelectedGroupTypeSynchronizer itsSelectedGroupTypeSynchronizer;

        #endregion

        #region Backing Properties

        /// <summary>
        /// The name of this container.
        /// </summary>
        public string ItsContainerName { get; set; }

        /// <summary>
        /// Determines if the container is visible.
        /// </summary>
        public bool ItsContainerVisiblityFlag { get; set; }

        #endregion

        #region Methods

        #endregion

        #region MEF Components

        /// <summary>
        /// Sets the view model.
        /// </summary>
        [Import]
        private ParentActiveSelectionViewModel itsViewModel
        {
            // The [Import] on this private property lets MEF supply the view model. Storing it as
            // the DataContext makes it the binding source for this view, and through inheritance
            // for child elements that do not set their own. The getter returns null whenever the
            // DataContext holds a different type.
            get => DataContext as ParentActiveSelectionViewModel;
            // Assigning null sets the DataContext to null instead of letting it inherit from the
            // parent element.
            set => DataContext = value;
        }

        #endregion
    }
}
