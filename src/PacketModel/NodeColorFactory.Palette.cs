/*
 * Hands out node colours from a fixed ten-colour palette in turn. The shared list is built on the
 * first call. Reset rewinds the cycle, so a fresh tree build hands out the same colours in the
 * same order.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace PacketModel
{
    public static partial class NodeColorFactory
    {
        private static readonly Color[] Palette =
        {
            Color.FromRgb(0x1F, 0x77, 0xB4), Color.FromRgb(0xFF, 0x7F, 0x0E), Color.FromRgb(0x2C, 0xA0, 0x2C), Color.FromRgb(0xD6, 0x27, 0x28),
            Color.FromRgb(0x94, 0x67, 0xBD), Color.FromRgb(0x8C, 0x56, 0x4B), Color.FromRgb(0xE3, 0x77, 0xC2), Color.FromRgb(0x7F, 0x7F, 0x7F),
            Color.FromRgb(0xBC, 0xBD, 0x22), Color.FromRgb(0x17, 0xBE, 0xCF),
        };

        /// <summary>The next colour of the palette, round and round.</summary>
        public static Color NextColor()
        {
            // The working list is copied from the palette once, on first use, and later calls
            // reuse it.
            if (colors == null)
                colors = new List<Color>(Palette);
            // The modulo makes the cycle wrap: with ten colours, the eleventh call returns the
            // first colour again.
            Color color = colors[colorIndex % colors.Count];
            colorIndex++;
            return color;
        }

        public static void Reset() => colorIndex = 0;
    }
}
