namespace Filters.Views
{
    using Filters.Interfaces;
    using RalnoVan.Infrastructure.Interfaces;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for FilterTabsView.xaml
    /// </summary>
    public partial class FilterTabsView : UserControl
    {
        /// <summary>
        /// Set to true only after InitializeComponent returns.
        /// </summary>
        private bool initialized;
    }
}
