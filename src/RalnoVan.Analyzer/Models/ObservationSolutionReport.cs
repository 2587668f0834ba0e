/*
 * Adds to ObservationReport a reference to another ObservationReport, held in ItsIssue, which
 * starts null.
 */
namespace RalnoVan.Analyzer.Models
{
    public partial class ObservationSolutionReport : ObservationReport
    {
        private ObservationReport issue;

        public ObservationReport ItsIssue
        {
            get { return this.issue; }
            set { this.issue = value; }
        }
    }
}
