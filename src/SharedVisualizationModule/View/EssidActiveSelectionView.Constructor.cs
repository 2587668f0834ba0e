/*
 * Builds the ESSID active-selection view from its markup.
 */
namespace SharedVisualizationModule.View
{
    public partial class EssidActiveSelectionView
    {
        public EssidActiveSelectionView()
        {
            InitializeComponent();
        }
    }
}
