/*
 * One axis label: a center given both as a time and as a value, the label text and the value step
 * to the next label.
 */
using System;

namespace SharedVisualizationModule.ViewModel
{
    public class AxisDescriptorElement
    {
        private DateTime itsCenterTime;
        private double itsCenterValue;
        private string itsLabelString;
        private double itsValueStepBetweenLabels;

        #region Properties

        public DateTime ItsCenterTime { get; set; }

        public double ItsCenterValue { get; set; }

        public string ItsLabelString { get; set; }

        public double ItsValueStepBetweenLabels { get; set; }

        #endregion
    }
}
