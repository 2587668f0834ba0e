/*
 * Implements the structural comparison, equality and hashing behind PlcpInfo as chains of static
 * helpers, where each helper tests a few properties and then hands off to the next. Comparison
 * walks the properties in declaration order and returns at the first non-zero result, so earlier
 * properties dominate the ordering. Equality stops at the first mismatch. The hash folds every
 * property into one int. A second comparison chain, entered at CompareToObject, visits the same
 * properties in the same order. Every helper takes an F# Unit argument that it never reads, and
 * callers pass null for it.
 */
using Microsoft.FSharp.Core;
using PacketData.Model;

internal static class PlcpInfoComparison
{
  /// <summary>
  /// Last link of the main comparison chain: Antenna, then Value26, Value27 and Value28. The
  /// Value28 result is returned as is, so 0 here means all 28 properties tied.
  /// </summary>
  internal static int CompareAntennaToValue28(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Antenna.CompareTo(other.Antenna);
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

  /// <summary>
  /// Runs after ChannelFrequency has tied. Bool CompareTo orders false before true, so a frame with
  /// Vht false sorts ahead of one with Vht true when the channel fields match.
  /// </summary>
  internal static int CompareChannelNumberToVht(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.ChannelNumber.CompareTo(other.ChannelNumber);
    if (result != 0)
    {
      return result;
    }
    result = self.ChannelWidthMHz.CompareTo(other.ChannelWidthMHz);
    if (result != 0)
    {
      return result;
    }
    result = self.Vht.CompareTo(other.Vht);
    if (result != 0)
    {
      return result;
    }
    return CompareAntennaToValue28(self, other, null);
  }

  /// <summary>
  /// Greenfield and Retransmit are bools; ChannelFrequency is compared as a plain int, so 2412
  /// sorts before 2437.
  /// </summary>
  internal static int CompareGreenfieldToChannelFrequency(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Greenfield.CompareTo(other.Greenfield);
    if (result != 0)
    {
      return result;
    }
    result = self.Retransmit.CompareTo(other.Retransmit);
    if (result != 0)
    {
      return result;
    }
    result = self.ChannelFrequency.CompareTo(other.ChannelFrequency);
    if (result != 0)
    {
      return result;
    }
    return CompareChannelNumberToVht(self, other, null);
  }

  /// <summary>
  /// Mcs and SpatialStreams are compared numerically, so an Mcs of 3 sorts before 7 once Ofdm ties.
  /// </summary>
  internal static int CompareOfdmToSpatialStreams(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Ofdm.CompareTo(other.Ofdm);
    if (result != 0)
    {
      return result;
    }
    result = self.Mcs.CompareTo(other.Mcs);
    if (result != 0)
    {
      return result;
    }
    result = self.SpatialStreams.CompareTo(other.SpatialStreams);
    if (result != 0)
    {
      return result;
    }
    return CompareGreenfieldToChannelFrequency(self, other, null);
  }

  /// <summary>
  /// TwoGhz and FiveGhz are tested separately, so a frame with both flags set and one with neither
  /// are not treated as alike.
  /// </summary>
  internal static int CompareTwoGhzToCck(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.TwoGhz.CompareTo(other.TwoGhz);
    if (result != 0)
    {
      return result;
    }
    result = self.FiveGhz.CompareTo(other.FiveGhz);
    if (result != 0)
    {
      return result;
    }
    result = self.Cck.CompareTo(other.Cck);
    if (result != 0)
    {
      return result;
    }
    return CompareOfdmToSpatialStreams(self, other, null);
  }

  /// <summary>
  /// Reached only when every property from EtherCrcError through FcsBad ties.
  /// </summary>
  internal static int CompareShortPreambleToHt40(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.ShortPreamble.CompareTo(other.ShortPreamble);
    if (result != 0)
    {
      return result;
    }
    result = self.ShortGuardInterval.CompareTo(other.ShortGuardInterval);
    if (result != 0)
    {
      return result;
    }
    result = self.Ht40.CompareTo(other.Ht40);
    if (result != 0)
    {
      return result;
    }
    return CompareTwoGhzToCck(self, other, null);
  }

  /// <summary>
  /// Rssi and Noise compare as signed ints, so -70 sorts after -80.
  /// </summary>
  internal static int CompareRssiToFcsBad(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Rssi.CompareTo(other.Rssi);
    if (result != 0)
    {
      return result;
    }
    result = self.Noise.CompareTo(other.Noise);
    if (result != 0)
    {
      return result;
    }
    result = self.FcsBad.CompareTo(other.FcsBad);
    if (result != 0)
    {
      return result;
    }
    return CompareShortPreambleToHt40(self, other, null);
  }

  /// <summary>
  /// DataRateBps is compared as an int, so 48000000 sorts before 54000000.
  /// </summary>
  internal static int CompareDuplicatedPacketsToDataRateBps(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.DuplicatedPackets.CompareTo(other.DuplicatedPackets);
    if (result != 0)
    {
      return result;
    }
    result = self.FcsPresent.CompareTo(other.FcsPresent);
    if (result != 0)
    {
      return result;
    }
    result = self.DataRateBps.CompareTo(other.DataRateBps);
    if (result != 0)
    {
      return result;
    }
    return CompareRssiToFcsBad(self, other, null);
  }

  /// <summary>
  /// Entry of the main chain, called by PlcpInfo.CompareTo. Each helper compares three properties
  /// (the last compares four) and then calls the next helper, covering all 28 properties from
  /// EtherCrcError to Value28. Example: self with EtherCrcError false and other with true returns
  /// -1 at once, and no later property is read.
  /// </summary>
  internal static int CompareEtherCrcErrorToMultiCasting(PlcpInfo self, PlcpInfo other, Unit unused)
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
    return CompareDuplicatedPacketsToDataRateBps(self, other, null);
  }

