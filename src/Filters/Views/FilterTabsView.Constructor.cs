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

    public partial class PrimaryFiltersView
    {
        public PrimaryFiltersView()
        {
            InitializeComponent();
            initialized = true;
        }
    }
}
