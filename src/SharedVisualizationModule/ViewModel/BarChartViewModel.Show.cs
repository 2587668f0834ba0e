/*
 * Builds the data-rate histogram for the node the treepie shows. Each
 * TreepieCurrentNodeChangedEvent passes that node's rate-to-count dictionary to Show. Show turns
 * the counts into percentages of the total, sorts them by rate, scales bar heights against the
 * tallest bar, and replaces the bar collection and the end labels. The assembly's theme attribute,
 * which puts generic resources in this assembly with no theme-specific ones, is also declared
 * here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Infrastructure.Events;
using SharedVisualizationModule.Events;
using SharedVisualizationModule.View;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>The data-rate histogram of the node the treepie shows: one bar per rate, as a share of its packets.</summary>
    public partial class BarChartViewModel
    {
        static BarChartViewModel()
        {
            // Bars are compared by rate, ascending, so the first and last bars give the minimum
            // and maximum labels.
            BarHeightComparisonHandler = (a, b) => a.ItsKey.CompareTo(b.ItsKey);
        }

        [ImportingConstructor]
        public BarChartViewModel(IEventAggregator eventAggregator)
        {
            ItsGraphTitle = itsGraphTitle = "Data rates";
            ItsUnitLabel = itsUnitLabel = "Mb/s";
            // The tallest bar is drawn at this height.
            ItsBarChartHeight = itsBarChartHeight = 80;
            ItsShowAsPercentageFlag = itsShowAsPercentageFlag = true;
            ItsDisplayableDataCollection = itsDisplayableDataCollection = new ObservableCollection<BarChartBar>();
            eventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Subscribe(node => Show(node.ItsHistogramDataRates));
        }

        public void Show(IDictionary<double, double> packetsByRate)
        {
            double total = packetsByRate.Values.Sum();
            var bars = packetsByRate.Select(r => new BarChartBar
            {
                ItsKey = r.Key,
                ItsActualValue = total > 0 ? 100.0 * r.Value / total : 0.0,
                ItsUnitLabel = "%",
                ItsBarColor = Brushes.SteelBlue,
            }).ToList();
            bars.Sort(BarHeightComparisonHandler);
            double max = bars.Count == 0 ? 0.0 : bars.Max(b => b.ItsActualValue);
            foreach (BarChartBar bar in bars)
                bar.ItsScaledValue = max > 0 ? bar.ItsActualValue / max * ItsBarChartHeight : 0.0;
            // A new collection is assigned, so bindings pick up the whole set with a single change
            // notification.
            ItsDisplayableDataCollection = itsDisplayableDataCollection = new ObservableCollection<BarChartBar>(bars);
            // With no bars, both labels are empty.
            ItsMinLabel = itsMinLabel = bars.Count == 0 ? string.Empty : bars.First().ItsKey.ToString("0.#");
            ItsMaxLabel = itsMaxLabel = bars.Count == 0 ? string.Empty : bars.Last().ItsKey.ToString("0.#");
            RaisePropertyChanged("ItsDisplayableDataCollection", "ItsMinLabel", "ItsMaxLabel");
        }
    }
}