  /// <summary>
  /// Performs the same comparisons as CompareAntennaToValue28; this one ends the chain that starts
  /// at CompareToObject.
  /// </summary>
  internal static int CompareAntennaToValue28Fields(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.Antenna.CompareTo(other.Antenna);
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

  /// <summary>
  /// previous is the ChannelFrequency result. The caller has already returned any negative value,
  /// so previous is 0 or positive here. A positive value is returned unchanged and 0 continues with
  /// ChannelNumber, which adds up to the same effect as a plain non-zero check.
  /// </summary>
  internal static int CompareChannelNumberToVhtAfter(PlcpInfo self, PlcpInfo other, int previous, Unit unused)
  {
    if (previous > 0)
    {
      return previous;
    }
    int result = self.ChannelNumber.CompareTo(other.ChannelNumber);
    if (result != 0)
    {
      return result;
    }
    result = self.ChannelWidthMHz.CompareTo(other.ChannelWidthMHz);
    if (result != 0)
    {
      return result;
    }
    result = self.Vht.CompareTo(other.Vht);
    if (result != 0)
    {
      return result;
    }
    return CompareAntennaToValue28Fields(self, other, null);
  }

  /// <summary>
  /// The ChannelFrequency result is split: negative returns here, and zero or positive is passed on
  /// as previous. Example: 2412 vs 2437 returns -1 here, while 5180 vs 2412 gives 1, which the next
  /// helper hands straight back.
  /// </summary>
  internal static int CompareSpatialStreamsToChannelFrequency(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.SpatialStreams.CompareTo(other.SpatialStreams);
    if (result != 0)
    {
      return result;
    }
    result = self.Greenfield.CompareTo(other.Greenfield);
    if (result != 0)
    {
      return result;
    }
    result = self.Retransmit.CompareTo(other.Retransmit);
    if (result != 0)
    {
      return result;
    }
    result = self.ChannelFrequency.CompareTo(other.ChannelFrequency);
    if (result < 0)
    {
      return result;
    }
    return CompareChannelNumberToVhtAfter(self, other, result, null);
  }

  /// <summary>
  /// previous is the FiveGhz result. Positive returns at once, and zero continues with Cck, Ofdm
  /// and Mcs.
  /// </summary>
  internal static int CompareCckToMcs(PlcpInfo self, PlcpInfo other, int previous, Unit unused)
  {
    if (previous > 0)
    {
      return previous;
    }
    int result = self.Cck.CompareTo(other.Cck);
    if (result != 0)
    {
      return result;
    }
    result = self.Ofdm.CompareTo(other.Ofdm);
    if (result != 0)
    {
      return result;
    }
    result = self.Mcs.CompareTo(other.Mcs);
    if (result != 0)
    {
      return result;
    }
    return CompareSpatialStreamsToChannelFrequency(self, other, null);
  }

  /// <summary>
  /// FiveGhz uses the same split as in CompareSpatialStreamsToChannelFrequency: a negative result
  /// returns here and any other result goes on as previous.
  /// </summary>
  internal static int CompareShortGuardIntervalToFiveGhz(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.ShortGuardInterval.CompareTo(other.ShortGuardInterval);
    if (result != 0)
    {
      return result;
    }
    result = self.Ht40.CompareTo(other.Ht40);
    if (result != 0)
    {
      return result;
    }
    result = self.TwoGhz.CompareTo(other.TwoGhz);
    if (result != 0)
    {
      return result;
    }
    result = self.FiveGhz.CompareTo(other.FiveGhz);
    if (result < 0)
    {
      return result;
    }
    return CompareCckToMcs(self, other, result, null);
  }

  /// <summary>
  /// previous is the Rssi result and is never negative here. Positive returns, and zero moves on to
  /// Noise, FcsBad and ShortPreamble.
  /// </summary>
  internal static int CompareNoiseToShortPreamble(PlcpInfo self, PlcpInfo other, int previous, Unit unused)
  {
    if (previous > 0)
    {
      return previous;
    }
    int result = self.Noise.CompareTo(other.Noise);
    if (result != 0)
    {
      return result;
    }
    result = self.FcsBad.CompareTo(other.FcsBad);
    if (result != 0)
    {
      return result;
    }
    result = self.ShortPreamble.CompareTo(other.ShortPreamble);
    if (result != 0)
    {
      return result;
    }
    return CompareShortGuardIntervalToFiveGhz(self, other, null);
  }

  /// <summary>
  /// Same order as the main chain from DuplicatedPackets on, but the Rssi result is split: negative
  /// returns now, and zero or positive goes to CompareNoiseToShortPreamble.
  /// </summary>
  internal static int CompareDuplicatedPacketsToRssi(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    int result = self.DuplicatedPackets.CompareTo(other.DuplicatedPackets);
    if (result != 0)
    {
      return result;
    }
    result = self.FcsPresent.CompareTo(other.FcsPresent);
    if (result != 0)
    {
      return result;
    }
    result = self.DataRateBps.CompareTo(other.DataRateBps);
    if (result != 0)
    {
      return result;
    }
    result = self.Rssi.CompareTo(other.Rssi);
    if (result < 0)
    {
      return result;
    }
    return CompareNoiseToShortPreamble(self, other, result, null);
  }

  /// <summary>
  /// Entry of the second chain. It returns 1 when obj is null, before any property is read. A
  /// non-null obj that is not a PlcpInfo makes the cast throw InvalidCastException. The property
  /// comparisons read other, not obj.
  /// </summary>
  internal static int CompareToObject(PlcpInfo self, object obj, PlcpInfo other, Unit unused)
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
    return CompareDuplicatedPacketsToRssi(self, other, null);
  }

