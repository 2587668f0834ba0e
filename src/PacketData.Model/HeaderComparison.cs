/*
 * Orders, hashes and tests equality of packet `Header` values by reading their private fields
 * directly. The orderings are lexicographic and are built as chains of methods. Each method
 * compares a few fields and hands ties on to the next method, ending at the short-guard flag.
 * `CompareVersionToLinkType` starts the full eighteen-field order. `CompareLengthToFcsPresent`
 * starts a shorter order that leaves out version and alignment. `ComputeHeaderHash` mixes the same
 * eighteen fields, and `EqualFieldsVersionToAntSignal` checks all of them for equality.
 */
using System.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model.Ppi;

internal static class HeaderComparison
{
    /// <summary>
    /// Maps false to 0 and true to 1, so false sorts before true. For example, `Compare(false,
    /// true)` gives 0 &lt; 1, which returns -1.
    /// </summary>
    private static int Compare(bool x, bool y)
    {
        if ((x ? 1 : 0) < (y ? 1 : 0))
            return -1;
        else
            return (x ? 1 : 0) > (y ? 1 : 0) ? 1 : 0;
    }

    /// <summary>
    /// Uses two comparisons rather than returning x - y, since the subtraction could overflow near
    /// int.MinValue or int.MaxValue and give the wrong sign.
    /// </summary>
    private static int Compare(int x, int y)
    {
        if (x < y)
            return -1;
        else
            return x > y ? 1 : 0;
    }

    private static int Compare(uint x, uint y)
    {
        if (x < y)
            return -1;
        else
            return x > y ? 1 : 0;
    }

    /// <summary>
    /// Mixes a value into a running hash by adding the value, the hash shifted left 6 and right 2,
    /// and a fixed constant, with unchecked wraparound. Starting from 0 and adding 1 gives
    /// -1640531527 + 1 + 0 = -1640531526. Because the shifts make each step depend on earlier ones,
    /// the order of calls changes the result.
    /// </summary>
    private static int Combine(int hash, int value)
    {
        return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
    }

    /// <summary>
    /// Ends each non-ordered chain: it compares the last four flags and calls nothing further.
    /// </summary>
    internal static int CompareFlagsGreenfieldToShortGuard(Header x, Header y, Unit unit)
    {
        int result = Compare(x._greenfield, y._greenfield);
        if (result != 0)
            return result;
        result = Compare(x._retransmit, y._retransmit);
        if (result != 0)
            return result;
        result = Compare(x._channel40MHz, y._channel40MHz);
        if (result != 0)
            return result;
        return Compare(x._shortGuard, y._shortGuard);
    }

    internal static int CompareFlagsCckToFiveGhz(Header x, Header y, Unit unit)
    {
        int result = Compare(x._cck, y._cck);
        if (result != 0)
            return result;
        result = Compare(x._twoGhz, y._twoGhz);
        if (result != 0)
            return result;
        result = Compare(x._fiveGhz, y._fiveGhz);
        if (result != 0)
            return result;
        // Passes ties to the last four flags, so equal headers fall through every link and return
        // 0.
        return CompareFlagsGreenfieldToShortGuard(x, y, null);
    }

    internal static int CompareAntSignalToOfdm(Header x, Header y, Unit unit)
    {
        int result = Compare(x._antSignal, y._antSignal);
        if (result != 0)
            return result;
        result = Compare(x._antNoise, y._antNoise);
        if (result != 0)
            return result;
        result = Compare(x._ofdm, y._ofdm);
        if (result != 0)
            return result;
        return CompareFlagsCckToFiveGhz(x, y, null);
    }

    internal static int CompareFcsValidToChannel(Header x, Header y, Unit unit)
    {
        int result = Compare(x._fcsValid, y._fcsValid);
        if (result != 0)
            return result;
        result = Compare(x._dataRate, y._dataRate);
        if (result != 0)
            return result;
        result = Compare(x._channel, y._channel);
        if (result != 0)
            return result;
        return CompareAntSignalToOfdm(x, y, null);
    }

