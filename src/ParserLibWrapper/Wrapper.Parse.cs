/*
 * Reads a capture file into the Model lists. ReadFileType identifies the container from the first
 * four bytes. parseFile collects the packets into a temporary SQLite database and uses the
 * post-processor to build access points and packet descriptors from it. It then attaches each
 * access point's SSID to its packets and returns the packet count. cancel can be called while
 * parseFile works: it sets _cancelling and cancels both the collector and the post-processor's
 * token, and parseFile then returns 0 with the lists empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PacketData.Postprocessor;
using PacketEngine;
using PacketEngine.Interfaces;
using PacketEngine.Services;

namespace ParserLibWrapper
{
    public partial class Wrapper
    {
        public const string PcapFileType = "pcap";
        public const string PcapNgFileType = "pcapng";

        /// <summary>
        /// Set only while parseFile runs, so cancel reaches a collector only during a parse.
        /// </summary>
        private PacketCollector _collector;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>The container of the file, from its first four bytes: pcap, pcap-ng or unknown.</summary>
        private string ReadFileType()
        {
            var magic = new byte[4];
            using (var stream = File.OpenRead(_fileName))
            {
                // A file shorter than four bytes is reported as unknown.
                if (stream.Read(magic, 0, 4) < 4)
                    return "unknown";
            }
            // The bytes are read as a number in the machine's byte order. The two pcap values are
            // byte reversals of each other, so either order matches, and the pcapng value reads
            // the same both ways.
            switch (BitConverter.ToUInt32(magic, 0))
            {
                case 0x0A0D0D0AU:
                    return PcapNgFileType;
                case 0xA1B2C3D4U:
                case 0xD4C3B2A1U:
                    return PcapFileType;
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Parses the file into Model.PacketDescriptorList, WifiAccessPointList and BssidToSsidDictionary
        /// through the packet engine (a temporary database) and the post-processor. Returns the packet count.
        /// </summary>
        public int parseFile(IProgressNotifier progressNotifier)
        {
            // Cleared first, so a cancelled or failed parse leaves no data from an earlier file.
            Model.PacketDescriptorList.Clear();
            Model.WifiAccessPointList.Clear();
            Model.BssidToSsidDictionary.Clear();
            _fileType = ReadFileType();
            _cancelling = false;
            _cancellationTokenSource = new CancellationTokenSource();

            string folder = Path.Combine(Path.GetTempPath(), "RalnoVan");
            Directory.CreateDirectory(folder);
            // A new GUID for each parse keeps databases from clashing. The "N" format gives 32 hex
            // digits without dashes.
            string databasePath = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".db");
            try
            {
                using (_collector = new PacketCollector(progressNotifier))
                {
                    var database = new SQLiteDatabase(databasePath);
                    // Blocks until collection ends; GetResult rethrows a failure unwrapped.
                    _collector.CollectFromFileAsync(_fileName, databasePath, database).GetAwaiter().GetResult();
                    // Checked after each stage, so a cancel during collection skips
                    // post-processing.
                    if (_cancelling)
                        return 0;

                    var postprocessor = new Postprocessor(new Retriever(database), progressNotifier) { CancelToken = _cancellationTokenSource.Token };
                    var accessPoints = postprocessor.BuildBssidCollectionAsync();
                    var descriptors = postprocessor.BuildPacketCollectionAsync();
                    postprocessor.Close();
                    if (_cancelling)
                        return 0;

                    foreach (var accessPoint in accessPoints)
                        Model.BssidToSsidDictionary[accessPoint.ItsMacAddress.ItsUlongValue] = accessPoint.ItsSsidList.FirstOrDefault() ?? string.Empty;
                    foreach (var descriptor in descriptors)
                    {
                        // Packets whose BSSID has no entry keep their SSID fields as they were.
                        if (descriptor.ItsBssidMacAddress != null && Model.BssidToSsidDictionary.TryGetValue(descriptor.ItsBssidMacAddress.ItsUlongValue, out string ssid))
                            descriptor.ItsSsid = descriptor.ItsEssid = ssid;
                    }
                    // The lists are filled only here, so the early returns above leave them empty.
                    Model.WifiAccessPointList.AddRange(accessPoints);
                    Model.PacketDescriptorList.AddRange(descriptors);
                    return descriptors.Count;
                }
            }
            finally
            {
                _collector = null;
                // Runs on success, cancel or failure. A delete that fails with IOException leaves
                // the file in the temp folder without hiding the parse result.
                try { File.Delete(databasePath); } catch (IOException) { }
            }
        }

        /// <summary>Stops a parse under way; the Model lists stay empty.</summary>
        public void cancel()
        {
            // Set before the cancel calls, so parseFile's checks see it.
            _cancelling = true;
            _collector?.Cancel();
            _cancellationTokenSource?.Cancel();
        }
    }
}
