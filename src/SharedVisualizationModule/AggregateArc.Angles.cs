/*
 * Draws several small nodes as one arc. Its start is the earliest node start, and its wedge is the
 * sum of the nodes' wedges for the chosen treepie type. The first node supplies the arc's data and
 * ItsNode, so the list must not be empty. For example, wedges of 2°, 2° and 3° starting at 350°
 * give start 350° and wedge 7°.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Infrastructure.Enums;
using PacketModel;

namespace SharedVisualizationModule
{
    /// <summary>One arc for nodes too small to draw alone (each under TINY_CHUNK_ANGLE).</summary>
    public partial class AggregateArc
    {
        private readonly List<Node> nodes;

        public AggregateArc(IEnumerable<Node> nodes, TreepieTypeEnum type)
        {
            this.nodes = nodes.ToList();
            itsTreepieType = type;
            // Uses gray when no selected-groups colour has been set.
            itsColor = itsSelectedGroupsColor == default(Color) ? Colors.Gray : itsSelectedGroupsColor;
            SetData(this.nodes[0], type);
            // Replaces the single-node tooltip that SetData wrote with a count and the summed
            // share, e.g. "3 more (4.5%)".
            ToolTip = $"{this.nodes.Count} more ({this.nodes.Sum(n => n.ItsPercentageOfParent[type]):0.#}%)";
        }

        public override Node ItsNode => nodes[0];

        public IList<Node> ItsNodes => nodes;

        public override double CalculateStartAngle() => nodes.Min(n => n.ItsStartAngle[itsTreepieType]);

        public override double CalculateWedgeAngle() => nodes.Sum(n => n.ItsWedgeAngle[itsTreepieType]);
    }
}
