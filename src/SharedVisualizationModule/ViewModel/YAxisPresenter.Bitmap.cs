/*
 * Draws the value labels of the y axis into a bitmap at the left margin, each label centred
 * vertically on its element's center value. The unit string goes at the top. The result is cached
 * in background until ClearBitmap resets it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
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
                // For a label 12 high with a center of 50, y = 50 − 6 = 44.
                context.DrawText(label, new Point(LeftMarginConst, element.ItsCenterValue - label.Height / 2));
            }
            // The unit text needs the descriptor itself, so it is drawn only when one exists. The
            // loop above is just empty in that case.
            if (axis != null)
                context.DrawText(Text(axis.ItsUnitString, 10, FillBrush), new Point(LeftMarginConst, 0));
        });
    }
}
