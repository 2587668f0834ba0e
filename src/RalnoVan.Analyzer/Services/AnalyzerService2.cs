/*
 * Exports the analyzer service for MEF import; its store and logger are readonly, so only a
 * constructor can assign them.
 */
using Composition = System.ComponentModel.Composition;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Analyzer.Services
{
    [Composition.Export]
    partial class AnalyzerService2
    {
        private readonly AnalyzerStore _store;
        private readonly ILeanalyticsLogger _logger;
    }
}
