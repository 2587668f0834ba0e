/*
 * Static state shared by the colour cycle: the colour list and the position of the next colour.
 */
using System.Collections.Generic;

namespace PacketModel {
    /// <summary>
    /// Node color
    /// </summary>
    public static partial class NodeColorFactory {
        private static List<System.Windows.Media.Color> colors;
        private static int colorIndex;
    }
}
