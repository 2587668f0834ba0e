using System.Collections.Generic;

namespace PacketModel
{
    /// <summary>How a node's arc is shared among its children.</summary>
    public static class TreepieAngles
    {
        /// <summary>
        /// Each child's percent of its parent's total and its arc: children follow one another from the
        /// parent's start angle, each taking its share of the parent's wedge.
        /// </summary>
        public static List<(double Percent, double Start, double Wedge)> Split(double parentStart, double parentWedge, IList<double> childValues)
        {
            // An empty list, or values that sum to zero, makes every share 0, so every child gets
            // a zero wedge at the parent's start.
            double total = 0.0;
            foreach (double value in childValues)
                total += value;
            var arcs = new List<(double, double, double)>(childValues.Count);
            double start = parentStart;
            foreach (double value in childValues)
            {
                double share = total > 0 ? value / total : 0.0;
                // Values 1 and 3 under a 90-degree wedge from 0 give (25, 0, 22.5) and (75, 22.5,
                // 67.5).
                double wedge = share * parentWedge;
                arcs.Add((share * 100.0, start, wedge));
                // Each child begins where the previous one ends.
                start += wedge;
            }
            return arcs;
        }
    }
}
