/*
 * A settable IPacketDescriptor whose values are all plain auto-properties, filled in from outside.
 * It also keeps the raw header addresses in ItsAddresses and exposes ItsFrameSupertype as the
 * supertype enumeration through SubframeType.
 */
using System;
using System.Collections.Generic;
using ParserLibInterface;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace Infrastructure.Models
{
    /// <summary>
    /// A packet descriptor whose values the post-processor sets; ItsAddresses holds the four
    /// raw header addresses keyed 1 to 4.
    /// </summary>
    public class ManagedPacketDescriptor : IPacketDescriptor
    {
        public double ItsAirTimeMs { get; set; }
        public double ItsArbitrationTimeMs { get; set; }
        public byte ItsBandwidth { get; set; }
        public IMacAddress ItsBssidMacAddress { get; set; }
        public string ItsBssidVendor { get; set; }
        public uint ItsByteCount { get; set; }
        public uint ItsChannel { get; set; }
        public IMacAddress ItsClientMacAddress { get; set; }
        public string ItsClientVendor { get; set; }
        public double ItsDataRate { get; set; }
        public IMacAddress ItsDestinationMacAddress { get; set; }
        public ushort ItsDuration { get; set; }
        public string ItsEssid { get; set; }
        public byte ItsFlags { get; set; }
        public uint ItsFrameSubtype { get; set; }
        /// <summary>
        /// Holds the combined type and subtype value of IEEE80211FrameSupertypeEnumeration, such as
        /// 4096 for a beacon; the airtime tracker compares it when it looks for repeated frames.
        /// </summary>
        public uint ItsFrameSupertype { get; set; }
        /// <summary>
        /// Holds the bare type (0 management, 1 control, 2 data), which the airtime tracker uses to
        /// sort airtime.
        /// </summary>
        public uint ItsFrameType { get; set; }
        public long ItsMicroseconds { get; set; }
        public byte ItsNss { get; set; }
        public uint ItsPacketCount { get; set; }
        public uint ItsPayloadLength { get; set; }
        public PhyTypeEnum ItsPhyType { get; set; }
        public byte ItsProblemFlags { get; set; }
        public uint ItsReason { get; set; }
        public IMacAddress ItsReceiverMacAddress { get; set; }
        public bool ItsRetryFlag { get; set; }
        public int ItsRssi { get; set; }
        public uint ItsSecondsSinceEpoch { get; set; }
        public IMacAddress ItsSourceMacAddress { get; set; }
        public string ItsSsid { get; set; }
        public TimeSpan ItsTimeDelta { get; set; }
        public DateTime ItsTimeStamp { get; set; }
        /// <summary>
        /// May be null; the analyzer then files the frame under transmitter 0.
        /// </summary>
        public IMacAddress ItsTransmitterMacAddress { get; set; }

        /// <summary>
        /// Created empty with the object and never replaced, since the property has no setter;
        /// entries are added to it instead.
        /// </summary>
        public Dictionary<ushort, ulong> ItsAddresses { get; } = new Dictionary<ushort, ulong>();

        /// <summary>The frame's type and subtype in one value.</summary>
        public Infrastructure.Services.IEEE80211FrameSupertypeEnumeration SubframeType
        {
            // Both accessors share ItsFrameSupertype's storage, so setting either one changes the
            // other: setting Ack stores 131076.
            get => (Infrastructure.Services.IEEE80211FrameSupertypeEnumeration)ItsFrameSupertype;
            set => ItsFrameSupertype = (uint)value;
        }
    }
}
