/*
 * Builds the summary selection view. It stores the root, group, BSSID, client and radio node views
 * from markup in fields and creates a fresh group-type synchronizer.
 */
namespace SharedVisualizationModule.View
{
    public partial class ParentActiveSelectionView
    {
        public ParentActiveSelectionView()
        {
            InitializeComponent();
            ItsContainerName = "Summary";
            ItsContainerVisiblityFlag = true;
            itsRootNode = rootNodeView;
            itsBssidGroupNode = essidNodeView;
            itsBssidNode = bssidNodeView;
            itsClientNode = clientNodeView;
            itsRadioNode = radioNodeView;
            itsSelectedGroupTypeSynchronizer = new Filters.Services.SelectedGroupTypeSynchronizer();
        }
    }
}
