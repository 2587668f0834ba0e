/*
 * Defines the data shapes for capture sources and wireless frames: an immutable
 * PacketSourceMetadata record with a source's packet type, byte order and link types, a mutable
 * BssidDescriptor with one network identifier plus security flags and beacon data, and a mutable
 * PacketDescriptor with the decoded header fields, timing figures and raw bytes of one frame. A
 * PacketDescriptor holds a reference to a BssidDescriptor, so several frames can point at the same
 * one. The record's equality and hash both run over all three of its fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using PacketData.Model.Enum;

namespace PacketData.Model
{
    /// <summary>
    /// The properties only read, but the backing fields are internal, so code in this assembly can
    /// still change an instance after construction; doing so to an instance already used as a hash
    /// key changes its hash.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class PacketSourceMetadata : IEquatable<PacketSourceMetadata>, IStructuralEquatable
    {
        /// <summary>
        /// The Field indices 0 to 2 record the record's field order, which matches the
        /// constructor's parameter order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public PacketSourceType PacketType { get { return this.packetType; } }
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public EndiannessType Endianness { get { return this.endianness; } }
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public IEnumerable<LinkType> LinkTypes { get { return this.linkTypes; } }

        /// <summary>
        /// Stores linkTypes by reference without copying, so later changes to the caller's
        /// collection show through LinkTypes and affect equality and hashing.
        /// </summary>
        public PacketSourceMetadata(PacketSourceType packetType, EndiannessType endianness, IEnumerable<LinkType> linkTypes)
        {
            this.packetType = packetType;
            this.endianness = endianness;
            this.linkTypes = linkTypes;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PacketSourceType packetType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal EndiannessType endianness;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IEnumerable<LinkType> linkTypes;
        /// <summary>
        /// Folds the fields in reverse order, linkTypes first, each step being num = constant +
        /// fieldHash + (num &lt;&lt; 6) + (num &gt;&gt; 2). Because num starts at 0, the first step
        /// is just the constant plus the linkTypes hash; later steps mix in the running value
        /// shifted left by 6 and right by 2, so swapping values between fields usually changes the
        /// result. The comparer comp is passed to every field's hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
                return 0;
            int num = 0;
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IEnumerable<LinkType>>(comp, this.linkTypes) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (this.endianness.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (this.packetType.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            return num;
        }
        /// <summary>
        /// Supplies F#'s GenericEqualityComparer as comp, so hash-based collections get the same
        /// value as the comparer overload.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Returns false when obj is null or not a PacketSourceMetadata; otherwise compares
        /// packetType, endianness, then linkTypes under comp, stopping at the first mismatch.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
                return obj == null;
            PacketSourceMetadata packetSourceMetadata = obj as PacketSourceMetadata;
            return packetSourceMetadata != null && this.packetType.Equals(packetSourceMetadata.packetType, comp) && this.endianness.Equals(packetSourceMetadata.endianness, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IEnumerable<LinkType>>(comp, this.linkTypes, packetSourceMetadata.linkTypes);
        }
        /// <summary>
        /// Uses F#'s ER generic equality for linkTypes rather than a supplied comparer; the two
        /// enum fields use their own Equals.
        /// </summary>
        public bool Equals(PacketSourceMetadata obj)
        {
            return this == null ? obj == null : obj != null && this.packetType.Equals(obj.packetType) && this.endianness.Equals(obj.endianness) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IEnumerable<LinkType>>(this.linkTypes, obj.linkTypes);
        }
        /// <summary>
        /// Null or another type gives false; otherwise the typed overload decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            PacketSourceMetadata packetSourceMetadata = obj as PacketSourceMetadata;
            return packetSourceMetadata != null && this.Equals(packetSourceMetadata);
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class BssidDescriptor
    {
        /// <summary>
        /// Bssid has no setter, so only code in this assembly can assign it through the internal
        /// field; the other properties are read-write.
        /// </summary>
        public ulong Bssid { get { return this.bssid; } }
        public string Essid
        {
            get { return this.essid; }
            set { this.essid = value; }
        }
        public bool Wep
        {
            get { return this.wep; }
            set { this.wep = value; }
        }
        public bool Wpa
        {
            get { return this.wpa; }
            set { this.wpa = value; }
        }
        public bool Wpa2
        {
            get { return this.wpa2; }
            set { this.wpa2 = value; }
        }
        public bool Wps
        {
            get { return this.wps; }
            set { this.wps = value; }
        }
        /// <summary>
        /// ParsedInfo and RawInformationElements are separate fields; nothing here keeps them
        /// consistent with each other or with the security flags.
        /// </summary>
        public BeaconInfo ParsedInfo
        {
            get { return this.parsedInfo; }
            set { this.parsedInfo = value; }
        }
        /// <summary>
        /// Returns the stored array itself, so a caller that writes into it changes this
        /// descriptor's bytes.
        /// </summary>
        public byte[] RawInformationElements
        {
            get { return this.rawInformationElements; }
            set { this.rawInformationElements = value; }
        }
        internal ulong bssid;
        internal string essid;
        internal bool wep;
        internal bool wpa;
        internal bool wpa2;
        internal bool wps;
        internal BeaconInfo parsedInfo;
        internal byte[] rawInformationElements;
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class PacketDescriptor
    {
        /// <summary>
        /// Every property is a plain read-write wrapper over the internal field below, with no
        /// validation or derived values.
        /// </summary>
        public MacAddresses MacAddresses { get { return this.macAddresses; } set { this.macAddresses = value; } }
        public SequenceControl SequenceControl { get { return this.sequenceControl; } set { this.sequenceControl = value; } }
        public BlockAckControl BlockAckControl { get { return this.blockAckControl; } set { this.blockAckControl = value; } }
        public ushort QosControl { get { return this.qosControl; } set { this.qosControl = value; } }
        public uint HtControl { get { return this.htControl; } set { this.htControl = value; } }
        public uint FCS { get { return this.fcs; } set { this.fcs = value; } }
        public ushort Duration { get { return this.duration; } set { this.duration = value; } }
        public ushort AssociationId { get { return this.associationId; } set { this.associationId = value; } }
        public ulong TimestampInUs { get { return this.timestampInUs; } set { this.timestampInUs = value; } }
        public FrameSubType FrameSubType { get { return this.frameSubType; } set { this.frameSubType = value; } }
        public FrameType FrameType { get { return this.frameType; } set { this.frameType = value; } }
        public FrameSuperType FrameSuperType { get { return this.frameSuperType; } set { this.frameSuperType = value; } }
        public FrameControlFlags FrameControlFlags { get { return this.frameControlFlags; } set { this.frameControlFlags = value; } }
        public ushort ProtocolVersion { get { return this.protocolVersion; } set { this.protocolVersion = value; } }
        /// <summary>
        /// IsValid is only a stored flag; nothing here computes it from the other fields.
        /// </summary>
        public bool IsValid { get { return this.isValid; } set { this.isValid = value; } }
        /// <summary>
        /// The array is shared, not copied, in both directions.
        /// </summary>
        public byte[] PacketBytes { get { return this.packetBytes; } set { this.packetBytes = value; } }
        public PhyType PhyType { get { return this.phyType; } set { this.phyType = value; } }
        public PlcpInfo PlcpInfo { get { return this.plcpInfo; } set { this.plcpInfo = value; } }
        public PacketNavigation PacketNavigation { get { return this.packetNavigation; } set { this.packetNavigation = value; } }
        public int DataRateBps { get { return this.dataRateBps; } set { this.dataRateBps = value; } }
        public uint AirTimeUs { get { return this.airTimeUs; } set { this.airTimeUs = value; } }
        public int ArbitrationUs { get { return this.arbitrationUs; } set { this.arbitrationUs = value; } }
        /// <summary>
        /// Holds a reference, so a change made through one packet's BssidDescriptor is seen by
        /// every packet sharing it.
        /// </summary>
        public BssidDescriptor BssidDescriptor { get { return this.bssidDescriptor; } set { this.bssidDescriptor = value; } }

        internal MacAddresses macAddresses;
        internal SequenceControl sequenceControl;
        internal BlockAckControl blockAckControl;
        internal ushort qosControl;
        internal uint htControl;
        internal uint fcs;
        internal ushort duration;
        internal ushort associationId;
        internal ulong timestampInUs;
        internal FrameSubType frameSubType;
        internal FrameType frameType;
        internal FrameSuperType frameSuperType;
        internal FrameControlFlags frameControlFlags;
        internal ushort protocolVersion;
        internal bool isValid;
        internal byte[] packetBytes;
        internal PhyType phyType;
        internal PlcpInfo plcpInfo;
        internal PacketNavigation packetNavigation;
        internal int dataRateBps;
        internal uint airTimeUs;
        internal int arbitrationUs;
        internal BssidDescriptor bssidDescriptor;
    }
}
