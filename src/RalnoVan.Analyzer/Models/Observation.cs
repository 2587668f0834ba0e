/*
 * Pairs a list of issue reports with a list of solution reports. Both lists start null and are
 * replaced whole through their setters.
 */
using System.Collections.Generic;

namespace RalnoVan.Analyzer.Models
{
    public class Observation
    {
        private IList<ObservationReport> issues;

        private IList<ObservationReport> solutions;

        public IList<ObservationReport> ItsIssues
        {
            get { return this.issues; }
            set { this.issues = value; }
        }

        public IList<ObservationReport> ItsSolutions
        {
            get { return this.solutions; }
            set { this.solutions = value; }
        }
    }
}
