/*
 * Implements IRetriever on top of an IDatabase and keeps a shared selector from Bssid to ulong.
 */
using System;
using PacketData.Utility;
using PacketEngine.Interfaces;
using PacketData.Model;

namespace PacketEngine.Services
{
    /// <summary>
    /// Wrapper around the database.
    /// </summary>
    public partial class Retriever : IRetriever
    {
        readonly IDatabase _database;
        /// <summary>
        /// Casts ItsBssid to ulong, which matches the List&lt;ulong&gt; that GetKnownBssids
        /// returns.
        /// </summary>
        static Func<Bssid, ulong> _knownBssidSelector = b => (ulong)b.ItsBssid;
    }
}
