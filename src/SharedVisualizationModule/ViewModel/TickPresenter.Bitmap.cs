/*
 * Draws tick marks at the label positions held in the shared axes generator. A new bitmap is
 * rendered on every call. A missing descriptor is treated as an empty list, so that axis gets no
 * ticks.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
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
}
