using System;
using System.Runtime.InteropServices;
using System.Text;
namespace RalnoVan.Capture
{

	public sealed class AirpcapHandler
	{
		// Methods
		[DllImport("kernel32", EntryPoint="FreeLibrary")]
		public static extern bool FreeLibrary(IntPtr hLibModule);
		[DllImport("kernel32", EntryPoint="LoadLibrary", CharSet=CharSet.Auto)]
		public static extern IntPtr LoadLibrary(string lpLibFileName);
		[DllImport("airpcap.dll", EntryPoint="AirpcapClose", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapClose(IntPtr p0);
		[DllImport("airpcap.dll", EntryPoint="AirpcapConvertFrequencyToChannel", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapConvertFrequencyToChannel(uint p0, ref uint p1, ref uint p2);
		[DllImport("airpcap.dll", EntryPoint="AirpcapConvertChannelToFrequency", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapConvertChannelToFrequency(uint p0, ref uint p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapFreeDeviceList", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapFreeDeviceList(IntPtr p0);
		[DllImport("airpcap.dll", EntryPoint="AirpcapGetDeviceList", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapGetDeviceList(ref IntPtr p0, StringBuilder p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapGetReadEvent", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern bool AirpcapGetReadEvent(IntPtr p0, ref IntPtr p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapOpen", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr AirpcapOpen(string p0, StringBuilder p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetDeviceChannel", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapSetDeviceChannel(IntPtr p0, int p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetDeviceChannelEx", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapSetDeviceChannelEx(IntPtr p0, ChannelSettings p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapGetDeviceChannelEx", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapGetDeviceChannelEx(IntPtr p0, ref ChannelSettings p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetFcsPresence", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapSetFcsPresence(IntPtr p0, bool p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetLinkType", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapSetLinkType(IntPtr p0, int p1);
		[DllImport("airpcap.dll", EntryPoint="AirpcapStoreCurConfigAsAdapterDefault", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapStoreCurConfigAsAdapterDefault(IntPtr p0);
		[DllImport("wpcap.dll", EntryPoint="pcap_close", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapClose(IntPtr p0);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapDump(IntPtr p0, IntPtr p1, IntPtr p2);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump_close", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapDumpClose(IntPtr p0);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump_flush", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern int PcapDumpFlush(IntPtr p0);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump_open", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapDumpOpen(IntPtr p0, string p1);
		[DllImport("wpcap.dll", EntryPoint="pcap_findalldevs", CharSet=CharSet.Ansi, ExactSpelling=false)]
		private static extern int PcapFindAllDevs(ref IntPtr p0, StringBuilder p1);
		[DllImport("wpcap.dll", EntryPoint="pcap_freealldevs", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapFreeAllDevs(IntPtr p0);
		[DllImport("wpcap.dll", EntryPoint="pcap_get_airpcap_handle", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern IntPtr PcapGetAirpcapHandle(IntPtr p0);
		[DllImport("wpcap.dll", EntryPoint="pcap_lib_version", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapLibVersion();
		[DllImport("wpcap.dll", EntryPoint="pcap_next_ex", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern int PcapNextEx(IntPtr p0, ref IntPtr p1, ref IntPtr p2);
		[DllImport("wpcap.dll", EntryPoint="pcap_open", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapOpen(string p0, int p1, short p2, short p3, IntPtr p4, StringBuilder p5);
		[DllImport("wpcap.dll", EntryPoint="pcap_open_dead", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern IntPtr PcapOpenDead(int p0, int p1);
		[DllImport("wpcap.dll", EntryPoint="pcap_open_live", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapOpenLive(string p0, int p1, short p2, short p3, StringBuilder p4);
		[DllImport("wpcap.dll", EntryPoint="pcap_perror", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern void PcapPerror(IntPtr p0, StringBuilder p1);
		[DllImport("wpcap.dll", EntryPoint="pcap_set_datalink", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern int PcapSetDatalink(IntPtr p0, int p1);
		[DllImport("kernel32", EntryPoint="WaitForSingleObject", CharSet=CharSet.None, ExactSpelling=false, SetLastError=true)]
		internal static extern uint WaitForSingleObject(IntPtr p0, uint p1);

		// Nested Types
		public struct HEADER
		{
			// Fields
			public byte FrameTypeSubType;
			public byte FrameFlags;
		}

		internal struct ChannelSettings
		{
			// Fields
			public uint Channel;
			public sbyte ExtChannel;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public byte[] Payload;
		}

		internal struct CaptureBuffer
		{
			// Fields
			public sbyte Flags;
			public uint Length;
			public byte[] Data;
		}

		internal struct DeviceInfo
		{
			// Fields
			public IntPtr Handle;
			public string Name;
			public string Description;
		}

		internal struct DeviceDetail
		{
			// Fields
			public IntPtr Handle;
			public string Name;
			public string Description;
			public IntPtr Adapter;
			public uint Flags;
		}
	}
}
