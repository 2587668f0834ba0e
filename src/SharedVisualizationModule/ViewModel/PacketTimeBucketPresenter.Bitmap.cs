/*
 * Draws one coloured series of time buckets as a bar-chart bitmap for one treepie type. Each
 * bucket's value for that type is divided by the type's maximum to get a 0–1 height. The bars are
 * spread evenly across the plot and grow up from its baseline. GetBitmap keeps the result per type
 * and reuses it while the requested pixel size is unchanged; ClearBitmap discards it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infrastructure.Enums;
using PacketModel;
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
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
                // The maximum comes from the dictionary, or 0 if missing. It is floored at
                // defaultMinimum, except for PercentUtilization, which is floored at 0. With a
                // maximum of 50, a bucket value of 25 gives 0.5; a maximum of 0 makes every height
                // 0.
                double max = Math.Max(ItsPacketBucketsMaxDict.TryGetValue(ItsType, out double m) ? m : 0.0, ItsType == TreepieTypeEnum.PercentUtilization ? 0.0 : defaultMinimum);
                return ItsPacketTimeBucket.Select(b => max > 0 ? PacketBucketsGenerator.ValueOf(b, ItsType) / max : 0.0).ToList();
            }
        }

        public override void ClearBitmap() => ItsBitmaps.Clear();

        public override BitmapSource GetBitmap(Size size)
        {
            // A cached bitmap is reused only if it matches the truncated width and height; any
            // other size is rendered again and replaces it.
            if (ItsBitmaps.TryGetValue(ItsType, out BitmapSource cached) && cached.PixelWidth == (int)size.Width && cached.PixelHeight == (int)size.Height)
                return cached;
            IList<double> values = ItsScaledValues;
            // defaultMargin is left on the left and predefinedChartMargin on the right; the height
            // loses predefinedChartMargin at the top and at the bottom.
            double plotWidth = Math.Max(1, size.Width - defaultMargin - predefinedChartMargin);
            double plotHeight = Math.Max(1, size.Height - predefinedChartMargin * 2);
            // Each bar is as wide as its slot, capped at predefinedGraphWidth and at least 1 px; a
            // 500 px plot with 100 buckets gives 5 px bars when the cap allows it.
            double barWidth = values.Count == 0 ? 0 : Math.Max(1, Math.Min(predefinedGraphWidth, plotWidth / values.Count));
            BitmapSource bitmap = Render(size, context =>
            {
                for (int i = 0; i < values.Count; i++)
                {
                    double height = values[i] * plotHeight;
                    // Bar i starts at the left edge of slot i, so bars keep even spacing even when
                    // they are narrower than their slot.
                    double x = defaultMargin + i * plotWidth / values.Count;
                    // The top of the rectangle is the baseline minus the bar height, so a value of
                    // 1 fills the plot from its top margin down.
                    context.DrawRectangle(FillBrush, null, new Rect(x, predefinedChartMargin + plotHeight - height, barWidth, height));
                }
            });
            ItsBitmaps[ItsType] = bitmap;
            return bitmap;
        }
    }
}
