/*
 * Adds retransmission and management-airtime observations to the access point reports after each
 * analysis run. The constructor hooks Observe to the analyzer's event, and Observe reads each
 * access point's statistics from the shared store by channel and BSSID, so the store must be
 * filled before the event fires.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Analyzer.Models;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Analyzer.Services
{
    partial class AnalyzerService2
    {
        /// <summary>Adds the observations (issues and what to do about them) to each access point's report.</summary>
        [ImportingConstructor]
        public AnalyzerService2(AnalyzerStore store, AnalyzerService analyzerService, [Import(AllowDefault = true)] ILeanalyticsLogger logger)
        {
            _store = store;
            _logger = logger;
            analyzerService.ChannelObservationReportsAvailableEvent += (sender, args) => Observe(args.ItsReports);
        }

        internal void Observe(IEnumerable<ChannelObservationReport> reports)
        {
            foreach (ChannelObservationReport channel in reports)
            foreach (AccessPointObservationReport report in channel.ItsAccessPointObservationReports)
            {
                // Access points without statistics or with nothing sent are skipped, so the rate
                // never divides by zero.
                if (!_store.ItsAccessPointStatistics.TryGetValue((channel.ItsChannel, report.ItsWiFiAccessPoint.ItsMacAddress.ItsUlongValue), out AccessPointStatistics stats) || stats.ItsSent == 0)
                    continue;
                double retryRate = 100.0 * stats.ItsRetries / stats.ItsSent;
                // With the AnalyzerTables values the mark is 10% on 2.4 GHz and 8% on 5 GHz: 30
                // retries in 200 sent is 15%, an issue on both bands.
                if (retryRate > AnalyzerTables.RetryThreshold(stats.ItsFiveGhzFlag))
                    report.ItsObservations.Add(Issue($"{retryRate:0}% of its frames are retransmitted",
                                                     "Look for interference on the channel or clients with a weak signal"));
                double managementShare = stats.ItsAirTimeMs > 0 ? 100.0 * stats.ItsManagementAirTimeMs / stats.ItsAirTimeMs : 0.0;
                // The management marks are 25% and 20%; an access point with no airtime gets a
                // share of 0 and no issue.
                if (managementShare > AnalyzerTables.ManagementThreshold(stats.ItsFiveGhzFlag))
                    report.ItsObservations.Add(Issue($"{managementShare:0}% of its airtime is management frames",
                                                     "Raise the lowest basic data rate or lengthen the beacon interval"));
            }
            // The logger is imported with AllowDefault, so it may be null here.
            _logger?.Log("Analyzer Reports");
        }

        private static Observation Issue(string info, string action)
        {
            // The solution points at the same issue object that goes into the issue list.
            var issue = new ObservationReport { ItsInfo = info };
            return new Observation
            {
                ItsIssues = new List<ObservationReport> { issue },
                ItsSolutions = new List<ObservationReport> { new ObservationSolutionReport { ItsAction = action, ItsIssue = issue } },
            };
        }
    }
}
