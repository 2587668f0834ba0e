/*
 * Holds process-wide shared lists of packet descriptors and access points, plus a dictionary from
 * a 64-bit key to an SSID string.
 */
using System.Collections.Generic;
using RalnoVan.Shared.CoreWiFi;
using ParserLibInterface;

namespace ParserLibWrapper
{
    public class Model
    {
        public static List<IPacketDescriptor> PacketDescriptorList = new List<IPacketDescriptor>();
        public static List<IWiFiAccessPoint> WifiAccessPointList = new List<IWiFiAccessPoint>();
        public static Dictionary<ulong, string> BssidToSsidDictionary = new Dictionary<ulong, string>();
    }
}
