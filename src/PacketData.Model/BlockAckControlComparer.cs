/*
 * Orders two BlockAckControl values field by field and returns the first non-zero result, with
 * false sorting before true for the flags and the TID compared as an unsigned number. Neither
 * method checks for null, so callers such as BlockAckControl.CompareTo must screen out a null
 * other first.
 */
using System;
using Microsoft.FSharp.Core;

internal static class BlockAckControlComparer
{
    internal static int CompareBlockAcks(PacketData.Model.BlockAckControl @this, PacketData.Model.BlockAckControl other, Unit unit)
    {
        int num = @this.ackPolicy.CompareTo(other.ackPolicy);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.multiTid.CompareTo(other.multiTid);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.compressedBitmap.CompareTo(other.compressedBitmap);
        if (num3 != 0)
        {
            return num3;
        }

        // Reached only when all three flags match; for example, TIDs 3 and 7 give a negative
        // result.
        return @this.tid.CompareTo(other.tid);
    }

    internal static int CompareBlockAcksAlt(PacketData.Model.BlockAckControl @this, PacketData.Model.BlockAckControl other, Unit unit)
    {
        int num = @this.ackPolicy.CompareTo(other.ackPolicy);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.multiTid.CompareTo(other.multiTid);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.compressedBitmap.CompareTo(other.compressedBitmap);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.tid.CompareTo(other.tid);
    }
}
