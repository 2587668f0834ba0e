using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infrastructure.Enums;
using PacketModel;
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
    public abstract partial class AbstractPresenter
    {
        protected BitmapSource CachedBitmap;

        /// <summary>Renders a drawing of the given size into a bitmap.</summary>
        protected static BitmapSource Render(Size size, Action<DrawingContext> draw)
        {
            int width = Math.Max(1, (int)size.Width), height = Math.Max(1, (int)size.Height);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
                draw(context);
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        protected static FormattedText Text(string text, double size, Brush brush) =>
            new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), size, brush, 1.0);
    }

    /// <summary>One bar per 500 ms bucket, its height the bucket's value for the treepie type over the largest one.</summary>
    public partial class PacketTimeBucketPresenter
    {
        public PacketTimeBucketPresenter(IList<PacketTimeBucket> buckets, IDictionary<TreepieTypeEnum, double> maximum, IDictionary<TreepieTypeEnum, double> minimum,
                                         TreepieTypeEnum type, Color color)
        {
            ItsPacketTimeBucket = itsPacketTimeBucket = buckets;
            ItsPacketBucketsMaxDict = itsPacketBucketsMaximumDict = maximum;
            ItsPacketBucketsMinDict = itsPacketBucketsMinimumDict = minimum;
            itsPacketBucketsMaxDict = maximum;
            ItsType = itsType = type;
            ItsCount = buckets.Count;
            ItsForeColor = color;
            FillBrush = new SolidColorBrush(color);
            itsPen = new Pen(FillBrush, 1);
            ItsTypeface = itsTypeface = new Typeface("Segoe UI");
            ItsBitmaps = itsBitmaps = new Dictionary<TreepieTypeEnum, BitmapSource>();
        }

        /// <summary>The bar heights, 0 to 1, of each bucket.</summary>
        public IList<double> ItsScaledValues
        {
            get
            {
                double max = Math.Max(ItsPacketBucketsMaxDict.TryGetValue(ItsType, out double m) ? m : 0.0, ItsType == TreepieTypeEnum.PercentUtilization ? 0.0 : defaultMinimum);
                return ItsPacketTimeBucket.Select(b => max > 0 ? PacketBucketsGenerator.ValueOf(b, ItsType) / max : 0.0).ToList();
            }
        }

        public override void ClearBitmap() => ItsBitmaps.Clear();

        public override BitmapSource GetBitmap(Size size)
        {
            if (ItsBitmaps.TryGetValue(ItsType, out BitmapSource cached) && cached.PixelWidth == (int)size.Width && cached.PixelHeight == (int)size.Height)
                return cached;
            IList<double> values = ItsScaledValues;
            double plotWidth = Math.Max(1, size.Width - defaultMargin - predefinedChartMargin);
            double plotHeight = Math.Max(1, size.Height - predefinedChartMargin * 2);
            double barWidth = values.Count == 0 ? 0 : Math.Max(1, Math.Min(predefinedGraphWidth, plotWidth / values.Count));
            BitmapSource bitmap = Render(size, context =>
            {
                for (int i = 0; i < values.Count; i++)
                {
                    double height = values[i] * plotHeight;
                    double x = defaultMargin + i * plotWidth / values.Count;
                    context.DrawRectangle(FillBrush, null, new Rect(x, predefinedChartMargin + plotHeight - height, barWidth, height));
                }
            });
            ItsBitmaps[ItsType] = bitmap;
            return bitmap;
        }
    }

    /// <summary>A line at the time of the selected packet.</summary>
    public partial class SelectedPacketHighlightPresenter
    {
        public SelectedPacketHighlightPresenter(AxesGenerator axesGenerator, DateTime packetTimeBucketMinimum)
        {
            itsAxesGenerator = axesGenerator;
            itsPacketTimeBucketMinimum = packetTimeBucketMinimum;
            FillBrush = Brushes.OrangeRed;
            itsPen = new Pen(FillBrush, 2);
        }

        /// <summary>The time of the selected packet, or null.</summary>
        public DateTime? ItsSelectedTime { get; set; }

        public override void ClearBitmap() => itsBitmap = null;

        public override BitmapSource GetBitmap(Size size)
        {
            itsBitmap = Render(size, context =>
            {
                if (ItsSelectedTime.HasValue)
                {
                    double x = itsAxesGenerator.XFor(ItsSelectedTime.Value, size.Width);
                    context.DrawLine(itsPen, new Point(x, predefinedChartMargin), new Point(x, size.Height - predefinedChartMargin * NUDGE_FACTOR));
                }
            });
            return itsBitmap;
        }
    }

    public partial class XAxisPresenter
    {
        public XAxisPresenter(AxesGenerator axesGenerator)
        {
            this.axesGenerator = axesGenerator;
            FillBrush = Shared.MG3Brushes.RalnoVanBlue;
        }

        public override void ClearBitmap() => background = null;

        /// <summary>The time labels along the bottom.</summary>
        public override BitmapSource GetBitmap(Size size) => background = Render(size, context =>
        {
            foreach (AxisDescriptorElement element in axesGenerator.ItsXAxisDescriptor?.ItsAxisDescriptorList ?? new List<AxisDescriptorElement>())
            {
                FormattedText label = Text(element.ItsLabelString, 10, FillBrush);
                context.DrawText(label, new Point(element.ItsCenterValue - label.Width / 2, size.Height - label.Height));
            }
        });
    }

    public partial class YAxisPresenter
    {
        public YAxisPresenter(AxesGenerator axesGenerator)
        {
            this.axesGenerator = axesGenerator;
            FillBrush = Shared.MG3Brushes.RalnoVanBlue;
        }

        public override void ClearBitmap() => background = null;

        /// <summary>The value labels along the left.</summary>
        public override BitmapSource GetBitmap(Size size) => background = Render(size, context =>
        {
            AxisDescriptor axis = axesGenerator.ItsYAxisDescriptor;
            foreach (AxisDescriptorElement element in axis?.ItsAxisDescriptorList ?? new List<AxisDescriptorElement>())
            {
                FormattedText label = Text(element.ItsLabelString, 10, FillBrush);
                context.DrawText(label, new Point(LeftMarginConst, element.ItsCenterValue - label.Height / 2));
            }
            if (axis != null)
                context.DrawText(Text(axis.ItsUnitString, 10, FillBrush), new Point(LeftMarginConst, 0));
        });
    }

    public partial class TickPresenter
    {
        public TickPresenter(AxesGenerator axesGenerator)
        {
            this.axesGenerator = axesGenerator;
        }

        public override void ClearBitmap() => background = null;

        /// <summary>Tick marks on both axes.</summary>
        public override BitmapSource GetBitmap(Size size) => background = Render(size, context =>
        {
            foreach (AxisDescriptorElement element in axesGenerator.ItsXAxisDescriptor?.ItsAxisDescriptorList ?? new List<AxisDescriptorElement>())
                context.DrawLine(tickPositive, new Point(element.ItsCenterValue, size.Height - Thickness - ticklength), new Point(element.ItsCenterValue, size.Height - Thickness));
            foreach (AxisDescriptorElement element in axesGenerator.ItsYAxisDescriptor?.ItsAxisDescriptorList ?? new List<AxisDescriptorElement>())
                context.DrawLine(tickNegative, new Point(TopMargin - ticklength, element.ItsCenterValue), new Point(TopMargin, element.ItsCenterValue));
        });
    }

    /// <summary>
    /// The axes of the time chart: six time labels across the capture and eight value labels from the smallest
    /// to the largest bucket value of the treepie type, placed in pixels of the chart.
    /// </summary>
    public partial class AxesGenerator
    {
        public void Generate(DateTime start, DateTime end, double minimum, double maximum, TreepieTypeEnum type, Size size)
        {
            ItsXAxisOffset = itsXAxisOffset = sharedDecorationMargin;
            ItsXAxisWidth = itsXAxisWidth = Math.Max(1, size.Width - sharedDecorationMargin - 15);
            ItsYAxisOffset = itsYAxisOffset = 15;
            ItsYAxisHeight = itsYAxisHeight = Math.Max(1, size.Height - 30);
            TimeSpan span = end > start ? end - start : TimeSpan.FromSeconds(1);
            ItsXAxisStepValue = itsXAxisStepValue = TimeSpan.FromTicks(span.Ticks / (xAxisDescriptorElementsCount - 1));
            ItsYAxisStepValue = itsYAxisStepValue = (maximum - minimum) / (yAxisDescriptorElementsCount - 1);
            ItsXAxisDescriptor = itsXAxisDescriptor = new AxisDescriptor
            {
                ItsTimeDescriptor = new TimeDescriptor { ItsMinValue = start, ItsMaxValue = start + span },
                ItsLabelPlacment = AxisLabelPlacementEnumeration.MinMax,
                ItsTickMarkControl = AxisTickMarkEnumeration.Centered,
                ItsUnitString = "time",
            };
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
            string unit = type == TreepieTypeEnum.PacketsPerSecond ? "packets/s" : type == TreepieTypeEnum.BytesPerSecond ? "bytes/s" : "% airtime";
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
            if (times == null || times.ItsRange.Ticks == 0)
                return sharedDecorationMargin;
            return ItsXAxisOffset + (time - times.ItsMinValue).Ticks / (double)times.ItsRange.Ticks * ItsXAxisWidth;
        }
    }
}
