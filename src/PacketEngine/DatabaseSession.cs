/*
 * A disposable session that holds an IDatabase handle for its lifetime.
 */
using System;
using PacketEngine.Interfaces;

internal sealed partial class DatabaseSession : IDisposable {
    private readonly IDatabase _database;
}
