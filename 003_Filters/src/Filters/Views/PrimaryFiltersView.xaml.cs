namespace Filters.Views
{
    using Controls;
    using Filters.Interfaces;
    using Filters.Panes;
    using RalnoVan.Infrastructure.Events;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PrimaryFiltersView.xaml
    /// </summary>
    public partial class PrimaryFiltersView : UserControl
    {
        private bool initialized;
    }
}
