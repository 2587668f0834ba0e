/*
 * Provides the field-by-field comparison and equality behind FrameControlFlags. Ordering runs as a
 * chain: CompareFrameFlagsLow checks fromDs, moreFragments and retry, then calls
 * CompareFrameFlagsHigh for powerManagement, moreData, protectedFrame and order. Each step returns
 * the first non-zero result, with false sorting before true. CompareFrameFlagsFrom and
 * CompareFrameFlagsAlt form a second chain over the same fields. None of the comparison methods
 * check for null, so the caller must.
 */
using System;
using Microsoft.FSharp.Core;

internal static class FrameControlFlagsComparer
{
    /// <summary>
    /// This is the last link of the chain and returns 0 only when all four remaining flags match.
    /// </summary>
    internal static int CompareFrameFlagsHigh(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, Unit unit)
    {
        int num = @this.powerManagement.CompareTo(other.powerManagement);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.moreData.CompareTo(other.moreData);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.protectedFrame.CompareTo(other.protectedFrame);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.order.CompareTo(other.order);
    }

    /// <summary>
    /// Does not compare toDs, because FrameControlFlags.CompareTo compares it before calling here.
    /// </summary>
    internal static int CompareFrameFlagsLow(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, Unit unit)
    {
        int num = @this.fromDs.CompareTo(other.fromDs);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.moreFragments.CompareTo(other.moreFragments);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.retry.CompareTo(other.retry);
        if (num3 != 0)
        {
            return num3;
        }

        // For example, two values that differ only in moreData reach this call, and the result is
        // -1 when this one has moreData false.
        return CompareFrameFlagsHigh(@this, other, null);
    }

    internal static int CompareFrameFlagsAlt(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, Unit unit)
    {
        int num = @this.powerManagement.CompareTo(other.powerManagement);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.moreData.CompareTo(other.moreData);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.protectedFrame.CompareTo(other.protectedFrame);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.order.CompareTo(other.order);
    }

    internal static int CompareFrameFlagsFrom(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, int previous, Unit unit)
    {
        if (previous > 0)
        {
            return previous;
        }

        int num = @this.fromDs.CompareTo(other.fromDs);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.moreFragments.CompareTo(other.moreFragments);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.retry.CompareTo(other.retry);
        if (num3 != 0)
        {
            return num3;
        }

        // Finishes with powerManagement, moreData, protectedFrame and order, in the same order
        // that CompareFrameFlagsHigh uses.
        return CompareFrameFlagsAlt(@this, other, null);
    }

    /// <summary>
    /// Both Equals overloads of FrameControlFlags route here; the as-cast turns null or a different
    /// type into false.
    /// </summary>
    internal static bool EqualsFrameFlags(PacketData.Model.FrameControlFlags @this, object other, Unit unit)
    {
        PacketData.Model.FrameControlFlags flags = other as PacketData.Model.FrameControlFlags;
        if (flags == null)
        {
            return false;
        }
        return @this.toDs == flags.toDs
            && @this.fromDs == flags.fromDs
            && @this.moreFragments == flags.moreFragments
            && @this.retry == flags.retry
            && @this.powerManagement == flags.powerManagement
            && @this.moreData == flags.moreData
            && @this.protectedFrame == flags.protectedFrame
            && @this.order == flags.order;
    }
}
