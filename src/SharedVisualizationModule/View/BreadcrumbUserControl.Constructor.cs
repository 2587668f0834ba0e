/*
 * Builds the breadcrumb control and tags it "Breadcrumb".
 */
namespace SharedVisualizationModule.View
{
    public partial class BreadcrumbUserControl
    {
        public BreadcrumbUserControl()
        {
            InitializeComponent();
            ItsTag = "Breadcrumb";
        }
    }
}
