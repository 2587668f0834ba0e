/*
 * Asynchronously loads packets from a capture file into a database, optionally given an IDatabase
 * instance.
 */
using System.Threading.Tasks;

namespace PacketEngine.Interfaces
{
    public interface IPacketCollector
    {
        Task CollectFromFileAsync(string capturefilePath, string databasePath, IDatabase database = null);
    }
}
