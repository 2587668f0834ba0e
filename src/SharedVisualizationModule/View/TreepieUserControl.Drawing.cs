/*
 * Draws the current treepie as a ring of arcs centred on a canvas. It redraws when the view model
 * reports a change to ItsTreepies, when the canvas is resized, and when a new view model is set.
 * Arc clicks and the back button both go through the view model's switch command. The ViewModel
 * setter moves the PropertyChanged subscription from the old model to the new one, so only one
 * model drives the view.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    public partial class TreepieUserControl
    {
        private TreepieViewModel viewModel;

        public TreepieUserControl()
        {
            InitializeComponent();
            itsLoadedFlag = true;
        }

        /// <summary>The treepie to draw; the view redraws whenever its treepies change.</summary>
        public TreepieViewModel ViewModel
        {
            get => viewModel;
            set
            {
                // Unhooking the old model keeps a replaced view model from redrawing this control.
                if (viewModel != null)
                    viewModel.PropertyChanged -= OnViewModelPropertyChanged;
                viewModel = value;
                DataContext = value;
                if (value != null)
                    value.PropertyChanged += OnViewModelPropertyChanged;
                Redraw();
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatcher.Invoke runs Redraw synchronously on the control's thread, which owns the
            // canvas children, whatever thread raised the change.
            if (e.PropertyName == "ItsTreepies")
                Dispatcher.Invoke(Redraw);
        }

        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e) => Redraw();

        /// <summary>Draws the arcs of the last treepie (the node the user is at) as a ring in the middle of the canvas.</summary>
        private void Redraw()
        {
            arcCanvas.Children.Clear();
            // The last treepie is the one shown; a missing view model, list or arc list leaves the
            // canvas empty.
            TreepieBaseViewModel treepie = viewModel?.ItsTreepies?.LastOrDefault();
            if (treepie?.ItsArcList == null)
                return;
            // Half the canvas's shorter side, less 4 px, floored at 0; for a 300×200 canvas this
            // gives 100 − 4 = 96.
            TreepieRadius = System.Math.Max(0, System.Math.Min(arcCanvas.ActualWidth, arcCanvas.ActualHeight) / 2 - 4);
            // Passes the radius back to the view model so it knows the size the ring was drawn at.
            viewModel.ItsTreepieRadius = TreepieRadius;
            ArcList = treepie.ItsArcList;
            foreach (Arc arc in treepie.ItsArcList)
            {
                arc.ItsCenterX = arcCanvas.ActualWidth / 2;
                arc.ItsCenterY = arcCanvas.ActualHeight / 2;
                // The hole is 35% of the radius; with a radius of 96 it is 33.6 px.
                arc.ItsInnerRadius = TreepieRadius * 0.35;
                arc.ItsOuterRadius = TreepieRadius;
                // Removing before adding leaves an arc that is reused across redraws with exactly
                // one click handler, not one per redraw.
                arc.MouseLeftButtonUp -= OnArcClicked;
                arc.MouseLeftButtonUp += OnArcClicked;
                arcCanvas.Children.Add(arc);
            }
        }

        private void OnArcClicked(object sender, MouseButtonEventArgs e)
        {
            ArcSelected = (Arc)sender;
            viewModel?.ItsSwitchCommand.Execute(sender);
        }

        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            var treepies = viewModel?.ItsTreepies;
            // Going back switches to the second-to-last treepie; with three it executes on index
            // 1, and with one or none nothing happens.
            if (treepies != null && treepies.Count > 1)
                viewModel.ItsSwitchCommand.Execute(treepies[treepies.Count - 2]);
        }
    }
}
