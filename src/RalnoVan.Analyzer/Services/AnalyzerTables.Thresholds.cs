using System.Collections.Generic;

namespace RalnoVan.Analyzer.Services
{
    static partial class AnalyzerTables
    {
        /// <summary>
        /// _scale holds the retry and management marks, _skews the 2.4 and 5 GHz factors. Retry: 10
        /// × 1.0 = 10 or 10 × 0.8 = 8; management: 25 or 20.
        /// </summary>
        static AnalyzerTables()
        {
            _scale = new List<int> { 10, 25 };
            _skews = new List<float> { 1.0f, 0.8f };
        }

        internal static int MinInSample => _minInSample;

        /// <summary>Retry rate (percent) above which retransmissions are an issue; 5 GHz is held to a stricter mark.</summary>
        internal static double RetryThreshold(bool fiveGhz) => _scale[0] * _skews[fiveGhz ? 1 : 0];

        /// <summary>Share of an access point's airtime (percent) spent on management frames above which it is an issue.</summary>
        internal static double ManagementThreshold(bool fiveGhz) => _scale[1] * _skews[fiveGhz ? 1 : 0];
    }
}
