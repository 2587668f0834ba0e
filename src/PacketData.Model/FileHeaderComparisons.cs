/*
 * Orders capture-file header records field by field. Each method compares fields of two records in
 * a fixed sequence and returns -1, 0 or 1 from the first field that differs, so it gives a total
 * order usable for sorting or equality checks. Interface description blocks, section headers,
 * packet headers and global headers each have their own field sequence. The wider comparers first
 * check type, magic or version fields, then hand ties to a narrower comparer for the remaining
 * fields. The trailing Unit parameter is never read, and the calls in this file pass null for it.
 */
using Microsoft.FSharp.Core;
using PacketData.Model.Pcap.Header;
using PacketData.Model.PcapNg.Header;

internal static class InterfaceBlockComparison
{
  /// <summary>
  /// Compares blockLength, then linkType, then reserved, then snapLength. For example, equal
  /// lengths of 32 with link types 1 and 105 give -1 without reading the later fields.
  /// </summary>
  internal static int CompareInterfaceBlocks(InterfaceDescriptionBlock @this, InterfaceDescriptionBlock other, Unit unitVar)
  {
    uint length = @this.blockLength;
    uint otherLength = other.blockLength;
    // The nested conditional yields -1, 0 or 1 directly instead of subtracting, which for unsigned
    // fields would wrap around rather than go negative.
    int result = length < otherLength ? -1 : (length > otherLength ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort linkType = @this.linkType;
    ushort otherLinkType = other.linkType;
    result = linkType < otherLinkType ? -1 : (linkType > otherLinkType ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort reserved = @this.reserved;
    ushort otherReserved = other.reserved;
    result = reserved < otherReserved ? -1 : (reserved > otherReserved ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint snapLength = @this.snapLength;
    uint otherSnapLength = other.snapLength;
    // The last field needs no early return because its comparison is the final answer, and 0 means
    // every field matched.
    if (snapLength < otherSnapLength)
    {
      return -1;
    }
    return snapLength > otherSnapLength ? 1 : 0;
  }

  /// <summary>
  /// Reads the same four fields in the same order as CompareInterfaceBlocks, so the two return the
  /// same result for any pair of blocks.
  /// </summary>
  internal static int CompareInterfaceBlocksAlternate(InterfaceDescriptionBlock @this, InterfaceDescriptionBlock other, Unit unitVar)
  {
    uint length = @this.blockLength;
    uint otherLength = other.blockLength;
    int result = length < otherLength ? -1 : (length > otherLength ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort linkType = @this.linkType;
    ushort otherLinkType = other.linkType;
    result = linkType < otherLinkType ? -1 : (linkType > otherLinkType ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort reserved = @this.reserved;
    ushort otherReserved = other.reserved;
    result = reserved < otherReserved ? -1 : (reserved > otherReserved ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint snapLength = @this.snapLength;
    uint otherSnapLength = other.snapLength;
    if (snapLength < otherSnapLength)
    {
      return -1;
    }
    return snapLength > otherSnapLength ? 1 : 0;
  }
}

internal static class SectionHeaderComparison
{
  /// <summary>
  /// Compares majorVersion, minorVersion, sectionLength, then blockReadMarker. For example,
  /// versions 1.0 and 1.2 give -1 from the minor field, even when the first block has the larger
  /// sectionLength.
  /// </summary>
  internal static int CompareSectionHeaders(SectionHeaderBlock @this, SectionHeaderBlock other, Unit unitVar)
  {
    ushort major = @this.majorVersion;
    ushort otherMajor = other.majorVersion;
    int result = major < otherMajor ? -1 : (major > otherMajor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort minor = @this.minorVersion;
    ushort otherMinor = other.minorVersion;
    result = minor < otherMinor ? -1 : (minor > otherMinor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    // sectionLength is a ulong, so it is compared at full 64-bit width without narrowing.
    ulong sectionLength = @this.sectionLength;
    ulong otherSectionLength = other.sectionLength;
    result = sectionLength < otherSectionLength ? -1 : (sectionLength > otherSectionLength ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint marker = @this.blockReadMarker;
    uint otherMarker = other.blockReadMarker;
    if (marker < otherMarker)
    {
      return -1;
    }
    return marker > otherMarker ? 1 : 0;
  }

  /// <summary>
  /// Compares blockType, blockLength and magicNumber first, and only on a full tie falls through to
  /// CompareSectionHeaders, so the version and length fields act as tie breakers.
  /// </summary>
  internal static int CompareSectionHeadersByBlockType(SectionHeaderBlock @this, SectionHeaderBlock other, Unit unitVar)
  {
    // blockType is cast to int before comparing, so its values are ordered by their signed int
    // value.
    int blockType = (int)@this.blockType;
    int otherBlockType = (int)other.blockType;
    int result = blockType < otherBlockType ? -1 : (blockType > otherBlockType ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint length = @this.blockLength;
    uint otherLength = other.blockLength;
    result = length < otherLength ? -1 : (length > otherLength ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint magic = @this.magicNumber;
    uint otherMagic = other.magicNumber;
    result = magic < otherMagic ? -1 : (magic > otherMagic ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    return CompareSectionHeaders(@this, other, null);
  }

  /// <summary>
  /// Ascends on the same four fields, in the same order, as CompareSectionHeaders, so both give
  /// identical results. CompareSectionHeadersToObject uses it as its tie breaker.
  /// </summary>
  internal static int CompareSectionHeadersReversed(SectionHeaderBlock @this, SectionHeaderBlock other, Unit unitVar)
  {
    ushort major = @this.majorVersion;
    ushort otherMajor = other.majorVersion;
    int result = major < otherMajor ? -1 : (major > otherMajor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort minor = @this.minorVersion;
    ushort otherMinor = other.minorVersion;
    result = minor < otherMinor ? -1 : (minor > otherMinor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ulong sectionLength = @this.sectionLength;
    ulong otherSectionLength = other.sectionLength;
    result = sectionLength < otherSectionLength ? -1 : (sectionLength > otherSectionLength ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint marker = @this.blockReadMarker;
    uint otherMarker = other.blockReadMarker;
    if (marker < otherMarker)
    {
      return -1;
    }
    return marker > otherMarker ? 1 : 0;
  }

  /// <summary>
  /// obj is used only for the null check, and the fields are read from other. A null obj returns 1,
  /// placing this block after null, and an obj of an incompatible type makes the cast throw.
  /// </summary>
  internal static int CompareSectionHeadersToObject(SectionHeaderBlock @this, object obj, SectionHeaderBlock other, Unit unitVar)
  {
    if ((SectionHeaderBlock)obj == null)
    {
      return 1;
    }
    // After the null check, the sequence blockType, blockLength, magicNumber matches
    // CompareSectionHeadersByBlockType before the remaining fields are compared.
    int blockType = (int)@this.blockType;
    int otherBlockType = (int)other.blockType;
    int result = blockType < otherBlockType ? -1 : (blockType > otherBlockType ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint length = @this.blockLength;
    uint otherLength = other.blockLength;
    result = length < otherLength ? -1 : (length > otherLength ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint magic = @this.magicNumber;
    uint otherMagic = other.magicNumber;
    result = magic < otherMagic ? -1 : (magic > otherMagic ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    return CompareSectionHeadersReversed(@this, other, null);
  }
}

internal static class PacketHeaderComparison
{
  /// <summary>
  /// Orders packet records by time, timestampSeconds then timestampMicroSeconds, and only then by
  /// includedLength and originalLength. For example, two records at second 10 with microsecond
  /// parts 5 and 7 give -1 whatever their lengths.
  /// </summary>
  internal static int ComparePacketHeaders(PacketHeader @this, PacketHeader other, Unit unitVar)
  {
    uint seconds = @this.timestampSeconds;
    uint otherSeconds = other.timestampSeconds;
    int result = seconds < otherSeconds ? -1 : (seconds > otherSeconds ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint microSeconds = @this.timestampMicroSeconds;
    uint otherMicroSeconds = other.timestampMicroSeconds;
    result = microSeconds < otherMicroSeconds ? -1 : (microSeconds > otherMicroSeconds ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    // Lengths only decide between records stamped with the same instant, so equal timestamps with
    // included lengths 60 and 64 give -1.
    uint included = @this.includedLength;
    uint otherIncluded = other.includedLength;
    result = included < otherIncluded ? -1 : (included > otherIncluded ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint original = @this.originalLength;
    uint otherOriginal = other.originalLength;
    if (original < otherOriginal)
    {
      return -1;
    }
    return original > otherOriginal ? 1 : 0;
  }

  /// <summary>
  /// Uses the same fields in the same ascending order as ComparePacketHeaders, so both return the
  /// same value for any pair.
  /// </summary>
  internal static int ComparePacketHeadersReversed(PacketHeader @this, PacketHeader other, Unit unitVar)
  {
    uint seconds = @this.timestampSeconds;
    uint otherSeconds = other.timestampSeconds;
    int result = seconds < otherSeconds ? -1 : (seconds > otherSeconds ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint microSeconds = @this.timestampMicroSeconds;
    uint otherMicroSeconds = other.timestampMicroSeconds;
    result = microSeconds < otherMicroSeconds ? -1 : (microSeconds > otherMicroSeconds ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint included = @this.includedLength;
    uint otherIncluded = other.includedLength;
    result = included < otherIncluded ? -1 : (included > otherIncluded ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint original = @this.originalLength;
    uint otherOriginal = other.originalLength;
    if (original < otherOriginal)
    {
      return -1;
    }
    return original > otherOriginal ? 1 : 0;
  }
}

internal static class GlobalHeaderComparison
{
  /// <summary>
  /// Compares zoneCorrection, sigFigs, snapLen, then dataLinkType. It is the final step of
  /// CompareGlobalHeadersByVersion once magic and version tie.
  /// </summary>
  internal static int CompareGlobalHeaders(GlobalHeader @this, GlobalHeader other, Unit unitVar)
  {
    uint zone = @this.zoneCorrection;
    uint otherZone = other.zoneCorrection;
    int result = zone < otherZone ? -1 : (zone > otherZone ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint sigFigs = @this.sigFigs;
    uint otherSigFigs = other.sigFigs;
    result = sigFigs < otherSigFigs ? -1 : (sigFigs > otherSigFigs ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint snapLen = @this.snapLen;
    uint otherSnapLen = other.snapLen;
    result = snapLen < otherSnapLen ? -1 : (snapLen > otherSnapLen ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint linkType = @this.dataLinkType;
    uint otherLinkType = other.dataLinkType;
    if (linkType < otherLinkType)
    {
      return -1;
    }
    return linkType > otherLinkType ? 1 : 0;
  }

  /// <summary>
  /// Compares magicNumber, then majorVersion, then minorVersion, and on a tie continues with
  /// CompareGlobalHeaders. For example, equal magic with versions 2.4 and 2.3 gives 1 from the
  /// minor field before snapLen is read.
  /// </summary>
  internal static int CompareGlobalHeadersByVersion(GlobalHeader @this, GlobalHeader other, Unit unitVar)
  {
    uint magic = @this.magicNumber;
    uint otherMagic = other.magicNumber;
    int result = magic < otherMagic ? -1 : (magic > otherMagic ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort major = @this.majorVersion;
    ushort otherMajor = other.majorVersion;
    result = major < otherMajor ? -1 : (major > otherMajor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort minor = @this.minorVersion;
    ushort otherMinor = other.minorVersion;
    result = minor < otherMinor ? -1 : (minor > otherMinor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    return CompareGlobalHeaders(@this, other, null);
  }

  /// <summary>
  /// Reads the same fields in the same ascending order as CompareGlobalHeaders, and is the final
  /// step of CompareGlobalHeadersToObject.
  /// </summary>
  internal static int CompareGlobalHeadersReversed(GlobalHeader @this, GlobalHeader other, Unit unitVar)
  {
    uint zone = @this.zoneCorrection;
    uint otherZone = other.zoneCorrection;
    int result = zone < otherZone ? -1 : (zone > otherZone ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint sigFigs = @this.sigFigs;
    uint otherSigFigs = other.sigFigs;
    result = sigFigs < otherSigFigs ? -1 : (sigFigs > otherSigFigs ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint snapLen = @this.snapLen;
    uint otherSnapLen = other.snapLen;
    result = snapLen < otherSnapLen ? -1 : (snapLen > otherSnapLen ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    uint linkType = @this.dataLinkType;
    uint otherLinkType = other.dataLinkType;
    if (linkType < otherLinkType)
    {
      return -1;
    }
    return linkType > otherLinkType ? 1 : 0;
  }

  /// <summary>
  /// As in the section-header variant, obj only drives the null check, where null yields 1. The
  /// magic and version fields are read from other before CompareGlobalHeadersReversed settles any
  /// ties.
  /// </summary>
  internal static int CompareGlobalHeadersToObject(GlobalHeader @this, object obj, GlobalHeader other, Unit unitVar)
  {
    if ((GlobalHeader)obj == null)
    {
      return 1;
    }
    uint magic = @this.magicNumber;
    uint otherMagic = other.magicNumber;
    int result = magic < otherMagic ? -1 : (magic > otherMagic ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort major = @this.majorVersion;
    ushort otherMajor = other.majorVersion;
    result = major < otherMajor ? -1 : (major > otherMajor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    ushort minor = @this.minorVersion;
    ushort otherMinor = other.minorVersion;
    result = minor < otherMinor ? -1 : (minor > otherMinor ? 1 : 0);
    if (result != 0)
    {
      return result;
    }
    return CompareGlobalHeadersReversed(@this, other, null);
  }
}
