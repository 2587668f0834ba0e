/*
 * Binds the alias window to its view model and closes the window when the view model raises
 * Closed.
 */
using System;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    public partial class AliasWindow
    {
        public AliasWindow(AliasWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            EventHandler close = null;
            // The handler removes itself before closing, so the view model keeps no reference to a
            // closed window.
            close = (sender, args) => { viewModel.Closed -= close; Close(); };
            viewModel.Closed += close;
        }
    }
}
