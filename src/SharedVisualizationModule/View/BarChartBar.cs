using System.Windows.Media;
using Microsoft.Practices.Prism.ViewModel;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// A single bar displayed in the bar chart.
    /// </summary>
    public class BarChartBar : NotificationObject
    {
        #region Backing fields

        /// <summary>
        /// The unscaled value of the bar.
        /// </summary>
        private double itsActualValue;

        /// <summary>
        /// The color of the bar.
        /// </summary>
        private SolidColorBrush itsBarColor;

        /// <summary>
        /// The key of the bar.
        /// </summary>
        private double itsKey;

        /// <summary>
        /// The value of the bar scaled to the chart.
        /// </summary>
        private double itsScaledValue;

        /// <summary>
        /// The unit label of the bar.
        /// </summary>
        private string itsUnitLabel;

        #endregion

        #region Backing Property Accessors

        public double ItsActualValue
        {
            get
            {
                return itsActualValue;
            }
            set
            {
                // Setting this does not recompute ItsScaledValue; the two are stored
                // independently, so code that changes the actual value has to set the scaled value
                // too.
                itsActualValue = value;
                // The string must match the property name exactly; after a rename, bindings to
                // ItsActualValue stop updating and the compiler reports nothing.
                RaisePropertyChanged("ItsActualValue");
            }
        }

        public SolidColorBrush ItsBarColor
        {
            get
            {
                return itsBarColor;
            }
            set
            {
                // PropertyChanged is raised on every set, even when the same brush is assigned
                // again.
                itsBarColor = value;
                RaisePropertyChanged("ItsBarColor");
            }
        }

        public double ItsKey
        {
            get
            {
                return itsKey;
            }
            set
            {
                itsKey = value;
                RaisePropertyChanged("ItsKey");
            }
        }

        public double ItsScaledValue
        {
            get
            {
                return itsScaledValue;
            }
            set
            {
                itsScaledValue = value;
                RaisePropertyChanged("ItsScaledValue");
            }
        }

        public string ItsUnitLabel
        {
            get
            {
                return itsUnitLabel;
            }
            set
            {
                itsUnitLabel = value;
                RaisePropertyChanged("ItsUnitLabel");
            }
        }

        #endregion
    }
}
