using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Analyzer.Models;

namespace RalnoVan.Analyzer.Services
{
    /// <summary>The latest analysis, shared by the analyzer services and the views.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AnalyzerStore
    {
        /// <summary>
        /// Each Analyze run replaces both whole, so a reader holding an earlier reference keeps the
        /// old data.
        /// </summary>
        public IList<ChannelObservationReport> ItsReports { get; set; } = new List<ChannelObservationReport>();
        /// <summary>Keyed by channel and BSSID: an access point on several channels has numbers for each.</summary>
        public Dictionary<(int Channel, ulong Bssid), AccessPointStatistics> ItsAccessPointStatistics { get; set; } = new Dictionary<(int Channel, ulong Bssid), AccessPointStatistics>();
    }
}