    /// <summary>
    /// Entry point for an order that starts at `_length` and never looks at `_version` or
    /// `_aligned`. Two headers differing only in those fields therefore compare as 0.
    /// </summary>
    internal static int CompareLengthToFcsPresent(Header x, Header y, Unit unit)
    {
        int result = Compare(x._length, y._length);
        if (result != 0)
            return result;
        result = Compare(x._linkType, y._linkType);
        if (result != 0)
            return result;
        result = Compare(x._fcsPresent, y._fcsPresent);
        if (result != 0)
            return result;
        return CompareFcsValidToChannel(x, y, null);
    }

    internal static int CompareFlagsGreenfieldToShortGuardOrdered(Header x, Header y, Unit unit)
    {
        int result = Compare(x._greenfield, y._greenfield);
        if (result != 0)
            return result;
        result = Compare(x._retransmit, y._retransmit);
        if (result != 0)
            return result;
        result = Compare(x._channel40MHz, y._channel40MHz);
        if (result != 0)
            return result;
        return Compare(x._shortGuard, y._shortGuard);
    }

    /// <summary>
    /// A positive `previous` is an earlier field's decision and is returned as-is. A zero means
    /// earlier fields tied, so comparison goes on from `_cck`.
    /// </summary>
    internal static int CompareFlagsCckToFiveGhzOrdered(Header x, Header y, int previous, Unit unit)
    {
        if (previous > 0)
            return previous;
        int result = Compare(x._cck, y._cck);
        if (result != 0)
            return result;
        result = Compare(x._twoGhz, y._twoGhz);
        if (result != 0)
            return result;
        result = Compare(x._fiveGhz, y._fiveGhz);
        if (result != 0)
            return result;
        return CompareFlagsGreenfieldToShortGuardOrdered(x, y, null);
    }

    internal static int CompareChannelToOfdm(Header x, Header y, Unit unit)
    {
        int result = Compare(x._channel, y._channel);
        if (result != 0)
            return result;
        result = Compare(x._antSignal, y._antSignal);
        if (result != 0)
            return result;
        result = Compare(x._antNoise, y._antNoise);
        if (result != 0)
            return result;
        result = Compare(x._ofdm, y._ofdm);
        // Only a negative result returns here. Zero and positive are forwarded as `previous`, and
        // the next method either returns the positive one or continues on a tie, which matches an
        // early return on any nonzero result.
        if (result < 0)
            return result;
        return CompareFlagsCckToFiveGhzOrdered(x, y, result, null);
    }

    /// <summary>
    /// A positive `previous` from the link-type comparison wins. Zero means all fields up to link
    /// type tied.
    /// </summary>
    internal static int CompareFcsPresentToDataRate(Header x, Header y, int previous, Unit unit)
    {
        if (previous > 0)
            return previous;
        int result = Compare(x._fcsPresent, y._fcsPresent);
        if (result != 0)
            return result;
        result = Compare(x._fcsValid, y._fcsValid);
        if (result != 0)
            return result;
        result = Compare(x._dataRate, y._dataRate);
        if (result != 0)
            return result;
        return CompareChannelToOfdm(x, y, null);
    }

    /// <summary>
    /// Entry point for the full order: version, aligned, length, link type, FCS present/valid, data
    /// rate, channel, antenna signal/noise, then the flags down to short guard. If versions tie but
    /// x is aligned and y is not, the result is 1.
    /// </summary>
    internal static int CompareVersionToLinkType(Header x, Header y, Unit unit)
    {
        int result = Compare(x._version, y._version);
        if (result != 0)
            return result;
        result = Compare(x._aligned, y._aligned);
        if (result != 0)
            return result;
        result = Compare(x._length, y._length);
        if (result != 0)
            return result;
        result = Compare(x._linkType, y._linkType);
        // A negative result is final here; a positive one is carried forward through `previous`
        // instead of being returned directly.
        if (result < 0)
            return result;
        return CompareFcsPresentToDataRate(x, y, result, null);
    }

