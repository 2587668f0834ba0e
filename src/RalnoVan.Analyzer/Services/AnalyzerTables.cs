/*
 * Holds shared static lists of skew floats and scale integers, plus a minimum sample count of 20.
 */
using System.Collections.Generic;

namespace RalnoVan.Analyzer.Services
{
    static partial class AnalyzerTables
    {
         private const int _minInSample = 20;

        private static readonly List<float> _skews;

        private static readonly List<int> _scale;
    }
}
