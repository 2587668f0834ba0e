/*
 * Loads the primary filters view's XAML, then marks the view as initialized.
 */
namespace Filters.Views
{
    public partial class PrimaryFiltersView
    {
        public PrimaryFiltersView()
        {
            InitializeComponent();
            initialized = true;
        }
    }
}
