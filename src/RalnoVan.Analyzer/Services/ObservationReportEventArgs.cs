/*
 * Event arguments that carry channel reports in a ReadOnlyCollection, so handlers cannot add or
 * remove reports. ItsReports can be set only inside the class.
 */
using RalnoVan.Analyzer.Models;
using System;
using System.Collections.ObjectModel;

namespace RalnoVan.Analyzer.Services
{
    public partial class ObservationReportEventArgs : EventArgs
    {
        private ReadOnlyCollection<ChannelObservationReport> reports;

        public ReadOnlyCollection<ChannelObservationReport> ItsReports
        {
            get { return this.reports; }
            private set { this.reports = value; }
        }
    }
}
