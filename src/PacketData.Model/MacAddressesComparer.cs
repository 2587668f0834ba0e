/*
 * Orders two MacAddresses values by comparing address1 through address4 as unsigned 64-bit numbers
 * and returning the first non-zero result. CompareMacAddressesAlt uses the same order. Neither
 * method guards against null arguments.
 */
using System;
using Microsoft.FSharp.Core;

internal static class MacAddressesComparer
{
    internal static int CompareMacAddresses(PacketData.Model.MacAddresses @this, PacketData.Model.MacAddresses other, Unit unit)
    {
        int num = @this.address1.CompareTo(other.address1);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.address2.CompareTo(other.address2);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.address3.CompareTo(other.address3);
        if (num3 != 0)
        {
            return num3;
        }

        // Reached only when the first three addresses match; for example, address4 values 0x10 and
        // 0x0F give a positive result.
        return @this.address4.CompareTo(other.address4);
    }

    internal static int CompareMacAddressesAlt(PacketData.Model.MacAddresses @this, PacketData.Model.MacAddresses other, Unit unit)
    {
        int num = @this.address1.CompareTo(other.address1);
        if (num != 0)
        {
            return num;
        }

        int num2 = @this.address2.CompareTo(other.address2);
        if (num2 != 0)
        {
            return num2;
        }

        int num3 = @this.address3.CompareTo(other.address3);
        if (num3 != 0)
        {
            return num3;
        }

        return @this.address4.CompareTo(other.address4);
    }
}
