/*
 * Marks every report built this way as a table observation type.
 */
namespace RalnoVan.Analyzer.Models
{
    public partial class ObservationTableReport
    {
        public ObservationTableReport()
        {
            ItsObservationType = ObservationType.Table;
        }
    }
}
