/*
 * Shows a stack of presenter bitmaps and reports the range the user picked on its slider. Setting
 * Presenters, or resizing the control, clears the layer panel and adds one unstretched image per
 * presenter, in list order. When the slider reports a finished change, the chosen start and end
 * are written into Range as one value.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SharedVisualizationModule.View
{
    using SharedVisualizationModule.ViewModel;

    public partial class Slidie
    {
        static Slidie()
        {
            // Registered in the static constructor so the change callback can redraw. Assigning a
            // different list triggers a redraw; editing the items of the same list does not.
            PresentersProperty = DependencyProperty.Register("Presenters", typeof(IList<AbstractPresenter>), typeof(Slidie),
                                                             new PropertyMetadata(null, (d, e) => ((Slidie)d).Draw()));
        }

        public Slidie()
        {
            InitializeComponent();
            SizeChanged += (sender, args) => { Size = args.NewSize; Draw(); };
            // Range is set only when a drag completes, so positions passed through mid-drag are
            // not reported.
            rangeSlider.RangeChangeCompleted += (sender, args) =>
                SetValue(RangeProperty, new PacketModel.Range(rangeSlider.RangeStart, rangeSlider.RangeEnd));
        }

        /// <summary>The range the slider selected, in seconds from the start of the capture.</summary>
        public PacketModel.Range Range
        {
            get => (PacketModel.Range)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }

        /// <summary>Each presenter's bitmap, one over another.</summary>
        private void Draw()
        {
            layers.Children.Clear();
            // The layers are cleared first, so a control with no presenters or no area shows
            // nothing rather than old images.
            if (Presenters == null || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            foreach (AbstractPresenter presenter in Presenters)
                layers.Children.Add(new Image { Source = presenter.GetBitmap(new Size(ActualWidth, ActualHeight)), Stretch = Stretch.None });
        }
    }
}
