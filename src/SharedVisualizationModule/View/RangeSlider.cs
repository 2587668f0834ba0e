using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Represents a range slider, a slider with two sliding points that represent
    /// a range of values inclusively between them.
    /// </summary>
    public partial class RangeSlider : Control
    {
        #region Backing fields

        /// <summary>
        /// The name of the RangeCenterThumb template part.
        /// </summary>
        const string itsRangeCenterThumbName = "RangeCenterThumb";

        /// <summary>
        /// The name of the RangeEndThumb template part.
        /// </summary>
        const string itsRangeEndThumbName = "RangeEndThumb";

        /// <summary>
        /// The name of the RangeStartThumb template part.
        /// </summary>
        const string itsRangeStartThumbName = "RangeStartThumb";

        /// <summary>
        /// The name of the SelectedRangeBorder template part.
        /// </summary>
        const string itsSelectedRangeBorderName = "SelectedRangeBorder";

        /// <summary>
        /// The name of the LeftFillBorder template part.
        /// </summary>
        const string LeftFillBorder = "LeftFillBorder";

        /// <summary>
        /// The name of the OverlayBorder template part.
        /// </summary>
        const string itsOverlayBorderName = "OverlayBorder";

        /// <summary>
        /// The name of the OverlayCanvas template part.
        /// </summary>
        const string itsOverlayCanvasName = "OverlayCanvas";

        /// <summary>
        /// The name of the RightFillBorder template part.
        /// </summary>
        const string RightFillBorder = "RightFillBorder";

        /// <summary>
        /// Internal reference to the SelectedRangeBorder template part.
        /// </summary>
        private Border itsSelectedRangeBorder;

        /// <summary>
        /// Gets or sets the maximum of the range of values supported by the control.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(RangeSlider), new PropertyMetadata(0.0, null));

        /// <summary>
        /// Gets or sets the minimum of the range of values supported by the control.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(RangeSlider), new PropertyMetadata(0.0, null));

        /// <summary>
        /// Gets or sets the minimum range span that is allowed.
        /// </summary>
        public static readonly DependencyProperty MinimumRangeSpanProperty =
            DependencyProperty.Register("MinimumRangeSpan", typeof(double), typeof(RangeSlider), new PropertyMetadata(0.0, null));

        /// <summary>
        /// Internal reference to the LeftFillBorder template part.
        /// </summary>
        private Border itsLeftFillBorder;

        /// <summary>
        /// Internal reference to the OverlayCanvas template part.
        /// </summary>
        private Canvas itsOverlayCanvas;

        /// <summary>
        /// Gets or sets the range end. 
        /// </summary>
        public static readonly DependencyProperty RangeEndProperty =
            DependencyProperty.Register("RangeEnd", typeof(double), typeof(RangeSlider), new PropertyMetadata(0.0, null));

        /// <summary>
        /// Internal reference to the RangeEndThumb template part.
        /// </summary>
        private Thumb itsRangeEndThumb;

        /// <summary>
        /// Gets or sets the range start.
        /// </summary>
        public static readonly DependencyProperty RangeStartProperty =
            DependencyProperty.Register("RangeStart", typeof(double), typeof(RangeSlider), new PropertyMetadata(0.0, null));

        /// <summary>
        /// Internal reference to the RangeStartThumb template part.
        /// </summary>
        private Thumb itsRangeStartThumb;

        /// <summary>
        /// Internal reference to the RangeCenterThumb template part.
        /// </summary>
        private Thumb itsRangeCenterThumb;

        /// <summary>
        /// Internal reference to the OverlayBorder template part.
        /// </summary>
        private Border itsOverlayBorder;

        /// <summary>
        /// Gets or sets the color that will be tinted over the control to represent the 
        /// unselected range.
        /// </summary>
        public static readonly DependencyProperty TintColorProperty =
            DependencyProperty.Register("TintColor", typeof(SolidColorBrush), typeof(RangeSlider), new PropertyMetadata(Brushes.Transparent, null));

        /// <summary>
        /// Internal reference to the RightFillBorder template part.
        /// </summary>
        private Border itsRightFillBorder;

        /// <summary>
        /// Keeps track of the position of the mouse, so we know where it left-clicked on the range
        /// slider when it was pressed down and released.
        /// </summary>
        private Point itsMouseDownPosition;

        /// <summary>
        /// Keeps track of the position of the range start, so we know where the range start was
        /// when it was left-clicked and held.
        /// </summary>
        private Point itsMouseDownRangeStartPosition;

        /// <summary>
        /// Keeps track of the position of the range end, so we know where the range end was
        /// when it was left-clicked and held.
        /// </summary>
        private Point itsMouseDownRangeEndPosition;

        /// <summary>
        /// The logic for setting the position of the RangeCenterThumb gets a bit cumbersome to read,
        /// so I added properties for getting the adjusted range endpoints.
        /// </summary>
        private double itsHandleAdjustedRangeStart;
        /// <summary>
        /// Drag writes these with the same values it gives RangeStart and RangeEnd. Until the first
        /// drag they hold 0.0.
        /// </summary>
        private double itsHandleAdjustedRangeEnd;

        /// <summary>
        /// The event handler for changing range thumb positions.
        /// </summary>
        private EventHandler itsRangeChanged;

        /// <summary>
        /// The event handler for changing the range thumb positions.
        /// </summary>
        private EventHandler itsRangeChangeCompleted;

        #endregion

        #region Backing Property Accessors
        
        /// <summary>
        /// Gets or sets the maximum value of the range of values supoorted by the control.
        /// </summary>
        /// <value>The maximum value.</value>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            // Not coerced. A Maximum at or below Minimum is stored as given, and Arrange then
            // leaves the parts where they were.
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum value of the range of values supported by the control.
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            // The same rule applies: the value is stored without checking it against Maximum.
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum range span that is allowed.
        /// </summary>
        /// <value>The minimum range span.</value>
        public double MinimumRangeSpan
        {
            // Drag keeps the start and end at least this far apart. It is measured in value units,
            // not pixels. Zero lets the thumbs meet.
            get { return (double)GetValue(MinimumRangeSpanProperty); }
            set { SetValue(MinimumRangeSpanProperty, value); }
        }

        /// <summary>
        /// Gets or sets the end point of the selected range.
        /// </summary>
        public double RangeEnd
        {
            get { return (double)GetValue(RangeEndProperty); }
            // Stored without clamping to Minimum–Maximum. Only a drag clamps the value. Any change
            // re-arranges the parts through OnPropertyChanged.
            set { SetValue(RangeEndProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start point of the selected range.
        /// </summary>
        public double RangeStart
        {
            get { return (double)GetValue(RangeStartProperty); }
            // SetValue here replaces a one-way binding, unlike the SetCurrentValue calls in Drag.
            set { SetValue(RangeStartProperty, value); }
        }

        /// <summary>
        /// Gets the range start adjusted for the width of the range handles (useful when you need to
        /// position an object based off the range start).
        /// </summary>
        public double HandleAdjustedRangeStart
        {
            get
            {
                // Tracks the last drag, not the current property value, so it can differ after
                // RangeStart is set directly.
                return itsHandleAdjustedRangeStart;
            }
        }

        /// <summary>
        /// Gets the range end, adjusted for the width of the range handles (useful when you need to
        /// position an object based off the range end).
        /// </summary>
        public double HandleAdjustedRangeEnd
        {
            get
            {
                // Tracks the last drag, so it can differ after RangeEnd is set directly.
                return itsHandleAdjustedRangeEnd;
            }
        }

        /// <summary>
        /// Gets or sets the color that will be tinted over the control to represent the 
        /// unselected range.
        /// </summary>
        /// <value>The color of the tint.</value>
        public SolidColorBrush TintColor
        {
            // Defaults to the shared transparent brush, so no tint shows until one is set.
            get { return (SolidColorBrush)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event that's raised when the Range property changes on the range slider.
        /// </summary>
        public event EventHandler RangeChanged
        {
            add
            {
                // Handlers are kept in a private delegate that Drag invokes on every move. The
                // null-conditional call skips the invocation when there are no subscribers.
                itsRangeChanged += value;
            }
            remove
            {
                itsRangeChanged -= value;
            }
        }

        /// <summary>
        /// Event that's raised when the range is no longer being changed; aka range
        /// changing has been completed.
        /// </summary>
        public event EventHandler RangeChangeCompleted
        {
            add
            {
                // Invoked from DragCompleted of any of the three thumbs.
                itsRangeChangeCompleted += value;
            }
            remove
            {
                itsRangeChangeCompleted -= value;
            }
        }

        #endregion
    }
}
