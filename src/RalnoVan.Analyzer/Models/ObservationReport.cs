/*
 * Base report that carries an action text, an info text and an ObservationType. The type setter is
 * protected, so only this class and its subclasses can set it, and until then it reads as the
 * enum's default.
 */
namespace RalnoVan.Analyzer.Models
{
    public class ObservationReport
    {
        private string action;

        private string info;

        private ObservationType observationType;

        public string ItsAction
        {
            get { return this.action; }
            set { this.action = value; }
        }

        public string ItsInfo
        {
            get { return this.info; }
            set { this.info = value; }
        }

        public ObservationType ItsObservationType
        {
            get { return this.observationType; }
            protected set { this.observationType = value; }
        }
    }
}
