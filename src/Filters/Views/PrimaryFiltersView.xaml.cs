namespace Filters.Views
{
    using Filters.Interfaces;
    using RalnoVan.Infrastructure.Events;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PrimaryFiltersView.xaml
    /// </summary>
    public partial class PrimaryFiltersView : UserControl
    {
        /// <summary>
        /// Set to true only after InitializeComponent returns.
        /// </summary>
        private bool initialized;
    }
}
