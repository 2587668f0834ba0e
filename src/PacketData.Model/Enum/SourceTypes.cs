/*
 * Models the capture container format and its byte order as closed sets of singleton cases, each
 * identified by an integer Tag that callers switch on. The constructors are private, so the only
 * cases are the static properties. Equality and hashing look at Tag alone, so any two instances
 * with the same Tag, such as a deserialized copy, compare equal and hash alike.
 */
using System;
using System.Collections;

namespace PacketData.Model.Enum
{
    /// <summary>The container format of a capture file (an F# union: switch on Tag).</summary>
    [Serializable]
    public sealed class PacketSourceType : IEquatable<PacketSourceType>, IStructuralEquatable
    {
        public static class Tags
        {
            public const int Pcap = 4;
            public const int PcapNg = 5;
        }

        private PacketSourceType(int tag) { Tag = tag; }

        public int Tag { get; }

        public static PacketSourceType Pcap { get; } = new PacketSourceType(Tags.Pcap);
        public static PacketSourceType PcapNg { get; } = new PacketSourceType(Tags.PcapNg);

        /// <summary>
        /// A null argument is never equal; the structural overloads below ignore their comparer and
        /// give the same result.
        /// </summary>
        public bool Equals(PacketSourceType other) => other != null && other.Tag == Tag;
        public override bool Equals(object obj) => Equals(obj as PacketSourceType);
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as PacketSourceType);
        public override int GetHashCode() => Tag;
        public int GetHashCode(IEqualityComparer comp) => Tag;
        /// <summary>
        /// Any Tag other than Pcap prints as "PcapNg".
        /// </summary>
        public override string ToString() => Tag == Tags.Pcap ? "Pcap" : "PcapNg";
    }

    /// <summary>The byte order of a capture file (an F# union: switch on Tag).</summary>
    [Serializable]
    public sealed class EndiannessType : IEquatable<EndiannessType>, IStructuralEquatable
    {
        public static class Tags
        {
            public const int LittleEndian = 0;
            public const int BigEndian = 1;
            public const int Unknown = 2;
        }

        private EndiannessType(int tag) { Tag = tag; }

        public int Tag { get; }

        public static EndiannessType LittleEndian { get; } = new EndiannessType(Tags.LittleEndian);
        public static EndiannessType BigEndian { get; } = new EndiannessType(Tags.BigEndian);
        public static EndiannessType Unknown { get; } = new EndiannessType(Tags.Unknown);

        public bool Equals(EndiannessType other) => other != null && other.Tag == Tag;
        public override bool Equals(object obj) => Equals(obj as EndiannessType);
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as EndiannessType);
        public override int GetHashCode() => Tag;
        /// <summary>
        /// EndiannessType does not override ToString, so it prints its type name.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => Tag;
    }
}
