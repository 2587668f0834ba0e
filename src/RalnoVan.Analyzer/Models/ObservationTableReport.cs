/*
 * Adds to ObservationReport a list of string rows that starts null and is replaced whole through
 * ItsRows.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RalnoVan.Analyzer.Models
{
    public partial class ObservationTableReport : ObservationReport
    {
        private IList<string> rows;

        public IList<string> ItsRows
        {
            get { return this.rows; }
            set { this.rows = value; }
        }
    }
}
