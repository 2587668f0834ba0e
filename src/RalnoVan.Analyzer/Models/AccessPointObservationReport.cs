/*
 * Holds the observation results for one WiFi access point and derives its display strings from the
 * wrapped WiFiAccessPoint. ItsAccessPointName and ItsReportName both read through wiFiAccessPoint,
 * so ItsWiFiAccessPoint must be set before either getter runs, or they throw on null.
 * ItsTlDrExpandedFlag is the only property that raises a change notification. The other setters
 * assign without notifying, so bound views are not refreshed when those values are replaced.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Shared.CoreWiFi;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Windows.Input;

namespace RalnoVan.Analyzer.Models
{
    public partial class AccessPointObservationReport : NotificationObject, IReportDelegate
    {
        private readonly IEventAggregator eventAggregator;

        private ICommand tlDrExpandedCommand;

        private bool tlDrExpandedFlag;

        private List<Observation> observations;

        private WiFiAccessPoint wiFiAccessPoint;

        public string ItsAccessPointName
        {
            get
            {
                // Takes the first SSID in list order and returns null when the list is empty.
                return System.Linq.Enumerable.FirstOrDefault(this.wiFiAccessPoint.ItsSsidList);
            }
        }

        public ICommand ItsTlDrExpandedCommand
        {
            get
            {
                return this.tlDrExpandedCommand;
            }
            set
            {
                this.tlDrExpandedCommand = value;
            }
        }

        public bool ItsTlDrExpandedFlag
        {
            get
            {
                return this.tlDrExpandedFlag;
            }
            set
            {
                this.tlDrExpandedFlag = value;
                // The string must match the property name exactly, or bound views will not update.
                this.RaisePropertyChanged("ItsTlDrExpandedFlag");
            }
        }

        public List<Observation> ItsObservations
        {
            get
            {
                return this.observations;
            }
            set
            {
                this.observations = value;
            }
        }

        public string ItsReportName
        {
            get
            {
                // Falls back to the MAC address text when the device name is null or empty. For
                // example, an empty ItsDeviceName yields ItsMacAddress.ToString().
                return string.IsNullOrEmpty(this.wiFiAccessPoint.ItsDeviceName) ? this.wiFiAccessPoint.ItsMacAddress.ToString() : this.wiFiAccessPoint.ItsDeviceName;
            }
        }

        public WiFiAccessPoint ItsWiFiAccessPoint
        {
            get
            {
                return this.wiFiAccessPoint;
            }
            set
            {
                this.wiFiAccessPoint = value;
            }
        }
    }
}
