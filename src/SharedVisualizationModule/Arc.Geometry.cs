/*
 * Holds the shared drawing logic for treepie arcs. The static constructor registers the centre,
 * radius, angle and percentage dependency properties, with every one except percentage set to
 * re-render on change. SetData copies a node's values into ArcData and sets percentage, colours
 * and tooltip. It takes the angles from the overridable CalculateStartAngle and
 * CalculateWedgeAngle, so subclasses must have their own fields ready before calling it.
 * BuildGeometry turns centre, radii and angles into a ring sector. PointAt places angles in
 * degrees clockwise from 12 o'clock.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infrastructure.Enums;
using PacketModel;

namespace SharedVisualizationModule
{
    public abstract partial class Arc
    {
        static Arc()
        {
            var affectsRender = FrameworkPropertyMetadataOptions.AffectsRender;
            CenterXProperty = DependencyProperty.Register("ItsCenterX", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, affectsRender));
            CenterYProperty = DependencyProperty.Register("ItsCenterY", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, affectsRender));
            InnerRadiusProperty = DependencyProperty.Register("ItsInnerRadius", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, affectsRender));
            OuterRadiusProperty = DependencyProperty.Register("ItsOuterRadius", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, affectsRender));
            // Percentage is the only property registered without AffectsRender; it feeds tooltips,
            // not the shape.
            PercentageProperty = DependencyProperty.Register("ItsPercentage", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0));
            StartAngleProperty = DependencyProperty.Register("ItsStartAngle", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, affectsRender));
            WedgeAngleProperty = DependencyProperty.Register("ItsWedgeAngle", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, affectsRender));
            // Semi-transparent white backgrounds, one at higher opacity than the other.
            SsidInfoHighlightedBackground = new SolidColorBrush(Color.FromArgb(0xCC, 0xFF, 0xFF, 0xFF));
            SsidInfoNotOnFocusBackground = new SolidColorBrush(Color.FromArgb(0x66, 0xFF, 0xFF, 0xFF));
        }

        /// <summary>The node this arc stands for (the first one, for an aggregate).</summary>
        public abstract Node ItsNode { get; }

        protected void SetData(Node node, TreepieTypeEnum type)
        {
            itsTreepieType = type;
            // Sets both the field and the property forms of the treepie type. Subclasses read
            // either one in their angle calculations.
            ItsTreepieType = type;
            ItsArcData = new ArcData
            {
                ItsAggregateDataRate = node.ItsAggregateDataRate,
                ItsBytes = node.ItsAggregateValue[TreepieTypeEnum.BytesPerSecond],
                ItsPacketCount = node.ItsAggregateValue[TreepieTypeEnum.PacketsPerSecond],
                ItsTime = node.ItsAggregateValue[TreepieTypeEnum.PercentUtilization],
                ItsChannels = node.ItsChannelsList,
                ItsChannel = node.ItsChannelsList.Count > 0 ? (uint)node.ItsChannelsList[0] : 0u,
                ItsChildrenCount = node.ItsChildrenCount,
                ItsGrandChildrenCount = node.ItsGrandChildrenCount,
                ItsHasParentFlag = node.ItsParent != null,
                ItsMinimumDataRate = node.ItsMinimumDataRate,
                ItsRetryRate = node.ItsRetryRate,
            };
            itsArcData = ItsArcData;
            ItsPercentage = node.ItsPercentageOfParent[type];
            // Virtual calls run while the subclass constructor is still in progress, so subclass
            // state they read must already be assigned.
            ItsStartAngle = CalculateStartAngle();
            ItsWedgeAngle = CalculateWedgeAngle();
            Fill = new SolidColorBrush(ItsColor);
            Stroke = Brushes.White;
            StrokeThickness = 1;
            ToolTip = $"{node.ItsName} ({ItsPercentage:0.#}%)";
        }

        private static Point PointAt(double centerX, double centerY, double radius, double degrees)
        {
            // Subtracting 90° puts 0° at 12 o'clock, and WPF's downward y axis makes growing
            // angles turn clockwise. For example, 90° gives radians 0, so the point is (centerX +
            // r, centerY), at 3 o'clock.
            double radians = (degrees - 90.0) * Math.PI / 180.0;
            return new Point(centerX + radius * Math.Cos(radians), centerY + radius * Math.Sin(radians));
        }

        /// <summary>A ring sector from the start angle over the wedge angle (degrees clockwise from 12 o'clock).</summary>
        private Geometry BuildGeometry()
        {
            // A full 360° would make the arc's start and end points coincide, and the segment
            // would draw nothing, so the wedge is capped just below it.
            double wedge = Math.Min(ItsWedgeAngle, 359.99);
            if (wedge <= 0 || ItsOuterRadius <= 0)
                return Geometry.Empty;
            double start = ItsStartAngle, end = start + wedge;
            // The large-arc flag tells WPF which of the two possible arcs between the endpoints to
            // take. It must be set for wedges over 180°.
            bool large = wedge > 180.0;
            var figure = new PathFigure { StartPoint = PointAt(ItsCenterX, ItsCenterY, ItsInnerRadius, start), IsClosed = true };
            figure.Segments.Add(new LineSegment(PointAt(ItsCenterX, ItsCenterY, ItsOuterRadius, start), true));
            figure.Segments.Add(new ArcSegment(PointAt(ItsCenterX, ItsCenterY, ItsOuterRadius, end), new Size(ItsOuterRadius, ItsOuterRadius), 0, large, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(PointAt(ItsCenterX, ItsCenterY, ItsInnerRadius, end), true));
            // With a zero inner radius the outer end joins straight back to the centre and the
            // closed figure is a pie slice. Otherwise an inner arc runs counter-clockwise back to
            // the start.
            if (ItsInnerRadius > 0)
                figure.Segments.Add(new ArcSegment(figure.StartPoint, new Size(ItsInnerRadius, ItsInnerRadius), 0, large, SweepDirection.Counterclockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
