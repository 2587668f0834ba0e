/*
 * Draws a vertical line at the selected packet's time, placed with the shared axes generator's
 * XFor. A new bitmap is rendered on every call, so a changed ItsSelectedTime appears at the next
 * draw. With no selected time the bitmap is empty.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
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
                    // The column depends on the generator's last Generate; before that, XFor
                    // returns the left margin.
                    double x = itsAxesGenerator.XFor(ItsSelectedTime.Value, size.Width);
                    // The line runs from the top margin down to the height minus
                    // predefinedChartMargin × NUDGE_FACTOR.
                    context.DrawLine(itsPen, new Point(x, predefinedChartMargin), new Point(x, size.Height - predefinedChartMargin * NUDGE_FACTOR));
                }
            });
            return itsBitmap;
        }
    }
}
