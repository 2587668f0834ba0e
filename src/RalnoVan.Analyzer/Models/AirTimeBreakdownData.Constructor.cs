namespace RalnoVan.Analyzer.Models
{
    public partial class AirTimeBreakdownData
    {
        /// <summary>Percentages of the given airtimes (ms) in their total; they mean something once the sample is large enough.</summary>
        public AirTimeBreakdownData(double control, double data, double management, double otherNetworks, double retransmits, bool percentagesArePossible)
        {
            double total = control + data + management + otherNetworks + retransmits;
            // For example, control 20, data 60 and other networks 20 give 20%, 60% and 20%. With a
            // total of 0 all are 0 and the flag is false.
            double Percent(double part) => total > 0 ? 100.0 * part / total : 0.0;
            ItsControlPercent = Percent(control);
            ItsDataPercent = Percent(data);
            ItsManagementPercent = Percent(management);
            ItsOtherNetworksPercent = Percent(otherNetworks);
            ItsRestransmitsPercent = Percent(retransmits);
            // The flag stays false for an empty sample whatever the caller passed.
            ItsPercentagesArePossibleFlag = percentagesArePossible && total > 0;
        }
    }
}
