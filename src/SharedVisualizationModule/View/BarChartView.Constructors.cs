/*
 * Registers the bar chart's data, bar collection, title, percentage flag and unit label as
 * dependency properties. None is given metadata, so each starts at its type's default: null for
 * the dictionary, collection and strings, and false for the flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace SharedVisualizationModule.View
{
    public partial class BarChartView
    {
        static BarChartView()
        {
            DataDictionaryProperty = DependencyProperty.Register("DataDictionary", typeof(Dictionary<double, double>), typeof(BarChartView));
            DisplayableDataCollectionProperty = DependencyProperty.Register("DisplayableDataCollection", typeof(ObservableCollection<BarChartBar>), typeof(BarChartView));
            GraphTitleProperty = DependencyProperty.Register("GraphTitle", typeof(string), typeof(BarChartView));
            ShowAsPercentageProperty = DependencyProperty.Register("ShowAsPercentage", typeof(bool), typeof(BarChartView));
            UnitLabelProperty = DependencyProperty.Register("UnitLabel", typeof(string), typeof(BarChartView));
        }

        public BarChartView()
        {
            InitializeComponent();
        }
    }
}
