using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Models
{
    public partial class AccessPointObservationReport
    {
        public AccessPointObservationReport(IEventAggregator eventAggregator, WiFiAccessPoint accessPoint)
        {
            this.eventAggregator = eventAggregator;
            this.wiFiAccessPoint = accessPoint;
            this.observations = new List<Observation>();
            this.tlDrExpandedCommand = new DelegateCommand(() => ItsTlDrExpandedFlag = !ItsTlDrExpandedFlag);
        }
    }

    public partial class AirTimeBreakdownData
    {
        /// <summary>Percentages of the given airtimes (ms) in their total; they mean something once the sample is large enough.</summary>
        public AirTimeBreakdownData(double control, double data, double management, double otherNetworks, double retransmits, bool percentagesArePossible)
        {
            double total = control + data + management + otherNetworks + retransmits;
            double Percent(double part) => total > 0 ? 100.0 * part / total : 0.0;
            ItsControlPercent = Percent(control);
            ItsDataPercent = Percent(data);
            ItsManagementPercent = Percent(management);
            ItsOtherNetworksPercent = Percent(otherNetworks);
            ItsRestransmitsPercent = Percent(retransmits);
            ItsPercentagesArePossibleFlag = percentagesArePossible && total > 0;
        }
    }

    public partial class ChannelObservationReport
    {
        public ChannelObservationReport(int channel)
        {
            ItsChannel = channel;
            ItsAccessPointObservationReports = new List<AccessPointObservationReport>();
        }
    }

    public partial class ObservationSolutionReport
    {
        public ObservationSolutionReport()
        {
            ItsObservationType = ObservationType.Solution;
        }
    }

    public partial class ObservationTableReport
    {
        public ObservationTableReport()
        {
            ItsObservationType = ObservationType.Table;
        }
    }
}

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