    /// <summary>
    /// Combines all eighteen fields, starting with short guard and ending with version, the reverse
    /// of the comparison order. Headers equal under `EqualFieldsVersionToAntSignal` differ in no
    /// field and so get the same hash.
    /// </summary>
    internal static int ComputeHeaderHash(IEqualityComparer comparer, Header obj, Unit unit)
    {
        int hash = 0;
        hash = Combine(hash, obj._shortGuard ? 1 : 0);
        hash = Combine(hash, obj._channel40MHz ? 1 : 0);
        hash = Combine(hash, obj._retransmit ? 1 : 0);
        hash = Combine(hash, obj._greenfield ? 1 : 0);
        hash = Combine(hash, obj._fiveGhz ? 1 : 0);
        hash = Combine(hash, obj._twoGhz ? 1 : 0);
        hash = Combine(hash, obj._cck ? 1 : 0);
        hash = Combine(hash, obj._ofdm ? 1 : 0);
        // These four fields are hashed through the supplied comparer. Booleans become 0 or 1, and
        // the remaining fields are combined as plain int values.
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<short>(comparer, obj._antNoise));
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<short>(comparer, obj._antSignal));
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comparer, obj._channel));
        hash = Combine(hash, obj._dataRate);
        hash = Combine(hash, obj._fcsValid ? 1 : 0);
        hash = Combine(hash, obj._fcsPresent ? 1 : 0);
        hash = Combine(hash, (int)obj._linkType);
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comparer, obj._length));
        hash = Combine(hash, obj._aligned ? 1 : 0);
        hash = Combine(hash, obj._version);
        return hash;
    }

    internal static bool EqualFlagsAntNoiseToShortGuard(Header x, Header y, Unit unit)
    {
        if ((x._antNoise != y._antNoise) ||
            (x._ofdm != y._ofdm) ||
            (x._cck != y._cck) ||
            (x._twoGhz != y._twoGhz) ||
            (x._fiveGhz != y._fiveGhz) ||
            (x._greenfield != y._greenfield) ||
            (x._retransmit != y._retransmit) ||
            (x._channel40MHz != y._channel40MHz))
            return false;
        else
            return x._shortGuard == y._shortGuard;
    }

    /// <summary>
    /// Full equality: it checks version through antenna signal here, then the remaining nine fields
    /// in the helper, stopping at the first difference.
    /// </summary>
    internal static bool EqualFieldsVersionToAntSignal(Header x, Header y, Unit unit)
    {
        if ((x._version != y._version) ||
            (x._aligned != y._aligned) ||
            (x._length != y._length) ||
            (x._linkType != y._linkType) ||
            (x._fcsPresent != y._fcsPresent) ||
            (x._fcsValid != y._fcsValid) ||
            (x._dataRate != y._dataRate) ||
            (x._channel != y._channel) ||
            (x._antSignal != y._antSignal))
            return false;
        else
            return EqualFlagsAntNoiseToShortGuard(x, y, null);
    }

    /// <summary>
    /// Compares only the ten fields from antenna signal to short guard. Version, alignment, length,
    /// link type, FCS flags, data rate and channel do not affect the result.
    /// </summary>
    internal static bool EqualFieldsAntSignalToShortGuard(Header x, Header y, Unit unit)
    {
        if ((x._antSignal != y._antSignal) ||
            (x._antNoise != y._antNoise) ||
            (x._ofdm != y._ofdm) ||
            (x._cck != y._cck) ||
            (x._twoGhz != y._twoGhz) ||
            (x._fiveGhz != y._fiveGhz) ||
            (x._greenfield != y._greenfield) ||
            (x._retransmit != y._retransmit) ||
            (x._channel40MHz != y._channel40MHz))
            return false;
        else
            return x._shortGuard == y._shortGuard;
    }
}
