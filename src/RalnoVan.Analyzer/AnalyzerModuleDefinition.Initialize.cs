namespace RalnoVan.Analyzer
{
    public partial class AnalyzerModuleDefinition
    {
        /// <summary>Importing the analyzer has started it: it analyzes whenever the working packets change.</summary>
        public void Initialize()
        {
        }
    }
}
