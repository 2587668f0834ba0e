/*
 * Shared drawing helpers for the presenters. Render runs a drawing callback into a frozen bitmap
 * of the requested size, and Text builds left-to-right text in the current UI culture.
 * CachedBitmap lets a presenter keep a rendered result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
    public abstract partial class AbstractPresenter
    {
        protected BitmapSource CachedBitmap;

        /// <summary>Renders a drawing of the given size into a bitmap.</summary>
        protected static BitmapSource Render(Size size, Action<DrawingContext> draw)
        {
            // The size is truncated to whole pixels and kept at least 1 px, so a 0.7 × 0 size
            // renders as 1 × 1.
            int width = Math.Max(1, (int)size.Width), height = Math.Max(1, (int)size.Height);
            var visual = new DrawingVisual();
            // The drawing context must be closed before the visual is rendered; otherwise its
            // content is not committed.
            using (DrawingContext context = visual.RenderOpen())
                draw(context);
            // At 96 DPI, one device-independent unit equals one pixel, so drawing coordinates are
            // bitmap pixels.
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            // Freezing makes the bitmap read-only and usable from other threads.
            bitmap.Freeze();
            return bitmap;
        }

        protected static FormattedText Text(string text, double size, Brush brush) =>
            new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), size, brush, 1.0);
    }
}
