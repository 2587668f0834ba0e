using System;
using Microsoft.FSharp.Core;

internal static class MacAddressesComparer
{
    internal static int CompareMacAddresses(PacketData.Model.MacAddresses @this, PacketData.Model.MacAddresses other, Unit unit)
    {
        int num = @this.aw.CompareTo(other.aw);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.ax.CompareTo(other.ax);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.ay.CompareTo(other.ay);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.az.CompareTo(other.az);
    }

    internal static int CompareMacAddressesAlt(PacketData.Model.MacAddresses @this, PacketData.Model.MacAddresses other, Unit unit)
    {
        int num = @this.aw.CompareTo(other.aw);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.ax.CompareTo(other.ax);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.ay.CompareTo(other.ay);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.az.CompareTo(other.az);
    }
}
