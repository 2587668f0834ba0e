/*
 * Supplies resources for the product's look: the message font family becomes Segoe UI, and the key
 * "RalnoVanBlueBrush" maps to one shared brush.
 */
using System.Windows;
using System.Windows.Media;

namespace RalnoVanInfrastructure.Styles
{
    /// <summary>The base look of the product's controls.</summary>
    public class RalnoVanBaseControlStyle : ResourceDictionary
    {
        public RalnoVanBaseControlStyle()
        {
            this[SystemFonts.MessageFontFamilyKey] = new FontFamily("Segoe UI");
            this["RalnoVanBlueBrush"] = Shared.MG3Brushes.RalnoVanBlue;
        }
    }
}

namespace Shared
{
    /// <summary>The product's brushes.</summary>
    public static class MG3Brushes
    {
        public static readonly SolidColorBrush RalnoVanBlue = Frozen(Color.FromRgb(0x1F, 0x6F, 0xB5));

        private static SolidColorBrush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            // A frozen brush is read-only, so every dictionary and any thread can share it.
            brush.Freeze();
            return brush;
        }
    }
}
