/*
 * Constructs the treepie title control by loading its XAML-defined content.
 */
namespace SharedVisualizationModule.View
{
    public partial class TreepieTitleUserControl
    {
        public TreepieTitleUserControl()
        {
            InitializeComponent();
        }
    }
}
