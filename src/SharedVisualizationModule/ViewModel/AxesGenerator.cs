/*
 * Holds layout state for chart axes: an x axis stepped by a TimeSpan and a y axis stepped by a
 * plain double, each with its offset, size and a descriptor of its labels.
 */
using System;
using Infrastructure;
using Infrastructure.Enums;
using Infrastructure.Models;
using RalnoVan.Infrastructure.Events;
using PacketModel;

namespace SharedVisualizationModule.ViewModel
{
    public partial class AxesGenerator
    {
        /// <summary>
        /// Fixed counts of descriptor elements for the x and y axes.
        /// </summary>
        private const int xAxisDescriptorElementsCount = 6;
        private const int yAxisDescriptorElementsCount = 8;

        private const int sharedDecorationMargin = 48;

        private double itsXAxisOffset;
        private double itsXAxisWidth;
        private AxisDescriptor itsXAxisDescriptor;
        private TimeSpan itsXAxisStepValue;
        private double itsYAxisHeight;
        private AxisDescriptor itsYAxisDescriptor;
        private double itsYAxisStepValue;
        private double itsYAxisOffset;

        #region Properties

        private double ItsXAxisOffset { get; set; }

        private double ItsXAxisWidth { get; set; }

        /// <summary>
        /// Public read, private write: only AxesGenerator replaces the descriptors.
        /// </summary>
        public AxisDescriptor ItsXAxisDescriptor { get; private set; }

        /// <summary>
        /// Protected, so subclasses can read and set the step sizes.
        /// </summary>
        protected TimeSpan ItsXAxisStepValue { get; set; }

        private double ItsYAxisHeight { get; set; }

        public AxisDescriptor ItsYAxisDescriptor { get; private set; }

        protected double ItsYAxisStepValue { get; set; }

        private double ItsYAxisOffset { get; set; }

        #endregion
    }
}
