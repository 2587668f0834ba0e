using Microsoft.FSharp.Core;
using PacketData.Model;

internal static class PlcpInfoComparison
{
  internal static int CompareDhToDk(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Value25.CompareTo(other.Value25);
    if (result != 0)
    {
      return result;
    }
    result = self.Value26.CompareTo(other.Value26);
    if (result != 0)
    {
      return result;
    }
    result = self.Value27.CompareTo(other.Value27);
    if (result != 0)
    {
      return result;
    }
    return self.Value28.CompareTo(other.Value28);
  }

  internal static int CompareDeToDg(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Value22.CompareTo(other.Value22);
    if (result != 0)
    {
      return result;
    }
    result = self.Value23.CompareTo(other.Value23);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag24.CompareTo(other.Flag24);
    if (result != 0)
    {
      return result;
    }
    return CompareDhToDk(self, other, null);
  }

  internal static int CompareDbToDd(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Flag19.CompareTo(other.Flag19);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag20.CompareTo(other.Flag20);
    if (result != 0)
    {
      return result;
    }
    result = self.Value21.CompareTo(other.Value21);
    if (result != 0)
    {
      return result;
    }
    return CompareDeToDg(self, other, null);
  }

  internal static int CompareCyToDa(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Flag16.CompareTo(other.Flag16);
    if (result != 0)
    {
      return result;
    }
    result = self.Value17.CompareTo(other.Value17);
    if (result != 0)
    {
      return result;
    }
    result = self.Value18.CompareTo(other.Value18);
    if (result != 0)
    {
      return result;
    }
    return CompareDbToDd(self, other, null);
  }

  internal static int CompareCvToCx(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Flag13.CompareTo(other.Flag13);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag14.CompareTo(other.Flag14);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag15.CompareTo(other.Flag15);
    if (result != 0)
    {
      return result;
    }
    return CompareCyToDa(self, other, null);
  }

  internal static int CompareCsToCu(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Flag10.CompareTo(other.Flag10);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag11.CompareTo(other.Flag11);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag12.CompareTo(other.Flag12);
    if (result != 0)
    {
      return result;
    }
    return CompareCvToCx(self, other, null);
  }

  internal static int CompareCpToCr(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Value7.CompareTo(other.Value7);
    if (result != 0)
    {
      return result;
    }
    result = self.Value8.CompareTo(other.Value8);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag9.CompareTo(other.Flag9);
    if (result != 0)
    {
      return result;
    }
    return CompareCsToCu(self, other, null);
  }

  internal static int CompareCmToCo(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.DuplicatedPackets.CompareTo(other.DuplicatedPackets);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag5.CompareTo(other.Flag5);
    if (result != 0)
    {
      return result;
    }
    result = self.Value6.CompareTo(other.Value6);
    if (result != 0)
    {
      return result;
    }
    return CompareCpToCr(self, other, null);
  }

  internal static int CompareCjToCl(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.EtherCrcError.CompareTo(other.EtherCrcError);
    if (result != 0)
    {
      return result;
    }
    result = self.Vlan.CompareTo(other.Vlan);
    if (result != 0)
    {
      return result;
    }
    result = self.MultiCasting.CompareTo(other.MultiCasting);
    if (result != 0)
    {
      return result;
    }
    return CompareCmToCo(self, other, null);
  }

  internal static int CompareDhToDkFields(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Value25.CompareTo(other.Value25);
    if (result != 0)
    {
      return result;
    }
    result = self.Value26.CompareTo(other.Value26);
    if (result != 0)
    {
      return result;
    }
    result = self.Value27.CompareTo(other.Value27);
    if (result != 0)
    {
      return result;
    }
    return self.Value28.CompareTo(other.Value28);
  }

  internal static int CompareDeToDgAfter(PlcpInfo self, PlcpInfo other, int previous, Unit unused)
  {
    if (previous > 0)
    {
      return previous;
    }
    int result = self.Value22.CompareTo(other.Value22);
    if (result != 0)
    {
      return result;
    }
    result = self.Value23.CompareTo(other.Value23);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag24.CompareTo(other.Flag24);
    if (result != 0)
    {
      return result;
    }
    return CompareDhToDkFields(self, other, null);
  }

  internal static int CompareDaToDd(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Value18.CompareTo(other.Value18);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag19.CompareTo(other.Flag19);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag20.CompareTo(other.Flag20);
    if (result != 0)
    {
      return result;
    }
    result = self.Value21.CompareTo(other.Value21);
    if (result < 0)
    {
      return result;
    }
    return CompareDeToDgAfter(self, other, result, null);
  }

  internal static int CompareCxToCz(PlcpInfo self, PlcpInfo other, int previous, Unit unused)
  {
    if (previous > 0)
    {
      return previous;
    }
    int result = self.Flag15.CompareTo(other.Flag15);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag16.CompareTo(other.Flag16);
    if (result != 0)
    {
      return result;
    }
    result = self.Value17.CompareTo(other.Value17);
    if (result != 0)
    {
      return result;
    }
    return CompareDaToDd(self, other, null);
  }

