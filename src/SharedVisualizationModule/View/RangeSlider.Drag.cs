/*
 * Implements a slider with a draggable range. Three template thumbs move the start, the end or
 * both, and borders on a canvas show the parts outside and inside the range. Thumb drags go
 * through Drag. It measures the total pixel movement from values saved at drag start, clamps them
 * to Minimum–Maximum with at least MinimumRangeSpan between ends, and writes them back with
 * SetCurrentValue. Arrange repositions every part whenever the range, the bounds or the size
 * change, and after the template is applied. Template parts that are missing are skipped.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SharedVisualizationModule.View
{
    public partial class RangeSlider
    {
        /// <summary>
        /// The start and end saved when a drag begins, and the pixel movement added up since then.
        /// </summary>
        private double dragStart, dragEnd, dragX;

        static RangeSlider()
        {
            // Makes the control use the default style keyed to RangeSlider rather than the base
            // control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RangeSlider), new FrameworkPropertyMetadata(typeof(RangeSlider)));
        }

        /// <summary>Registered without a change callback: the thumbs follow the range and its bounds here.</summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Any change to the range or its bounds re-lays-out the thumbs and fills.
            if (e.Property == RangeStartProperty || e.Property == RangeEndProperty || e.Property == MinimumProperty || e.Property == MaximumProperty)
                Arrange();
        }

        public RangeSlider()
        {
            SizeChanged += (sender, args) => Arrange();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            itsSelectedRangeBorder = GetTemplateChild(itsSelectedRangeBorderName) as Border;
            itsLeftFillBorder = GetTemplateChild(LeftFillBorder) as Border;
            itsRightFillBorder = GetTemplateChild(RightFillBorder) as Border;
            itsOverlayBorder = GetTemplateChild(itsOverlayBorderName) as Border;
            itsOverlayCanvas = GetTemplateChild(itsOverlayCanvasName) as Canvas;
            itsRangeStartThumb = GetTemplateChild(itsRangeStartThumbName) as Thumb;
            itsRangeEndThumb = GetTemplateChild(itsRangeEndThumbName) as Thumb;
            itsRangeCenterThumb = GetTemplateChild(itsRangeCenterThumbName) as Thumb;
            foreach (Thumb thumb in new[] { itsRangeStartThumb, itsRangeEndThumb, itsRangeCenterThumb }.Where(t => t != null))
            {
                // Every drag starts from the current range with the pixel total reset. Each move
                // is then measured from this snapshot, so clamping at one step does not carry into
                // the next.
                thumb.DragStarted += (sender, e) => { dragStart = RangeStart; dragEnd = RangeEnd; dragX = 0; };
                thumb.DragCompleted += (sender, e) => itsRangeChangeCompleted?.Invoke(this, EventArgs.Empty);
            }
            if (itsRangeStartThumb != null) itsRangeStartThumb.DragDelta += (s, e) => Drag(e.HorizontalChange, true, false);
            if (itsRangeEndThumb != null) itsRangeEndThumb.DragDelta += (s, e) => Drag(e.HorizontalChange, false, true);
            if (itsRangeCenterThumb != null) itsRangeCenterThumb.DragDelta += (s, e) => Drag(e.HorizontalChange, true, true);
            Arrange();
        }

        /// <summary>
        /// Zero before layout, so a drag with no width does not move the range.
        /// </summary>
        private double ValuePerPixel => ActualWidth > 0 ? (Maximum - Minimum) / ActualWidth : 0.0;

        /// <summary>Moves the start, the end or both (the centre thumb) within Minimum–Maximum, keeping at least MinimumRangeSpan.</summary>
        internal void Drag(double pixels, bool moveStart, bool moveEnd)
        {
            dragX += pixels;
            double delta = dragX * ValuePerPixel;
            double start = dragStart, end = dragEnd;
            if (moveStart && moveEnd)
            {
                // Clamping the delta keeps the span intact at either bound. For example, with
                // Minimum 0, Maximum 100 and a range of 20–50, a delta of 60 is cut to 50, giving
                // 70–100.
                delta = Math.Max(Minimum - dragStart, Math.Min(Maximum - dragEnd, delta));
                start += delta;
                end += delta;
            }
            else if (moveStart)
                start = Math.Max(Minimum, Math.Min(dragStart + delta, dragEnd - MinimumRangeSpan));
            else
                end = Math.Min(Maximum, Math.Max(dragEnd + delta, dragStart + MinimumRangeSpan));
            // SetCurrentValue changes the value without replacing any binding on the property. The
            // handle-adjusted fields record the same values.
            SetCurrentValue(RangeStartProperty, itsHandleAdjustedRangeStart = start);
            SetCurrentValue(RangeEndProperty, itsHandleAdjustedRangeEnd = end);
            itsRangeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Arrange()
        {
            // Nothing is placed until the template canvas exists and both the range and the width
            // are positive, which also avoids dividing by zero.
            if (itsOverlayCanvas == null || Maximum <= Minimum || ActualWidth <= 0)
                return;
            // Maps values to pixels linearly. For example, with bounds 0–100 and a width of 200, a
            // start of 25 lands at x = 50.
            double left = (RangeStart - Minimum) / (Maximum - Minimum) * ActualWidth;
            double right = (RangeEnd - Minimum) / (Maximum - Minimum) * ActualWidth;
            Place(itsLeftFillBorder, 0, left);
            Place(itsSelectedRangeBorder, left, right - left);
            Place(itsRangeCenterThumb, left, right - left);
            Place(itsRightFillBorder, right, ActualWidth - right);
            // The end thumbs are 8 pixels wide and centred on the range edges.
            Place(itsRangeStartThumb, left - 4, 8);
            Place(itsRangeEndThumb, right - 4, 8);
        }

        private void Place(FrameworkElement element, double x, double width)
        {
            if (element == null)
                return;
            Canvas.SetLeft(element, x);
            // A negative width, as when the end falls left of the start, is clamped to zero.
            element.Width = Math.Max(0, width);
            element.Height = ActualHeight;
        }
    }
}
