/*
 * Starts one channel's report with an empty access point list for the analyzer to fill.
 */
using System.Collections.Generic;

namespace RalnoVan.Analyzer.Models
{
    public partial class ChannelObservationReport
    {
        public ChannelObservationReport(int channel)
        {
            ItsChannel = channel;
            ItsAccessPointObservationReports = new List<AccessPointObservationReport>();
        }
    }
}
