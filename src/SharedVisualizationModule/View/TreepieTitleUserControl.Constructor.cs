using System;
using System.ComponentModel.Composition;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    public partial class TreepieTitleUserControl
    {
        public TreepieTitleUserControl()
        {
            InitializeComponent();
        }
    }

    public partial class BreadcrumbUserControl
    {
        public BreadcrumbUserControl()
        {
            InitializeComponent();
            ItsTag = "Breadcrumb";
        }
    }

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

    public partial class EssidActiveSelectionView
    {
        public EssidActiveSelectionView()
        {
            InitializeComponent();
        }
    }

    public partial class AliasWindow
    {
        public AliasWindow(AliasWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            EventHandler close = null;
            close = (sender, args) => { viewModel.Closed -= close; Close(); };
            viewModel.Closed += close;
        }
    }
}
