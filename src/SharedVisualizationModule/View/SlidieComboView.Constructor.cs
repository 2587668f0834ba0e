/*
 * Constructs the combo view by loading its XAML-defined content.
 */
namespace SharedVisualizationModule.View
{
    public partial class SlidieComboView
    {
        public SlidieComboView()
        {
            InitializeComponent();
        }
    }
}
