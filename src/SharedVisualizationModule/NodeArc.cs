/*
 * Draws a single treepie node. It takes its colour, torch flag and angles straight from that node
 * for the current treepie type. It is drawn only when its wedge is positive and can be selected
 * only when the node has children.
 */
using System.Windows.Media;
using Infrastructure.Enums;
using PacketModel;

namespace SharedVisualizationModule
{
    /// <summary>The arc of one node.</summary>
    public class NodeArc : Arc
    {
        private readonly Node node;

        public NodeArc(Node node, TreepieTypeEnum type)
        {
            // Must be assigned before SetData, because SetData calls the angle overrides below,
            // which read this field.
            this.node = node;
            SetData(node, type);
        }

        public override Node ItsNode => node;

        public override Color ItsColor => node.ItsColor;

        public override bool ItsDrawFlag => ItsWedgeAngle > 0;

        public override bool ItsIsSelectableFlag => node.ItsChildrenCount > 0;

        public override bool ItsHasTorchInLineageFlag => node.ItsHasTheTorchFlag;

        public override double CalculateStartAngle() => node.ItsStartAngle[ItsTreepieType];

        public override double CalculateWedgeAngle() => node.ItsWedgeAngle[ItsTreepieType];
    }
}
