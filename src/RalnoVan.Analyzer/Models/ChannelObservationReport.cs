/*
 * Groups the results for one channel: the access-point reports seen on it and its air-time
 * breakdown. The list and the breakdown start null and can be replaced from outside. ItsChannel
 * can be set only inside the class and defaults to 0.
 */
using System.Collections.Generic;

namespace RalnoVan.Analyzer.Models
{
    public partial class ChannelObservationReport
    {
        private List<AccessPointObservationReport> accessPointObservationReports;

        private AirTimeBreakdownData airTimeBreakdownData;

        private int channel;

        public List<AccessPointObservationReport> ItsAccessPointObservationReports
        {
            get { return this.accessPointObservationReports; }
            set { this.accessPointObservationReports = value; }
        }

        public AirTimeBreakdownData ItsAirTimeBreakdownData
        {
            get { return this.airTimeBreakdownData; }
            set { this.airTimeBreakdownData = value; }
        }

        public int ItsChannel
        {
            get { return this.channel; }
            private set { this.channel = value; }
        }
    }
}
