using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Filters;
using SharedVisualizationModule.ViewModel;
using Filters.Models;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for BreadcrumbUserControl.xaml
    /// </summary>
    [Export(typeof(IHeaderTabElement))]
    public partial class BreadcrumbUserControl : IHeaderTabElement
    {
        #region Constructors

        #endregion

        #region MEF Components

        /// <summary>
        /// Sets what view model the view uses.
        /// </summary>
        [Import]
        private SubscribedCollectionViewModel itsViewModel
        {
            // Setter-only import: MEF supplies the view model as DataContext. The class is
            // exported as IHeaderTabElement, so that is how the distributor receives this control.
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Backing Properties

        /// <summary>
        /// A property to save a tag.
        /// </summary>
        public object ItsTag { get; set; }

        #endregion

        #region Event-handling Methods

        #endregion
    }
}
