using System;
using Microsoft.FSharp.Core;

internal static class BlockAckControlComparer
{
    internal static int CompareBlockAcks(PacketData.Model.BlockAckControl @this, PacketData.Model.BlockAckControl other, Unit unit)
    {
        int num = @this.bk.CompareTo(other.bk);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.bl.CompareTo(other.bl);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.bm.CompareTo(other.bm);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.bn.CompareTo(other.bn);
    }

    internal static int CompareBlockAcksAlt(PacketData.Model.BlockAckControl @this, PacketData.Model.BlockAckControl other, Unit unit)
    {
        int num = @this.bk.CompareTo(other.bk);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.bl.CompareTo(other.bl);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.bm.CompareTo(other.bm);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.bn.CompareTo(other.bn);
    }
}
