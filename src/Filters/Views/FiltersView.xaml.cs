/*
 * A shared MEF part for the filters pane: its constructor loads the XAML and binds the tabs to the
 * injected filter tab handler.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Filters.Models;

namespace Filters.Views
{
    /// <summary>The filters pane the dashboards show: the filter tabs.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class FiltersView : UserControl
    {
        [ImportingConstructor]
        public FiltersView(IFilterTabHandler filterTabHandler)
        {
            InitializeComponent();
            Tabs.DataContext = filterTabHandler;
        }
    }
}
