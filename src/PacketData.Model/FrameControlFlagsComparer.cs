using System;
using Microsoft.FSharp.Core;

internal static class FrameControlFlagsComparer
{
    internal static int CompareFrameFlagsHigh(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, Unit unit)
    {
        int num = @this.be.CompareTo(other.be);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.bf.CompareTo(other.bf);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.bg.CompareTo(other.bg);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.bh.CompareTo(other.bh);
    }

    internal static int CompareFrameFlagsLow(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, Unit unit)
    {
        int num = @this.bb.CompareTo(other.bb);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.bc.CompareTo(other.bc);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.bd.CompareTo(other.bd);
        if (num3 != 0)
        {
            return num3;
        }

        return CompareFrameFlagsHigh(@this, other, null);
    }

    internal static int CompareFrameFlagsAlt(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, Unit unit)
    {
        int num = @this.be.CompareTo(other.be);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.bf.CompareTo(other.bf);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.bg.CompareTo(other.bg);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.bh.CompareTo(other.bh);
    }

    internal static int CompareFrameFlagsFrom(PacketData.Model.FrameControlFlags @this, PacketData.Model.FrameControlFlags other, int previous, Unit unit)
    {
        if (previous > 0)
        {
            return previous;
        }

        int num = @this.bb.CompareTo(other.bb);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.bc.CompareTo(other.bc);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.bd.CompareTo(other.bd);
        if (num3 != 0)
        {
            return num3;
        }

        return CompareFrameFlagsAlt(@this, other, null);
    }

    internal static bool EqualsFrameFlags(PacketData.Model.FrameControlFlags @this, object other, Unit unit)
    {
        PacketData.Model.FrameControlFlags flags = other as PacketData.Model.FrameControlFlags;
        if (flags == null)
        {
            return false;
        }
        return @this.ba == flags.ba
            && @this.bb == flags.bb
            && @this.bc == flags.bc
            && @this.bd == flags.bd
            && @this.be == flags.be
            && @this.bf == flags.bf
            && @this.bg == flags.bg
            && @this.bh == flags.bh;
    }
}
