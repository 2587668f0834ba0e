/*
 * Builds an observation report for one Wi-Fi access point, starting with no observations; its
 * command flips ItsTlDrExpandedFlag each time it runs.
 */
using System.Collections.Generic;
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
}