  /// <summary>
  /// Folds the properties in reverse declaration order, Value28 first and EtherCrcError last. Each
  /// step adds the same constant, the next value (bools as 0 or 1) and the running value shifted
  /// left 6 plus arithmetically right 2. Every step mixes in the previous num, so a field's effect
  /// depends on its position in this sequence.
  /// </summary>
  internal static int ComputeHashCode(PlcpInfo self, Unit unused)
  {
    int num = 0;
    // With num at 0, both shifts contribute nothing, so this step is just the constant plus
    // Value28. Example: Value28 = 5 gives -1640531522.
    num = -1640531527 + (self.Value28 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value27 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Value26 + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Antenna + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Vht ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.ChannelWidthMHz + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.ChannelNumber + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.ChannelFrequency + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Retransmit ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Greenfield ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.SpatialStreams + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Mcs + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Ofdm ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Cck ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.FiveGhz ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.TwoGhz ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Ht40 ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.ShortGuardInterval ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.ShortPreamble ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.FcsBad ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Noise + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.Rssi + ((num << 6) + (num >> 2)));
    num = -1640531527 + (self.DataRateBps + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.FcsPresent ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.DuplicatedPackets ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.MultiCasting ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.Vlan ? 1 : 0) + ((num << 6) + (num >> 2)));
    num = -1640531527 + ((self.EtherCrcError ? 1 : 0) + ((num << 6) + (num >> 2)));
    return num;
  }

  /// <summary>
  /// Tail of the equality chain entered at EqualsVlanToShortPreamble. &amp;&amp; stops at the first
  /// property that differs.
  /// </summary>
  internal static bool EqualsRetransmitToValue28(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    return self.Retransmit == other.Retransmit
      && self.ChannelFrequency == other.ChannelFrequency
      && self.ChannelNumber == other.ChannelNumber
      && self.ChannelWidthMHz == other.ChannelWidthMHz
      && self.Vht == other.Vht
      && self.Antenna == other.Antenna
      && self.Value26 == other.Value26
      && self.Value27 == other.Value27
      && self.Value28 == other.Value28;
  }

  /// <summary>
  /// Nine properties from ShortGuardInterval to Greenfield; any mismatch returns false before the
  /// tail is reached.
  /// </summary>
  internal static bool EqualsShortGuardIntervalToGreenfield(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.ShortGuardInterval != other.ShortGuardInterval
      || self.Ht40 != other.Ht40
      || self.TwoGhz != other.TwoGhz
      || self.FiveGhz != other.FiveGhz
      || self.Cck != other.Cck
      || self.Ofdm != other.Ofdm
      || self.Mcs != other.Mcs
      || self.SpatialStreams != other.SpatialStreams
      || self.Greenfield != other.Greenfield)
    {
      return false;
    }
    return EqualsRetransmitToValue28(self, other, null);
  }

  /// <summary>
  /// Checks every property except EtherCrcError and then continues down its chain, so a true result
  /// here says nothing about EtherCrcError.
  /// </summary>
  internal static bool EqualsVlanToShortPreamble(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.Vlan != other.Vlan
      || self.MultiCasting != other.MultiCasting
      || self.DuplicatedPackets != other.DuplicatedPackets
      || self.FcsPresent != other.FcsPresent
      || self.DataRateBps != other.DataRateBps
      || self.Rssi != other.Rssi
      || self.Noise != other.Noise
      || self.FcsBad != other.FcsBad
      || self.ShortPreamble != other.ShortPreamble)
    {
      return false;
    }
    return EqualsShortGuardIntervalToGreenfield(self, other, null);
  }

  /// <summary>
  /// Last ten properties of the main equality chain; together with the two helpers before it, all
  /// 28 are covered.
  /// </summary>
  internal static bool EqualsGreenfieldToValue28(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    return self.Greenfield == other.Greenfield
      && self.Retransmit == other.Retransmit
      && self.ChannelFrequency == other.ChannelFrequency
      && self.ChannelNumber == other.ChannelNumber
      && self.ChannelWidthMHz == other.ChannelWidthMHz
      && self.Vht == other.Vht
      && self.Antenna == other.Antenna
      && self.Value26 == other.Value26
      && self.Value27 == other.Value27
      && self.Value28 == other.Value28;
  }

  /// <summary>
  /// Middle of the main chain: nine properties from ShortPreamble to SpatialStreams, then the tail.
  /// </summary>
  internal static bool EqualsShortPreambleToSpatialStreams(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.ShortPreamble != other.ShortPreamble
      || self.ShortGuardInterval != other.ShortGuardInterval
      || self.Ht40 != other.Ht40
      || self.TwoGhz != other.TwoGhz
      || self.FiveGhz != other.FiveGhz
      || self.Cck != other.Cck
      || self.Ofdm != other.Ofdm
      || self.Mcs != other.Mcs
      || self.SpatialStreams != other.SpatialStreams)
    {
      return false;
    }
    return EqualsGreenfieldToValue28(self, other, null);
  }

  /// <summary>
  /// Entry of the main equality chain, called by PlcpInfo.Equals. Example: DataRateBps 54000000 vs
  /// 48000000 returns false here, and no property after FcsBad is read.
  /// </summary>
  internal static bool EqualsEtherCrcErrorToFcsBad(PlcpInfo self, PlcpInfo other, Unit unused)
  {
    if (self.EtherCrcError != other.EtherCrcError
      || self.Vlan != other.Vlan
      || self.MultiCasting != other.MultiCasting
      || self.DuplicatedPackets != other.DuplicatedPackets
      || self.FcsPresent != other.FcsPresent
      || self.DataRateBps != other.DataRateBps
      || self.Rssi != other.Rssi
      || self.Noise != other.Noise
      || self.FcsBad != other.FcsBad)
    {
      return false;
    }
    return EqualsShortPreambleToSpatialStreams(self, other, null);
  }
}
