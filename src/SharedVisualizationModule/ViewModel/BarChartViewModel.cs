/*
 * MEF-exported view model for a bar chart: the bars, chart height, title, min and max labels, unit
 * label and a flag for showing values as percentages.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using PacketModel;
using SharedVisualizationModule.View;
using Microsoft.Practices.Prism.ViewModel;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public partial class BarChartViewModel : NotificationObject
    {
        private double itsBarChartHeight;
        /// <summary>
        /// ObservableCollection raises CollectionChanged on add and remove, but assigning a new
        /// collection through the auto-property raises nothing.
        /// </summary>
        private ObservableCollection<BarChartBar> itsDisplayableDataCollection;
        private string itsGraphTitle;
        private string itsMaxLabel;
        private string itsMinLabel;
        private bool itsShowAsPercentageFlag;
        private string itsUnitLabel;

        /// <summary>
        /// Static, so one comparison delegate serves every instance; a Comparison returns negative,
        /// zero or positive to order two bars.
        /// </summary>
        private static Comparison<BarChartBar> BarHeightComparisonHandler;

        #region Properties

        public double ItsBarChartHeight { get; set; }

        public ObservableCollection<BarChartBar> ItsDisplayableDataCollection { get; set; }

        public string ItsGraphTitle { get; set; }

        public string ItsMaxLabel { get; set; }

        public string ItsMinLabel { get; set; }

        public bool ItsShowAsPercentageFlag { get; set; }

        public string ItsUnitLabel { get; set; }

        #endregion
    }
}
