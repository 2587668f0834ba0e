/*
 * Lays out the axes of the time chart in pixels from a start and end time, a value range, the
 * treepie type and a chart size. Generate stores the plot offsets and sizes, the time and value
 * steps, and a descriptor with positioned labels for each axis. XFor maps a time to a pixel column
 * using the X descriptor and plot width that Generate stored last, so Generate must run first. The
 * tick and highlight presenters read the same instance.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Infrastructure.Enums;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// The axes of the time chart: six time labels across the capture and eight value labels from the smallest
    /// to the largest bucket value of the treepie type, placed in pixels of the chart.
    /// </summary>
    public partial class AxesGenerator
    {
        public void Generate(DateTime start, DateTime end, double minimum, double maximum, TreepieTypeEnum type, Size size)
        {
            // The plot starts sharedDecorationMargin from the left and leaves 15 px on the right.
            ItsXAxisOffset = itsXAxisOffset = sharedDecorationMargin;
            ItsXAxisWidth = itsXAxisWidth = Math.Max(1, size.Width - sharedDecorationMargin - 15);
            ItsYAxisOffset = itsYAxisOffset = 15;
            // 15 px is left above and below the plot; the height is kept at 1 px or more.
            ItsYAxisHeight = itsYAxisHeight = Math.Max(1, size.Height - 30);
            // A zero or reversed span becomes one second, so the steps below and XFor never divide
            // by a zero range.
            TimeSpan span = end > start ? end - start : TimeSpan.FromSeconds(1);
            // Dividing by one less than the label count puts labels at both ends; for example, a
            // 60 s span with 6 labels gives 12 s steps.
            ItsXAxisStepValue = itsXAxisStepValue = TimeSpan.FromTicks(span.Ticks / (xAxisDescriptorElementsCount - 1));
            // When the minimum equals the maximum the step is 0, and every value label shows the
            // same number.
            ItsYAxisStepValue = itsYAxisStepValue = (maximum - minimum) / (yAxisDescriptorElementsCount - 1);
            ItsXAxisDescriptor = itsXAxisDescriptor = new AxisDescriptor
            {
                ItsTimeDescriptor = new TimeDescriptor { ItsMinValue = start, ItsMaxValue = start + span },
                ItsLabelPlacment = AxisLabelPlacementEnumeration.MinMax,
                ItsTickMarkControl = AxisTickMarkEnumeration.Centered,
                ItsUnitString = "time",
            };
            // XFor runs inside this selector and reads ItsXAxisDescriptor, ItsXAxisOffset and
            // ItsXAxisWidth, so those must be assigned before the list is built, as they are
            // above.
            ItsXAxisDescriptor.ItsAxisDescriptorList = Enumerable.Range(0, xAxisDescriptorElementsCount).Select(i =>
                {
                    DateTime time = start + TimeSpan.FromTicks(ItsXAxisStepValue.Ticks * i);
                    return new AxisDescriptorElement
                    {
                        ItsCenterTime = time,
                        ItsCenterValue = XFor(time, size.Width),
                        ItsLabelString = time.ToString("HH:mm:ss", CultureInfo.CurrentCulture),
                        ItsValueStepBetweenLabels = ItsXAxisWidth / (xAxisDescriptorElementsCount - 1),
                    };
                }).ToList();
            // Any type other than the two rate types is labelled as airtime percentage.
            string unit = type == TreepieTypeEnum.PacketsPerSecond ? "packets/s" : type == TreepieTypeEnum.BytesPerSecond ? "bytes/s" : "% airtime";
            // Value labels run from the bottom up: with offset 15, height 130 and 8 labels, i = 0
            // sits at 145, i = 7 at 15, and each row is 130/7 ≈ 18.6 px apart.
            ItsYAxisDescriptor = itsYAxisDescriptor = new AxisDescriptor
            {
                ItsScalarDescriptor = new ScalarDescriptor { ItsMinValue = minimum, ItsMaxValue = maximum },
                ItsLabelPlacment = AxisLabelPlacementEnumeration.MinMax,
                ItsTickMarkControl = AxisTickMarkEnumeration.Bordering,
                ItsUnitString = unit,
                ItsAxisDescriptorList = Enumerable.Range(0, yAxisDescriptorElementsCount).Select(i => new AxisDescriptorElement
                {
                    ItsCenterValue = ItsYAxisOffset + ItsYAxisHeight - i * ItsYAxisHeight / (yAxisDescriptorElementsCount - 1),
                    ItsLabelString = (minimum + ItsYAxisStepValue * i).ToString("0.#", CultureInfo.CurrentCulture),
                    ItsValueStepBetweenLabels = ItsYAxisStepValue,
                }).ToList(),
            };
        }

        /// <summary>The pixel column of a time.</summary>
        public double XFor(DateTime time, double width)
        {
            TimeDescriptor times = ItsXAxisDescriptor?.ItsTimeDescriptor;
            // Before Generate, or with a zero-length time range, every time maps to the left
            // margin.
            if (times == null || times.ItsRange.Ticks == 0)
                return sharedDecorationMargin;
            // This is a linear map of the time's share of the range onto the plot width: with
            // offset 40 and width 500, a time halfway through maps to 290. Times outside the range
            // are not clamped.
            return ItsXAxisOffset + (time - times.ItsMinValue).Ticks / (double)times.ItsRange.Ticks * ItsXAxisWidth;
        }
    }
}
