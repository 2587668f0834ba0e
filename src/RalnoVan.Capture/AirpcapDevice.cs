using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace RalnoVan.Capture
{
    /// <summary>One AirPcap adapter: its name, description and, once opened, its handles.</summary>
    public class AirpcapDevice
    {
        public AirpcapDevice(string name, string description)
        {
            ItsName = name;
            ItsDescription = description;
        }

        public string ItsName { get; }
        public string ItsDescription { get; }

        /// <summary>The AirPcap handle (for channel, FCS and link-type settings), once opened.</summary>
        public IntPtr ItsAirpcapHandle { get; set; }

        /// <summary>The pcap capture handle, once opened.</summary>
        public IntPtr ItsPcapHandle { get; set; }

        public override string ToString() => ItsDescription;

        /// <summary>The adapters the AirPcap driver lists (each entry: next, name, description).</summary>
        public static List<AirpcapDevice> GetDevices()
        {
            // A failed listing gives an empty list, and the error text is not passed on.
            var devices = new List<AirpcapDevice>();
            IntPtr list = IntPtr.Zero;
            var error = new StringBuilder(256);
            if (!AirpcapHandler.AirpcapGetDeviceList(ref list, error))
                return devices;
            // The driver's list is freed even if reading an entry throws. The strings are copied
            // into managed ones before that.
            try
            {
                // Each entry starts with a pointer to the next, and the chain ends at a null
                // pointer. Name and description are one and two pointer sizes in: 8 and 16 bytes
                // in a 64-bit process.
                for (IntPtr entry = list; entry != IntPtr.Zero; entry = Marshal.ReadIntPtr(entry))
                {
                    devices.Add(new AirpcapDevice(Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(entry, IntPtr.Size)),
                                                  Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(entry, 2 * IntPtr.Size))));
                }
            }
            finally
            {
                AirpcapHandler.AirpcapFreeDeviceList(list);
            }
            return devices;
        }

        /// <summary>The AirPcap link type that adds a radiotap header to each frame.</summary>
        public const int LinkType80211PlusRadio = 2;

        /// <summary>Opens the adapter for capture: frames keep their FCS and carry a radiotap header.</summary>
        public void Open(int snapLength = 65535)
        {
            var error = new StringBuilder(256);
            // Promiscuous mode is on and the read timeout is 1000 ms. The handle is checked before
            // anything is taken from it.
            ItsPcapHandle = AirpcapHandler.PcapOpenLive(ItsName, snapLength, 1, 1000, error);
            if (ItsPcapHandle == IntPtr.Zero)
                throw new InvalidOperationException("Can't open " + ItsName + ": " + error);
            // The AirPcap handle comes from the open pcap handle, so FCS and link type can only be
            // set after the open.
            ItsAirpcapHandle = AirpcapHandler.PcapGetAirpcapHandle(ItsPcapHandle);
            AirpcapHandler.AirpcapSetFcsPresence(ItsAirpcapHandle, true);
            AirpcapHandler.AirpcapSetLinkType(ItsAirpcapHandle, LinkType80211PlusRadio);
        }

        /// <summary>Tunes the adapter; bonding puts the 40 MHz extension channel above or below.</summary>
        public void SetChannel(uint channel, ChannelBondValuesEnum bonding)
        {
            // Payload is given 3 bytes to match its ByValArray size when marshalled.
            AirpcapHandler.AirpcapSetDeviceChannelEx(ItsAirpcapHandle,
                new AirpcapHandler.ChannelSettings { Channel = channel, ExtChannel = (sbyte)bonding, Payload = new byte[3] });
        }

        /// <summary>The channel and bonding the adapter is tuned to.</summary>
        public Tuple<uint, ChannelBondValuesEnum> GetChannel()
        {
            var info = new AirpcapHandler.ChannelSettings { Payload = new byte[3] };
            AirpcapHandler.AirpcapGetDeviceChannelEx(ItsAirpcapHandle, ref info);
            return Tuple.Create(info.Channel, (ChannelBondValuesEnum)info.ExtChannel);
        }

        /// <summary>Waits until the adapter has frames (or the time is up).</summary>
        public bool WaitForPackets(uint milliseconds)
        {
            IntPtr readEvent = IntPtr.Zero;
            // False when there is no read event. WaitForSingleObject returns 0 only when the event
            // is signalled, so a timeout also gives false.
            return AirpcapHandler.AirpcapGetReadEvent(ItsAirpcapHandle, ref readEvent)
                && AirpcapHandler.WaitForSingleObject(readEvent, milliseconds) == 0;
        }

        /// <summary>The next frame: 1 with the header (seconds, microseconds, captured and original length) and data, 0 when none came in time.</summary>
        public int ReadPacket(out IntPtr header, out IntPtr data)
        {
            header = IntPtr.Zero;
            data = IntPtr.Zero;
            // pcap_next_ex gives a negative value on error (-1) or at the end of a saved file
            // (-2).
            return AirpcapHandler.PcapNextEx(ItsPcapHandle, ref header, ref data);
        }

        /// <summary>Copies a frame that ReadPacket gave.</summary>
        public static byte[] CopyPacket(IntPtr header, IntPtr data)
        {
            // Offset 8 is the captured length, after the two 4-byte time fields. Only the captured
            // bytes are copied, never the original length.
            var bytes = new byte[Marshal.ReadInt32(header, 8)];
            Marshal.Copy(data, bytes, 0, bytes.Length);
            return bytes;
        }

        public IntPtr OpenDump(string fileName) => AirpcapHandler.PcapDumpOpen(ItsPcapHandle, fileName);

        /// <summary>
        /// dumper must come from OpenDump; header and data must come from ReadPacket.
        /// </summary>
        public static void Dump(IntPtr dumper, IntPtr header, IntPtr data) => AirpcapHandler.PcapDump(dumper, header, data);

        public static void FlushDump(IntPtr dumper) => AirpcapHandler.PcapDumpFlush(dumper);

        public static void CloseDump(IntPtr dumper) => AirpcapHandler.PcapDumpClose(dumper);

        public void Close()
        {
            // A second call does nothing, as both handles are zero by then.
            if (ItsPcapHandle != IntPtr.Zero)
                AirpcapHandler.PcapClose(ItsPcapHandle);
            ItsPcapHandle = IntPtr.Zero;
            ItsAirpcapHandle = IntPtr.Zero;
        }

        /// <summary>Whether the AirPcap driver is there at all.</summary>
        public static bool DriverPresent()
        {
            // The DLL is loaded and freed only as a test. Without it, the first airpcap.dll import
            // would throw DllNotFoundException.
            IntPtr library = AirpcapHandler.LoadLibrary("airpcap.dll");
            if (library == IntPtr.Zero)
                return false;
            AirpcapHandler.FreeLibrary(library);
            return true;
        }
    }
}
