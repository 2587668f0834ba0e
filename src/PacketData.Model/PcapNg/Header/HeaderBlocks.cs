/*
 * Defines two immutable pcapng header records that hold the fixed fields of a section header block
 * and an interface description block. Both give value equality over every field with a hash built
 * from the same fields, and both sort a null instance before any non-null one. Ordering is handed
 * off: SectionHeaderBlock passes the whole comparison to SectionHeaderComparison, while
 * InterfaceDescriptionBlock orders by blockType itself and passes only ties to
 * InterfaceBlockComparison. The fields are internal, so code in this assembly can still change an
 * instance, which would change its hash.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using PacketData.Model.Enum;

namespace PacketData.Model.PcapNg.Header
{
    /// <summary>
    /// The Field indices 0 to 6 record the field order, which matches the constructor's parameter
    /// order.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SectionHeaderBlock : IComparable, IComparable<SectionHeaderBlock>, IEquatable<SectionHeaderBlock>, IStructuralComparable, IStructuralEquatable
    {
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BlockType BlockType { get { return this.blockType; } }
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public uint BlockLength { get { return this.blockLength; } }
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public uint MagicNumber { get { return this.magicNumber; } }
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public ushort MajorVersion { get { return this.majorVersion; } }
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public ushort MinorVersion { get { return this.minorVersion; } }
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public ulong SectionLength { get { return this.sectionLength; } }
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public uint BlockReadMarker { get { return this.blockReadMarker; } }

        /// <summary>
        /// Stores each value as given; it does not check the magic number, versions or lengths, so
        /// any combination is accepted.
        /// </summary>
        public SectionHeaderBlock(BlockType blockType, uint blockLength, uint magicNumber, ushort majorVersion, ushort minorVersion, ulong sectionLength, uint blockReadMarker)
        {
            this.blockType = blockType;
            this.blockLength = blockLength;
            this.magicNumber = magicNumber;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
            this.sectionLength = sectionLength;
            this.blockReadMarker = blockReadMarker;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BlockType blockType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint blockLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint magicNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort majorVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort minorVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ulong sectionLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint blockReadMarker;

        /// <summary>
        /// Nulls order first: null against null is 0, null against non-null is -1, non-null against
        /// null is 1; two non-null blocks are ordered by SectionHeaderComparison with null as its
        /// last argument.
        /// </summary>
        public int CompareTo(SectionHeaderBlock obj)
        {
            return this == null ? (obj != null ? -1 : 0) : (obj != null ? SectionHeaderComparison.CompareSectionHeadersByBlockType(this, obj, null) : 1);
        }
        /// <summary>
        /// Uses a direct cast, so an argument of another type throws InvalidCastException, while a
        /// null argument reaches the typed overload and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((SectionHeaderBlock)obj);
        }
        /// <summary>
        /// Passes both the original object and the cast block to CompareSectionHeadersToObject,
        /// with null as the last argument; an argument of another type throws at the cast.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            SectionHeaderBlock sectionHeaderBlock = (SectionHeaderBlock)obj;
            return this == null ? (sectionHeaderBlock != null ? -1 : 0) : SectionHeaderComparison.CompareSectionHeadersToObject(this, obj, sectionHeaderBlock, null);
        }
        /// <summary>
        /// Folds all seven fields from blockReadMarker back to blockType with the step num =
        /// constant + fieldHash + (num &lt;&lt; 6) + (num &gt;&gt; 2). The uint fields and
        /// blockType add their value cast to int, e.g. a blockLength of 28 adds 28, while
        /// sectionLength and the two version fields go through F#'s generic hash with comp.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
                return 0;
            int num = 0;
            num = -1640531527 + ((int)this.blockReadMarker + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ulong>(comp, this.sectionLength) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, this.minorVersion) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, this.majorVersion) + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((int)this.magicNumber + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((int)this.blockLength + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((int)this.blockType + ((num << 6) + (num >> 2)));
            return num;
        }
        /// <summary>
        /// Supplies F#'s GenericEqualityComparer, so the result matches the comparer overload.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Compares all seven fields with == and does not consult comp; null or another type gives
        /// false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
                return obj == null;
            SectionHeaderBlock sectionHeaderBlock = obj as SectionHeaderBlock;
            return sectionHeaderBlock != null && this.blockType == sectionHeaderBlock.blockType && this.blockLength == sectionHeaderBlock.blockLength && this.magicNumber == sectionHeaderBlock.magicNumber && this.majorVersion == sectionHeaderBlock.majorVersion && this.minorVersion == sectionHeaderBlock.minorVersion && this.sectionLength == sectionHeaderBlock.sectionLength && this.blockReadMarker == sectionHeaderBlock.blockReadMarker;
        }
        /// <summary>
        /// Makes the same field-by-field check as the comparer overload, so blocks equal here also
        /// get equal hashes.
        /// </summary>
        public bool Equals(SectionHeaderBlock obj)
        {
            return this == null ? obj == null : obj != null && this.blockType == obj.blockType && this.blockLength == obj.blockLength && this.magicNumber == obj.magicNumber && this.majorVersion == obj.majorVersion && this.minorVersion == obj.minorVersion && this.sectionLength == obj.sectionLength && this.blockReadMarker == obj.blockReadMarker;
        }
        /// <summary>
        /// Null or another type gives false; otherwise the typed overload decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            SectionHeaderBlock sectionHeaderBlock = obj as SectionHeaderBlock;
            return sectionHeaderBlock != null && this.Equals(sectionHeaderBlock);
        }
    }

    /// <summary>
    /// Holds five fields in constructor order, marked by Field indices 0 to 4.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class InterfaceDescriptionBlock : IComparable, IComparable<InterfaceDescriptionBlock>, IEquatable<InterfaceDescriptionBlock>, IStructuralComparable, IStructuralEquatable
    {
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BlockType BlockType { get { return this.blockType; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public uint BlockLength { get { return this.blockLength; } }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public ushort LinkType { get { return this.linkType; } }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public ushort Reserved { get { return this.reserved; } }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public uint SnapLength { get { return this.snapLength; } }

        public InterfaceDescriptionBlock(BlockType blockType, uint blockLength, ushort linkType, ushort reserved, uint snapLength)
        {
            this.blockType = blockType;
            this.blockLength = blockLength;
            this.linkType = linkType;
            this.reserved = reserved;
            this.snapLength = snapLength;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BlockType blockType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint blockLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort linkType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort reserved;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint snapLength;

        /// <summary>
        /// After the null cases, orders by the underlying value of blockType, so a block with the
        /// smaller enum value sorts first whatever its other fields hold; only equal blockTypes
        /// reach InterfaceBlockComparison.CompareInterfaceBlocks.
        /// </summary>
        public int CompareTo(InterfaceDescriptionBlock obj)
        {
            if (this == null)
                return obj != null ? -1 : 0;
            if (obj == null)
                return 1;
            int ret = this.blockType < obj.blockType ? -1 : (this.blockType > obj.blockType ? 1 : 0);
            return ret != 0 ? ret : InterfaceBlockComparison.CompareInterfaceBlocks(this, obj, null);
        }
        /// <summary>
        /// A direct cast: another type throws InvalidCastException, and null yields 1 through the
        /// typed overload.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((InterfaceDescriptionBlock)obj);
        }
        /// <summary>
        /// Runs the same null and blockType steps as the typed overload, but sends ties to
        /// CompareInterfaceBlocksAlternate, with null as the last argument.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            InterfaceDescriptionBlock interfaceDescriptionBlock = (InterfaceDescriptionBlock)obj;
            if (this == null)
                return interfaceDescriptionBlock != null ? -1 : 0;
            if (interfaceDescriptionBlock == null)
                return 1;
            int ret = this.blockType < interfaceDescriptionBlock.blockType ? -1 : (this.blockType > interfaceDescriptionBlock.blockType ? 1 : 0);
            return ret != 0 ? ret : InterfaceBlockComparison.CompareInterfaceBlocksAlternate(this, interfaceDescriptionBlock, null);
        }
        /// <summary>
        /// Folds the five fields from snapLength back to blockType with the same shift-and-add
        /// step; the two ushort fields hash through comp, and the rest add their value cast to int.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
                return 0;
            int num = 0;
            num = -1640531527 + ((int)this.snapLength + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, this.reserved) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, this.linkType) + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((int)this.blockLength + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((int)this.blockType + ((num << 6) + (num >> 2)));
            return num;
        }
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Checks all five fields with ==, without consulting comp; null or another type gives
        /// false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
                return obj == null;
            InterfaceDescriptionBlock interfaceDescriptionBlock = obj as InterfaceDescriptionBlock;
            return interfaceDescriptionBlock != null && this.blockType == interfaceDescriptionBlock.blockType && this.blockLength == interfaceDescriptionBlock.blockLength && this.linkType == interfaceDescriptionBlock.linkType && this.reserved == interfaceDescriptionBlock.reserved && this.snapLength == interfaceDescriptionBlock.snapLength;
        }
        /// <summary>
        /// The same five fields as the hash, so blocks that are equal here also get equal hashes.
        /// </summary>
        public bool Equals(InterfaceDescriptionBlock obj)
        {
            return this == null ? obj == null : obj != null && this.blockType == obj.blockType && this.blockLength == obj.blockLength && this.linkType == obj.linkType && this.reserved == obj.reserved && this.snapLength == obj.snapLength;
        }
        public sealed override bool Equals(object obj)
        {
            InterfaceDescriptionBlock interfaceDescriptionBlock = obj as InterfaceDescriptionBlock;
            return interfaceDescriptionBlock != null && this.Equals(interfaceDescriptionBlock);
        }
    }
}