  internal static int CompareCtToCw(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Flag11.CompareTo(other.Flag11);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag12.CompareTo(other.Flag12);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag13.CompareTo(other.Flag13);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag14.CompareTo(other.Flag14);
    if (result < 0)
    {
      return result;
    }
    return CompareCxToCz(self, other, result, null);
  }

  internal static int CompareCqToCs(PlcpInfo self, PlcpInfo other, int previous, Unit unused)
  {
    if (previous > 0)
    {
      return previous;
    }
    int result = self.Value8.CompareTo(other.Value8);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag9.CompareTo(other.Flag9);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag10.CompareTo(other.Flag10);
    if (result != 0)
    {
      return result;
    }
    return CompareCtToCw(self, other, null);
  }

  internal static int CompareCmToCp(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.DuplicatedPackets.CompareTo(other.DuplicatedPackets);
    if (result != 0)
    {
      return result;
    }
    result = self.Flag5.CompareTo(other.Flag5);
    if (result != 0)
    {
      return result;
    }
    result = self.Value6.CompareTo(other.Value6);
    if (result != 0)
    {
      return result;
    }
    result = self.Value7.CompareTo(other.Value7);
    if (result < 0)
    {
      return result;
    }
    return CompareCqToCs(self, other, result, null);
  }

  internal static int EqualsAsObject(PlcpInfo self, object obj, PlcpInfo other, Unit unused)
  {
    if ((PlcpInfo)obj == null)
    {
      return 1;
    }
    int result = self.EtherCrcError.CompareTo(other.EtherCrcError);
    if (result != 0)
    {
      return result;
    }
    result = self.Vlan.CompareTo(other.Vlan);
    if (result != 0)
    {
      return result;
    }
    result = self.MultiCasting.CompareTo(other.MultiCasting);
    if (result != 0)
    {
      return result;
    }
    return CompareCmToCp(self, other, null);
  }

  internal static int ComputeHashCode(PlcpInfo self, Unit unused)
  {
    int num = 0;
    num = -1640531527 + (self.Value28 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value27 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value26 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value25 + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag24 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value23 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value22 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value21 + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag20 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag19 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value18 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value17 + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag16 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag15 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag14 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag13 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag12 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag11 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag10 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag9 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value8 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value7 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value6 + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Flag5 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.DuplicatedPackets ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.MultiCasting ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Vlan ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.EtherCrcError ? 1 : 0) + ((num << 6) + (num >> 2)));
    return num;
  }

  internal static bool EqualsDcToDk(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    return self.Flag20 == other.Flag20
      && self.Value21 == other.Value21
      && self.Value22 == other.Value22
      && self.Value23 == other.Value23
      && self.Flag24 == other.Flag24
      && self.Value25 == other.Value25
      && self.Value26 == other.Value26
      && self.Value27 == other.Value27
      && self.Value28 == other.Value28;
  }

  internal static bool EqualsCtToDb(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.Flag11 != other.Flag11
      || self.Flag12 != other.Flag12
      || self.Flag13 != other.Flag13
      || self.Flag14 != other.Flag14
      || self.Flag15 != other.Flag15
      || self.Flag16 != other.Flag16
      || self.Value17 != other.Value17
      || self.Value18 != other.Value18
      || self.Flag19 != other.Flag19)
    {
      return false;
    }
    return EqualsDcToDk(self, other, null);
  }

  internal static bool EqualsCkToCs(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.Vlan != other.Vlan
      || self.MultiCasting != other.MultiCasting
      || self.DuplicatedPackets != other.DuplicatedPackets
      || self.Flag5 != other.Flag5
      || self.Value6 != other.Value6
      || self.Value7 != other.Value7
      || self.Value8 != other.Value8
      || self.Flag9 != other.Flag9
      || self.Flag10 != other.Flag10)
    {
      return false;
    }
    return EqualsCtToDb(self, other, null);
  }

  internal static bool EqualsDbToDk(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    return self.Flag19 == other.Flag19
      && self.Flag20 == other.Flag20
      && self.Value21 == other.Value21
      && self.Value22 == other.Value22
      && self.Value23 == other.Value23
      && self.Flag24 == other.Flag24
      && self.Value25 == other.Value25
      && self.Value26 == other.Value26
      && self.Value27 == other.Value27
      && self.Value28 == other.Value28;
  }

  internal static bool EqualsCsToDa(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.Flag10 != other.Flag10
      || self.Flag11 != other.Flag11
      || self.Flag12 != other.Flag12
      || self.Flag13 != other.Flag13
      || self.Flag14 != other.Flag14
      || self.Flag15 != other.Flag15
      || self.Flag16 != other.Flag16
      || self.Value17 != other.Value17
      || self.Value18 != other.Value18)
    {
      return false;
    }
    return EqualsDbToDk(self, other, null);
  }

  internal static bool EqualsCjToCr(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.EtherCrcError != other.EtherCrcError
      || self.Vlan != other.Vlan
      || self.MultiCasting != other.MultiCasting
      || self.DuplicatedPackets != other.DuplicatedPackets
      || self.Flag5 != other.Flag5
      || self.Value6 != other.Value6
      || self.Value7 != other.Value7
      || self.Value8 != other.Value8
      || self.Flag9 != other.Flag9)
    {
      return false;
    }
    return EqualsCsToDa(self, other, null);
  }
}
