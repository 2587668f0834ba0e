/*
 * Plain holder for an air-time split into control, data, management, other-network and retransmit
 * percentages. The setters accept any double, so nothing here makes the five values sum to 100.
 */
namespace RalnoVan.Analyzer.Models
{
    public partial class AirTimeBreakdownData
    {
        /// <summary>
        /// Each backing field stays at 0 until its setter runs.
        /// </summary>
        private double controlPercent;

        private double dataPercent;

        private double managementPercent;

        private double otherNetworksPercent;

        private double retransmitsPercent;

        public double ItsControlPercent
        {
            get { return this.controlPercent; }
            set { this.controlPercent = value; }
        }

        public double ItsDataPercent
        {
            get { return this.dataPercent; }
            set { this.dataPercent = value; }
        }

        public double ItsManagementPercent
        {
            get { return this.managementPercent; }
            set { this.managementPercent = value; }
        }

        public double ItsOtherNetworksPercent
        {
            get { return this.otherNetworksPercent; }
            set { this.otherNetworksPercent = value; }
        }

        public double ItsRestransmitsPercent
        {
            get { return this.retransmitsPercent; }
            set { this.retransmitsPercent = value; }
        }

        /// <summary>
        /// Starts false, and only code inside this class can change it.
        /// </summary>
        public bool ItsPercentagesArePossibleFlag
        {
            get; private set;
        }
    }
}
