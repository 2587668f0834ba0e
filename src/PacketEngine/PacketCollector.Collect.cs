/*
 * Runs the capture import as a producer–consumer pair. A Dispatcher on its own task parses the
 * file into PacketDescriptors and a shared BSSID dictionary. Meanwhile the collecting task drains
 * the descriptors, converts each to a Packet and inserts them into the database in batches of
 * 5000. Access points are inserted only after parsing has finished, because the dictionary is
 * filled throughout. Cancel signals the token source handed to the parser, and ToPacket and
 * ToBssid map descriptors field by field onto the stored row types.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PacketData.Model;
using PacketData.Parser;
using PacketData.Utility;
using PacketEngine.Interfaces;

namespace PacketEngine
{
    public partial class PacketCollector
    {
        private const int BatchSize = 5000;
        private const int ProgressInterval = 1000;

        [ImportingConstructor]
        public PacketCollector([Import(AllowDefault = true)] IProgressNotifier progressNotifier)
        {
            mProgressNotifier = progressNotifier;
        }

        public void Cancel() => mCancellationTokenSource.Cancel();

        /// <summary>
        /// Parses the capture file on a worker and stores its packets and access points in the database
        /// (a new one at databasePath unless one is handed in).
        /// </summary>
        public Task CollectFromFileAsync(string capturefilePath, string databasePath, IDatabase database = null)
        {
            return Task.Run(() =>
            {
                // A handed-in database is used as is. Otherwise a new SQLite file is created,
                // after deleting any existing one unless mAppendData is set.
                if (database == null)
                {
                    if (!mAppendData && File.Exists(databasePath))
                        File.Delete(databasePath);
                    database = new SQLiteDatabase(databasePath);
                }
                mDatabaseSession = new DatabaseSession(database);
                IsCapturing = true;
                // Progress reported below comes from this reader. The reader is closed in finally
                // even when parsing or inserting throws.
                IByteReader reader = new CaptureFileReader(new CachedFileStream(capturefilePath));
                try
                {
                    // Bounded to two batches, so the parser blocks once the collector falls 10,000
                    // descriptors behind.
                    var descriptors = new BlockingCollection<PacketDescriptor>(BatchSize * 2);
                    var bssids = new ConcurrentDictionary<ulong, BssidDescriptor>();
                    Task parsing = Task.Run(() => new Dispatcher().parse(reader, descriptors, bssids, mCancellationTokenSource));
                    var batch = new List<Packet>(BatchSize);
                    // GetConsumingEnumerable waits for new items and ends only after adding is
                    // marked complete.
                    foreach (PacketDescriptor descriptor in descriptors.GetConsumingEnumerable())
                    {
                        batch.Add(ToPacket(descriptor));
                        mNumPackets++;
                        if (batch.Count == BatchSize)
                        {
                            database.InsertPackets(batch);
                            batch.Clear();
                        }
                        // Reports on every 1000th packet unless mProgressReportOnEveryTick is set.
                        // GetProgress is divided by 100, so it is treated as a percentage and
                        // passed on as a 0–1 fraction.
                        if (mProgressReportOnEveryTick || mNumPackets % ProgressInterval == 0)
                            mProgressNotifier?.Report((float)(reader.GetProgress / 100.0));
                    }
                    // Waits for the parser and rethrows its exception, if any, before the final
                    // writes.
                    parsing.GetAwaiter().GetResult();
                    // Inserts the last partial batch, which may be empty.
                    database.InsertPackets(batch);
                    // BSSIDs are written only now, because the parser keeps filling the dictionary
                    // until it finishes.
                    database.InsertBssids(bssids.Values.Select(ToBssid).ToList());
                    mProgressNotifier?.Report(1f);
                }
                finally
                {
                    IsCapturing = false;
                    reader.Close();
                }
            });
        }

        /// <summary>
        /// Copies descriptor fields onto a Packet. Unsigned values such as the timestamp and MAC
        /// addresses are cast to long, and the bad-FCS flag is the inverse of IsValid.
        /// </summary>
        internal static Packet ToPacket(PacketDescriptor pd) => new Packet
        {
            ItsTimestampInUs = (long)pd.TimestampInUs,
            ItsType = pd.FrameType,
            ItsSubType = pd.FrameSubType,
            ItsSuperType = pd.FrameSuperType,
            ItsToDsFlag = pd.FrameControlFlags.ToDs,
            ItsFromDsFlag = pd.FrameControlFlags.FromDs,
            ItsRetryFlag = pd.FrameControlFlags.Retry,
            ItsDuration = pd.Duration,
            ItsAssociationId = pd.AssociationId,
            ItsMacAddress1 = (long)pd.MacAddresses.Address1,
            ItsMacAddress2 = (long)pd.MacAddresses.Address2,
            ItsMacAddress3 = (long)pd.MacAddresses.Address3,
            ItsMacAddress4 = (long)pd.MacAddresses.Address4,
            ItsPhyType = pd.PhyType,
            ItsValidFlag = pd.IsValid,
            ItsAirTimeUs = pd.AirTimeUs,
            ItsArbitrationUs = pd.ArbitrationUs,
            ItsQosControl = pd.QosControl,
            ItsHtControl = pd.HtControl,
            ItsPlcpFcsPresent = pd.PlcpInfo.FcsPresent,
            ItsFcsBadFlag = !pd.IsValid,
            ItsDataRateBps = pd.DataRateBps,
            ItsPlcpChannelNumber = pd.PlcpInfo.ChannelNumber,
            ItsRssi = pd.PlcpInfo.Rssi,
            ItsPacketBytes = pd.PacketBytes,
        };

        /// <summary>
        /// The B and G protection flags both take the same ProtectionEnabled value.
        /// </summary>
        internal static Bssid ToBssid(BssidDescriptor bd) => new Bssid
        {
            ItsBssid = (long)bd.Bssid,
            ItsChannelWidth = bd.ParsedInfo.ChannelWidth,
            ItsChannel = bd.ParsedInfo.PrimaryChannel,
            ItsSecondaryChannel = bd.ParsedInfo.SecondaryChannel,
            ItsBProtectionFlag = bd.ParsedInfo.ProtectionEnabled,
            ItsGProtectionFlag = bd.ParsedInfo.ProtectionEnabled,
            ItsDeviceName = bd.ParsedInfo.DeviceName,
            ItsSupportedRates = bd.ParsedInfo.SupportedRatesKhz,
            ItsEssid = bd.Essid,
            ItsWepFlag = bd.Wep,
            ItsWpaFlag = bd.Wpa,
            ItsWpa2Flag = bd.Wpa2,
            ItsWpsFlag = bd.Wps,
            ItsInformationElementBytes = bd.RawInformationElements,
        };
    }
}
