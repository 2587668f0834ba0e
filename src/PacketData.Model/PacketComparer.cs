/*
 * Provides lexicographic three-way comparisons for previous-packet states and packet navigation
 * records. Each method returns -1, 0 or 1 by checking fields in a fixed order and stopping at the
 * first field that differs. The state comparers check channel, super-frame type, NAV and ABA
 * accumulator, in that order. The navigation comparers check original length, captured length and
 * parser offset, then compare the lists of previous states element by element. The trailing Unit
 * parameter is never read, so callers can pass null.
 */
using System.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using PacketData.Model;

/// <summary>
/// Static helpers with no state; PreviousPacketState uses ComparePreviousStates for both its
/// ordering and its equality, so changing the field order here changes both sorting and equality
/// for that type.
/// </summary>
internal static class PacketComparer
{
  /// <summary>
  /// Orders by channel first, so states on channels 1 and 6 compare as -1 whatever their other
  /// fields hold. Only when channels tie does super-frame type decide, then NAV, then ABA
  /// accumulator. For example, with equal channel 6 and equal super-frame, NAV 100 against 50 gives
  /// 1.
  /// </summary>
  internal static int ComparePreviousStates(PreviousPacketState first, PreviousPacketState second, Unit unused)
  {
    int typeRes;
    if (first.channel < second.channel) {
      typeRes = -1;
    } else {
      typeRes = first.channel > second.channel ? 1 : 0;
    }
    int frameRes;
    if (typeRes < 0) {
      frameRes = typeRes;
    } else {
      if (typeRes > 0) {
        frameRes = typeRes;
      } else {
        int intRes;
        // The enum is compared through its underlying numeric value, so the order follows the
        // declared values rather than the names.
        if (first.superFrame < second.superFrame) {
          intRes = -1;
        } else {
          intRes = first.superFrame > second.superFrame ? 1 : 0;
        }
        int frameRes0;
        if (intRes < 0) {
          frameRes0 = intRes;
        } else {
          if (intRes > 0) {
            frameRes0 = intRes;
          } else {
            int intRes0;
            if (first.nav < second.nav) {
              intRes0 = -1;
            } else {
              intRes0 = first.nav > second.nav ? 1 : 0;
            }
            int frameRes1;
            if (intRes0 < 0) {
              frameRes1 = intRes0;
            } else {
              if (intRes0 > 0) {
                frameRes1 = intRes0;
              } else {
                // Last tie-breaker; a result of 0 here means all four fields match, which is what
                // PreviousPacketState.Equals relies on.
                if (first.abaAccumulator < second.abaAccumulator) {
                  frameRes1 = -1;
                } else {
                  frameRes1 = first.abaAccumulator > second.abaAccumulator ? 1 : 0;
                }
              }
            }
            frameRes0 = frameRes1;
          }
        }
        frameRes = frameRes0;
      }
    }
    return frameRes;
  }
  /// <summary>
  /// Gives the same result as ComparePreviousStates for every input; it only tests greater-or-equal
  /// first instead of less-than.
  /// </summary>
  internal static int ComparePreviousStatesByValue(PreviousPacketState first, PreviousPacketState second, Unit unused)
  {
    int typeRes;
    if (first.channel >= second.channel) {
      typeRes = first.channel > second.channel ? 1 : 0;
    } else {
      typeRes = -1;
    }
    int frameRes;
    if (typeRes < 0) {
      frameRes = typeRes;
    } else {
      if (typeRes > 0) {
        frameRes = typeRes;
      } else {
        int frameRes2;
        if (first.superFrame >= second.superFrame) {
          frameRes2 = first.superFrame > second.superFrame ? 1 : 0;
        } else {
          frameRes2 = -1;
        }
        int frameRes3;
        if (frameRes2 < 0) {
          frameRes3 = frameRes2;
        } else {
          if (frameRes2 > 0) {
            frameRes3 = frameRes2;
          } else {
            int frameRes4;
            if (first.nav >= second.nav) {
              frameRes4 = first.nav > second.nav ? 1 : 0;
            } else {
              frameRes4 = -1;
            }
            int frameRes5;
            if (frameRes4 < 0) {
              frameRes5 = frameRes4;
            } else {
              if (frameRes4 > 0) {
                frameRes5 = frameRes4;
              } else {
                if (first.abaAccumulator < second.abaAccumulator) {
                  frameRes5 = -1;
                } else {
                  frameRes5 = first.abaAccumulator > second.abaAccumulator ? 1 : 0;
                }
              }
            }
            frameRes3 = frameRes5;
          }
        }
        frameRes = frameRes3;
      }
    }
    return frameRes;
  }
  /// <summary>
  /// Ranks navigations by original packet length, then captured packet length, then parser offset,
  /// and compares the previous-state lists only when all three tie. A navigation with lengths 1500
  /// and 128 sorts before one with 1500 and 256 without looking at offsets or lists.
  /// </summary>
  internal static int ComparePacketNavigations(PacketNavigation first, PacketNavigation second, Unit unused)
  {
    int intRes;
    if (first.originalPacketLength < second.originalPacketLength) {
      intRes = -1;
    } else {
      intRes = first.originalPacketLength > second.originalPacketLength ? 1 : 0;
    }
    int frameRes;
    if (intRes < 0) {
      frameRes = intRes;
    } else {
      if (intRes > 0) {
        frameRes = intRes;
      } else {
        int intRes0;
        if (first.capturedPacketLength < second.capturedPacketLength) {
          intRes0 = -1;
        } else {
          intRes0 = first.capturedPacketLength > second.capturedPacketLength ? 1 : 0;
        }
        int frameRes0;
        if (intRes0 < 0) {
          frameRes0 = intRes0;
        } else {
          if (intRes0 > 0) {
            frameRes0 = intRes0;
          } else {
            int intRes1;
            if (first.parserOffset < second.parserOffset) {
              intRes1 = -1;
            } else {
              intRes1 = first.parserOffset > second.parserOffset ? 1 : 0;
            }
            int frameRes1;
            if (intRes1 < 0) {
              frameRes1 = intRes1;
            } else {
              if (intRes1 > 0) {
                frameRes1 = intRes1;
              } else {
                // The lists are compared with the F# generic comparer, lexicographically element
                // by element, and a list that is a prefix of the other orders first.
                IComparer genericComparer2;
                genericComparer2 = LanguagePrimitives.GenericComparer;
                FSharpList<PreviousPacketState> list2;
                list2 = first.previousPacketStates;
                FSharpList<PreviousPacketState> list3;
                list3 = second.previousPacketStates;
                frameRes1 = list2.CompareTo(list3, genericComparer2);
              }
            }
            frameRes0 = frameRes1;
          }
        }
        frameRes = frameRes0;
      }
    }
    return frameRes;
  }
  /// <summary>
  /// Uses the same field order as ComparePacketNavigations, except that the previous-state lists
  /// are compared with the caller's comparer, so only that step follows whatever comparer is
  /// supplied.
  /// </summary>
  internal static int ComparePacketNavigationsWithComparer(IComparer comp, PacketNavigation first, PacketNavigation second, Unit unused)
  {
    int intRes;
    if (first.originalPacketLength < second.originalPacketLength) {
      intRes = -1;
    } else {
      intRes = first.originalPacketLength > second.originalPacketLength ? 1 : 0;
    }
    int frameRes;
    if (intRes < 0) {
      frameRes = intRes;
    } else {
      if (intRes > 0) {
        frameRes = intRes;
      } else {
        int intRes0;
        if (first.capturedPacketLength < second.capturedPacketLength) {
          intRes0 = -1;
        } else {
          intRes0 = first.capturedPacketLength > second.capturedPacketLength ? 1 : 0;
        }
        int frameRes0;
        if (intRes0 < 0) {
          frameRes0 = intRes0;
        } else {
          if (intRes0 > 0) {
            frameRes0 = intRes0;
          } else {
            int intRes1;
            if (first.parserOffset < second.parserOffset) {
              intRes1 = -1;
            } else {
              intRes1 = first.parserOffset > second.parserOffset ? 1 : 0;
            }
            int frameRes1;
            if (intRes1 < 0) {
              frameRes1 = intRes1;
            } else {
              if (intRes1 > 0) {
                frameRes1 = intRes1;
              } else {
                FSharpList<PreviousPacketState> list2;
                list2 = first.previousPacketStates;
                FSharpList<PreviousPacketState> list3;
                list3 = second.previousPacketStates;
                // Only this last step uses comp; the three integer fields are always compared
                // directly, whatever comparer is given.
                frameRes1 = list2.CompareTo(list3, comp);
              }
            }
            frameRes0 = frameRes1;
          }
        }
        frameRes = frameRes0;
      }
    }
    return frameRes;
  }
}
