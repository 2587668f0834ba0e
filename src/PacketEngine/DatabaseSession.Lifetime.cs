/*
 * Holds an IDatabase for the session and closes it when disposed.
 */
using PacketEngine.Interfaces;

internal sealed partial class DatabaseSession
{
    internal DatabaseSession(IDatabase database)
    {
        _database = database;
    }

    public void Dispose()
    {
        _database.Close();
    }
}
