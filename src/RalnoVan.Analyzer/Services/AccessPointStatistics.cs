namespace RalnoVan.Analyzer.Services
{
    /// <summary>What one access point sent on its channel, for the observations.</summary>
    public class AccessPointStatistics
    {
        public int ItsSent { get; set; }
        public int ItsRetries { get; set; }
        /// <summary>
        /// Airtime values are in milliseconds.
        /// </summary>
        public double ItsAirTimeMs { get; set; }
        public double ItsManagementAirTimeMs { get; set; }
        public bool ItsFiveGhzFlag { get; set; }
    }
}
