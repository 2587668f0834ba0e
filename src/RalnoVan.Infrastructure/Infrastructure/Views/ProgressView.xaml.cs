using System.ComponentModel.Composition;
using System.Windows.Controls;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>Shows the progress of the active loading, processing or capturing work.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProgressView : UserControl
    {
        [ImportingConstructor]
        public ProgressView(ProgressNotificationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
