/*
 * Defines the radiotap present-field bits as a flags enum, plus a header-fields value whose every
 * argument is zero or false.
 */
using Microsoft.FSharp.Core;
using System;
using RalnoVan.WiFi;
using PacketData.Model;
using PacketData.Utility;

namespace PacketData
{
  namespace Parser
  {
    [CompilationMapping(SourceConstructFlags.Module), AutoOpen]
    public static class RadioTapEnums
    {
      /// <summary>
      /// Each member is a distinct bit from 0 to 21, so several present fields can be combined with
      /// OR and tested with AND; NONE means no bits set.
      /// </summary>
      [Flags]
      public enum RadioTapFields
      {
        NONE = 0,
        TSFT = (1 << 0),
        FLAGS = (1 << 1),
        RATE = (1 << 2),
        CHANNEL = (1 << 3),
        FHSS = (1 << 4),
        DBM_ANTENNA_SIGNAL = (1 << 5),
        DBM_ANTENNA_NOISE = (1 << 6),
        LOCK_QUALITY = (1 << 7),
        TX_ATTENUATION = (1 << 8),
        DB_TX_ATTENUATION = (1 << 9),
        DBM_TX_POWER = (1 << 10),
        ANTENNA = (1 << 11),
        DB_ANTENNA_SIGNAL = (1 << 12),
        DB_ANTENNA_NOISE = (1 << 13),
        RX_FLAGS = (1 << 14),
        TX_FLAGS = (1 << 15),
        RTS_RETRIES = (1 << 16),
        DATA_RETRIES = (1 << 17),
        XCHANNEL = (1 << 18),
        HT_MCS = (1 << 19),
        AMPDU_STATUS = (1 << 20),
        VHT_MCS = (1 << 21)
      }
    }
  }
}

internal static class RadioTapDefaults
{
  /// <summary>
  /// Serves as the starting value before any fields are parsed: all numbers are zero and all flags
  /// false.
  /// </summary>
  internal static readonly PacketData.Parser.RadioTapHeader.HeaderFields DefaultHeader =
    new PacketData.Parser.RadioTapHeader.HeaderFields(0, 0, 0, 0, 0u, 0, false, 0u, 0u, false, 0u, 0u, 0u, 0u, false, 0u, 0u, 0u, false, 0u, 0u, 0u, 0u);
}
