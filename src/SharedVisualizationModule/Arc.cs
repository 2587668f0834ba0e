/*
 * Abstract WPF Shape for one chart arc, described by a center, an inner and outer radius, a start
 * angle and a wedge angle, all held as dependency properties so they can be bound, styled or
 * animated. WPF obtains the outline through DefiningGeometry, which calls BuildGeometry on every
 * read, so the drawn shape follows the current property values. Subclasses supply the angles
 * through CalculateStartAngle and CalculateWedgeAngle and override the color and flag properties.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Filters;
using Filters.Models;
using Filters.Models.RadioGroups;
using Filters.Services;
using Infrastructure;
using Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using PacketModel;

namespace SharedVisualizationModule
{
    public abstract partial class Arc : Shape
    {
        #region Constants

        /// <summary>
        /// A const, so its value is compiled into any assembly that reads it; changing it means
        /// rebuilding those callers.
        /// </summary>
        public const float TINY_CHUNK_ANGLE = 1.0F;

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty CenterXProperty;

        public static readonly DependencyProperty CenterYProperty;

        public static readonly DependencyProperty InnerRadiusProperty;

        public static readonly DependencyProperty OuterRadiusProperty;

        public static readonly DependencyProperty PercentageProperty;

        private static readonly SolidColorBrush SsidInfoHighlightedBackground;

        public static readonly DependencyProperty StartAngleProperty;

        private static readonly SolidColorBrush SsidInfoNotOnFocusBackground;

        public static readonly DependencyProperty WedgeAngleProperty;

        #endregion

        #region Fields

        private IEventAggregator itsEventAggregator;

        private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

        private ArcData itsArcData;

        private GroupType itsGroupType;

        private TreepieTypeEnum itsTreepieType;

        #endregion

        #region Properties

        public ArcData ItsArcData { get; private set; }

        /// <summary>
        /// GetValue returns object, so the cast assumes the property holds a double; a value of any
        /// other type makes the unboxing throw.
        /// </summary>
        public double ItsCenterX { get => (double)GetValue(CenterXProperty); set => SetValue(CenterXProperty, value); }

        public double ItsCenterY { get => (double)GetValue(CenterYProperty); set => SetValue(CenterYProperty, value); }

        public int ItsClientCount { get; }

        /// <summary>
        /// Get-only auto-properties like this one can be set only in Arc's constructor; subclasses
        /// override the virtual ones to report their own values.
        /// </summary>
        public virtual Color ItsColor { get; }

        public int ItsDepthFromPrecious { get; }

        public virtual int ItsDistanceToLeafNode { get; }

        public virtual bool ItsDrawFlag { get; }

        public virtual bool ItsHasRootTokenInLineageFlag { get; }

        public virtual bool ItsHasTorchInLineageFlag { get; }

        public double ItsInnerRadius { get => (double)GetValue(InnerRadiusProperty); set => SetValue(InnerRadiusProperty, value); }

        public virtual bool ItsIsSelectableFlag { get; }

        public double ItsOuterRadius { get => (double)GetValue(OuterRadiusProperty); set => SetValue(OuterRadiusProperty, value); }

        /// <summary>
        /// Private setter: only Arc writes it through this property, though outside code can still
        /// call SetValue with the public PercentageProperty.
        /// </summary>
        public double ItsPercentage { get => (double)GetValue(PercentageProperty); private set => SetValue(PercentageProperty, value); }

        public Visibility ItsSsidInfoVisibility { get; }

        public GroupType ItsSelectedGroupType { get; set; }

        public virtual double ItsStartAngle { get => (double)GetValue(StartAngleProperty); set => SetValue(StartAngleProperty, value); }

        public virtual double ItsWedgeAngle { get => (double)GetValue(WedgeAngleProperty); set => SetValue(WedgeAngleProperty, value); }

        public TreepieTypeEnum ItsTreepieType { get; set; }

        #endregion

        #region Abstract Methods

        public abstract double CalculateStartAngle();

        public abstract double CalculateWedgeAngle();

        #endregion

        #region Override Methods

        protected override Geometry DefiningGeometry => BuildGeometry();

        #endregion
    }
}
