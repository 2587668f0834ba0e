/*
 * Marks every report built this way as a solution observation type.
 */
namespace RalnoVan.Analyzer.Models
{
    public partial class ObservationSolutionReport
    {
        public ObservationSolutionReport()
        {
            ItsObservationType = ObservationType.Solution;
        }
    }
}
