/*
 * Loads the filter tabs view's XAML, then marks the view as initialized.
 */
namespace Filters.Views
{
    public partial class FilterTabsView
    {
        public FilterTabsView()
        {
            InitializeComponent();
            initialized = true;
        }
    }
}
