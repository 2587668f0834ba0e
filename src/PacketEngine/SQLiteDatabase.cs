/*
 * Implements IDatabase over one sqlite-net connection. The constructor creates the Packet and
 * Bssid tables if they are not there yet, each insert call runs its whole batch in a single
 * transaction, and queries take positional parameters.
 */
using System.Collections.Generic;
using PacketEngine.Interfaces;
using SQLite;

namespace PacketEngine
{
    /// <summary>The packet database: the Packet and Bssid tables in one SQLite file.</summary>
    public class SQLiteDatabase : IDatabase
    {
        private readonly SQLiteConnection _connection;

        public SQLiteDatabase(string databasePath)
        {
            _connection = new SQLiteConnection(databasePath);
            _connection.CreateTable<Packet>();
            _connection.CreateTable<Bssid>();
        }

        public int InsertPackets(IEnumerable<Packet> packets) => _connection.InsertAll(packets, runInTransaction: true);

        public int InsertBssids(IEnumerable<Bssid> bssids) => _connection.InsertAll(bssids, runInTransaction: true);

        /// <summary>
        /// A null parameter list becomes an empty array.
        /// </summary>
        public List<T> SelectQuery<T>(string query, object[] parameters) where T : new() =>
            _connection.Query<T>(query, parameters ?? new object[0]);

        public void Close() => _connection.Close();
    }
}
