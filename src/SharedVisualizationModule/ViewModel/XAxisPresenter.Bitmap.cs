/*
 * Draws the time labels of the x axis into a bitmap, with each label centred horizontally on its
 * element's center value and resting on the bottom edge. The result is kept in background until
 * ClearBitmap drops it. A null descriptor gives a bitmap with no labels.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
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
                // For a label 30 wide with a center of 100, x = 100 − 15 = 85, and y = size.Height
                // − label.Height, so the text sits on the bottom edge.
                context.DrawText(label, new Point(element.ItsCenterValue - label.Width / 2, size.Height - label.Height));
            }
        });
    }
}
