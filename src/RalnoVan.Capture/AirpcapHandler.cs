/*
 * Declares native entry points for three Windows libraries: kernel32 for loading modules and
 * waiting on handles, the AirPcap driver library for adapter and channel control, and WinPcap's
 * wpcap for capture, device listing and capture-file writing. It also declares structs whose field
 * order must match what those calls read and write. Callers own each returned handle and must
 * release it with its matching close or free call. StringBuilder error arguments must be sized
 * before the call, since native code writes into them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace RalnoVan.Capture
{

	/// <summary>
	/// Holds only static extern declarations and nested structs, so it carries no instance state.
	/// </summary>
	public sealed class AirpcapHandler
	{
		// Methods
		[DllImport("kernel32", EntryPoint="FreeLibrary")]
		public static extern bool FreeLibrary(IntPtr hLibModule);
		/// <summary>
		/// CharSet.Auto binds to the Unicode LoadLibraryW on current Windows. A zero return means
		/// loading failed, and the module stays mapped until FreeLibrary gets the same handle.
		/// </summary>
		[DllImport("kernel32", EntryPoint="LoadLibrary", CharSet=CharSet.Auto)]
		public static extern IntPtr LoadLibrary(string lpLibFileName);
		[DllImport("airpcap.dll", EntryPoint="AirpcapClose", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapClose(IntPtr adapterHandle);
		[DllImport("airpcap.dll", EntryPoint="AirpcapConvertFrequencyToChannel", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapConvertFrequencyToChannel(uint frequency, ref uint channel, ref uint band);
		[DllImport("airpcap.dll", EntryPoint="AirpcapConvertChannelToFrequency", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapConvertChannelToFrequency(uint channel, ref uint frequency);
		[DllImport("airpcap.dll", EntryPoint="AirpcapFreeDeviceList", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapFreeDeviceList(IntPtr deviceList);
		/// <summary>
		/// On success deviceList points to a native list owned by the driver until
		/// AirpcapFreeDeviceList receives that same pointer.
		/// </summary>
		[DllImport("airpcap.dll", EntryPoint="AirpcapGetDeviceList", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapGetDeviceList(ref IntPtr deviceList, StringBuilder errorBuffer);
		[DllImport("airpcap.dll", EntryPoint="AirpcapGetReadEvent", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern bool AirpcapGetReadEvent(IntPtr adapterHandle, ref IntPtr readEvent);
		[DllImport("airpcap.dll", EntryPoint="AirpcapOpen", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr AirpcapOpen(string deviceName, StringBuilder errorBuffer);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetDeviceChannel", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapSetDeviceChannel(IntPtr adapterHandle, int channel);
		/// <summary>
		/// ChannelSettings goes by value here but by ref in the getter below, so native code only
		/// reads it on set.
		/// </summary>
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetDeviceChannelEx", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void AirpcapSetDeviceChannelEx(IntPtr adapterHandle, ChannelSettings channelInfo);
		[DllImport("airpcap.dll", EntryPoint="AirpcapGetDeviceChannelEx", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapGetDeviceChannelEx(IntPtr adapterHandle, ref ChannelSettings channelInfo);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetFcsPresence", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapSetFcsPresence(IntPtr adapterHandle, bool fcsPresent);
		[DllImport("airpcap.dll", EntryPoint="AirpcapSetLinkType", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapSetLinkType(IntPtr adapterHandle, int linkType);
		[DllImport("airpcap.dll", EntryPoint="AirpcapStoreCurConfigAsAdapterDefault", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern bool AirpcapStoreCurConfigAsAdapterDefault(IntPtr adapterHandle);
		[DllImport("wpcap.dll", EntryPoint="pcap_close", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapClose(IntPtr pcapHandle);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapDump(IntPtr dumper, IntPtr header, IntPtr data);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump_close", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapDumpClose(IntPtr dumper);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump_flush", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern int PcapDumpFlush(IntPtr dumper);
		[DllImport("wpcap.dll", EntryPoint="pcap_dump_open", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapDumpOpen(IntPtr pcapHandle, string fileName);
		/// <summary>
		/// Returns 0 on success and -1 on failure, with the message in errorBuffer; the list must
		/// later go to PcapFreeAllDevs.
		/// </summary>
		[DllImport("wpcap.dll", EntryPoint="pcap_findalldevs", CharSet=CharSet.Ansi, ExactSpelling=false)]
		private static extern int PcapFindAllDevs(ref IntPtr deviceList, StringBuilder errorBuffer);
		[DllImport("wpcap.dll", EntryPoint="pcap_freealldevs", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern void PcapFreeAllDevs(IntPtr deviceList);
		/// <summary>
		/// Yields an AirPcap adapter handle for a pcap handle opened on an AirPcap device, so the
		/// Airpcap calls can act on it; other devices give a null pointer.
		/// </summary>
		[DllImport("wpcap.dll", EntryPoint="pcap_get_airpcap_handle", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern IntPtr PcapGetAirpcapHandle(IntPtr pcapHandle);
		/// <summary>
		/// Points at a library-owned string, read with a Marshal string helper and never freed.
		/// </summary>
		[DllImport("wpcap.dll", EntryPoint="pcap_lib_version", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapLibVersion();
		/// <summary>
		/// Returns 1 for a packet, 0 on timeout, -1 on error and -2 at the end of a saved file. The
		/// header and data pointers stay valid only until the next read.
		/// </summary>
		[DllImport("wpcap.dll", EntryPoint="pcap_next_ex", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern int PcapNextEx(IntPtr pcapHandle, ref IntPtr header, ref IntPtr data);
		[DllImport("wpcap.dll", EntryPoint="pcap_open", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapOpen(string source, int snapLength, short flags, short readTimeout, IntPtr authentication, StringBuilder errorBuffer);
		/// <summary>
		/// Gives a handle with no device, enough to open a dump file and write frames through
		/// PcapDump.
		/// </summary>
		[DllImport("wpcap.dll", EntryPoint="pcap_open_dead", CharSet=CharSet.None, ExactSpelling=false)]
		internal static extern IntPtr PcapOpenDead(int linkType, int snapLength);
		[DllImport("wpcap.dll", EntryPoint="pcap_open_live", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern IntPtr PcapOpenLive(string device, int snapLength, short promiscuous, short timeoutMilliseconds, StringBuilder errorBuffer);
		[DllImport("wpcap.dll", EntryPoint="pcap_perror", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern void PcapPerror(IntPtr pcapHandle, StringBuilder prefix);
		[DllImport("wpcap.dll", EntryPoint="pcap_set_datalink", CharSet=CharSet.Ansi, ExactSpelling=false)]
		internal static extern int PcapSetDatalink(IntPtr pcapHandle, int linkType);
		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error explain a WAIT_FAILED return.
		/// </summary>
		[DllImport("kernel32", EntryPoint="WaitForSingleObject", CharSet=CharSet.None, ExactSpelling=false, SetLastError=true)]
		internal static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

		// Nested Types
		public struct HEADER
		{
			// Fields
			public byte FrameTypeSubType;
			public byte FrameFlags;
		}

		/// <summary>
		/// Field order is the native order: 4 + 1 + 3 inline bytes make an 8-byte struct.
		/// </summary>
		internal struct ChannelSettings
		{
			// Fields
			public uint Channel;
			/// <summary>
			/// The ChannelBondValuesEnum values -1, 0 and 1 all fit this signed byte.
			/// </summary>
			public sbyte ExtChannel;
			/// <summary>
			/// Must hold three elements before marshaling, matching the three inline bytes.
			/// </summary>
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
