/*
 * Arc subclass returning its own color field and drawn only while its wedge angle is above zero.
 */
using System.Windows.Media;
using Infrastructure.Enums;
using PacketModel;

namespace SharedVisualizationModule
{
    public partial class AggregateArc : Arc
    {
        /// <summary>
        /// Static, so one value is shared by every AggregateArc.
        /// </summary>
        private static readonly Color itsSelectedGroupsColor;

        private readonly TreepieTypeEnum itsTreepieType;

        private Color itsColor;

        #region Properties

        public override Color ItsColor => itsColor;

        public override bool ItsDrawFlag => ItsWedgeAngle > 0;

        /// <summary>
        /// Get-only, so assignable only in a constructor.
        /// </summary>
        public override bool ItsHasRootTokenInLineageFlag { get; }

        public override bool ItsHasTorchInLineageFlag { get; }

        public override bool ItsIsSelectableFlag { get; }

        #endregion
    }
}
