/*
 * Wraps the analyzer's report list read-only without copying it, so handlers cannot add or remove
 * reports.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RalnoVan.Analyzer.Services
{
    using RalnoVan.Analyzer.Models;

    public partial class ObservationReportEventArgs
    {
        public ObservationReportEventArgs(IList<ChannelObservationReport> reports)
        {
            ItsReports = new ReadOnlyCollection<ChannelObservationReport>(reports);
        }
    }
}
