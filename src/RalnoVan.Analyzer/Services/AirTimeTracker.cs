/*
 * Keeps running state for air-time tracking: five accumulated time totals and an
 * AirTimeBreakdownData result. It also keeps nested ulong-keyed dictionaries of sent and retry
 * counts, and the last IPacketDescriptor for each ulong key.
 */
using RalnoVan.Analyzer.Models;
using RalnoVan.Shared.CoreWiFi;
using ParserLibInterface;
using System.Collections.Generic;

namespace RalnoVan.Analyzer.Services
{
    internal partial class AirTimeTracker
    {
        private double controlTime;
        private double dataTime;
        private double managementTime;
        private double otherNetworksTime;
        private double retransmitsTime;

        private AirTimeBreakdownData breakdownData;

        private Dictionary<ulong, Dictionary<ulong, int>> sentCounts;

        private Dictionary<ulong, Dictionary<ulong, int>> retryCounts;

        private Dictionary<ulong, IPacketDescriptor> lastPackets;

        /// <summary>
        /// Readable anywhere in the assembly but assignable only inside this class.
        /// </summary>
        internal Dictionary<ulong, Dictionary<ulong, int>> FrameCounts
        {
            get;
            private set;
        }
    }
}
