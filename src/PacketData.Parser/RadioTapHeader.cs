/*
 * Holds decoded radiotap header values as a record, HeaderFields, with equality, ordering and
 * hashing over all 23 fields. Ordering is lexicographic in declaration order, from alignment to
 * vhtBandwidth: each field decides only when every earlier field ties. The work is split across
 * chained static helpers, each comparing three or four fields and then calling the next. Two
 * comparison chains and two equality chains cover the same fields with different split points, and
 * ComputeHash folds every field into one int. DefaultHeader forwards to RadioTapDefaults.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;


namespace PacketData.Parser {

    /// <summary>
    /// The static module class holds the record type and its comparison, equality and hash helpers,
    /// so the helpers can read the record's internal fields directly.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class RadioTapHeader {

        /// <summary>
        /// Record of 23 header values, each set once by the constructor and exposed through a
        /// read-only property. Equality and ordering are structural over every field, so two
        /// instances built from the same arguments are equal, compare as 0 and hash alike.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class HeaderFields : IEquatable<HeaderFields>, IStructuralEquatable, IComparable<HeaderFields>, IComparable, IStructuralComparable {
            /// <summary>
            /// Backing fields are internal so the static helpers in RadioTapHeader can read them
            /// without going through properties; the attribute hides them in the debugger, leaving
            /// the properties visible.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal int alignment;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal int fixedLength;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal int totalLength;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal byte flagsByte;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint dataRateValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal int rssiValue;
            /// <summary>
            /// Each present flag sits just before the group of values it belongs with, and ordering
            /// compares the flag before those values; false sorts before true.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool channelPresentFlag;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint channelFreqValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint channelFlagsValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool xChannelPresentFlag;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint xChannelNumberValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint xChannelFreqValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint xChannelFlagsValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint xChannelPowerValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool htPresentFlag;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint htKnownValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint htFlagsValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint htMcsValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool vhtPresentFlag;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint vhtKnownValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint vhtFlagsValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint vhtMcsNssValue;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal uint vhtBandwidthValue;

            /// <summary>
            /// The Field index on each property records its position, 0 to 22. It matches the
            /// constructor's parameter order and the order the comparison chains walk; ComputeHash
            /// folds the fields in the reverse order.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public int radiotapAlignment => alignment;

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public int radiotapFixedLength => fixedLength;

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public int radiotapTotalLength => totalLength;

            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public byte radiotapFlags => flagsByte;

            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public uint dataRateBps => dataRateValue;

            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public int rssi => rssiValue;

            [CompilationMapping(SourceConstructFlags.Field, 6)]
            public bool channelPresent => channelPresentFlag;

            [CompilationMapping(SourceConstructFlags.Field, 7)]
            public uint channelFrequency => channelFreqValue;

            [CompilationMapping(SourceConstructFlags.Field, 8)]
            public uint channelFlags => channelFlagsValue;

            [CompilationMapping(SourceConstructFlags.Field, 9)]
            public bool xChannelPresent => xChannelPresentFlag;

            [CompilationMapping(SourceConstructFlags.Field, 10)]
            public uint xChannelNumber => xChannelNumberValue;

            [CompilationMapping(SourceConstructFlags.Field, 11)]
            public uint xChannelFrequency => xChannelFreqValue;

            [CompilationMapping(SourceConstructFlags.Field, 12)]
            public uint xChannelFlags => xChannelFlagsValue;

            [CompilationMapping(SourceConstructFlags.Field, 13)]
            public uint xChannelMaxPower => xChannelPowerValue;

            [CompilationMapping(SourceConstructFlags.Field, 14)]
            public bool htPresent => htPresentFlag;

            [CompilationMapping(SourceConstructFlags.Field, 15)]
            public uint htKnown => htKnownValue;

            [CompilationMapping(SourceConstructFlags.Field, 16)]
            public uint htFlags => htFlagsValue;

            [CompilationMapping(SourceConstructFlags.Field, 17)]
            public uint htMcs => htMcsValue;

            [CompilationMapping(SourceConstructFlags.Field, 18)]
            public bool vhtPresent => vhtPresentFlag;

            [CompilationMapping(SourceConstructFlags.Field, 19)]
            public uint vhtKnown => vhtKnownValue;

            [CompilationMapping(SourceConstructFlags.Field, 20)]
            public uint vhtFlags => vhtFlagsValue;

            [CompilationMapping(SourceConstructFlags.Field, 21)]
            public uint vhtMcsNss => vhtMcsNssValue;

            [CompilationMapping(SourceConstructFlags.Field, 22)]
            public uint vhtBandwidth => vhtBandwidthValue;

            /// <summary>
            /// Copies each argument into its backing field unchanged with no range checks, so zero,
            /// a negative rssi or any uint value is stored exactly as given.
            /// </summary>
            public HeaderFields(int radiotapAlignment, int radiotapFixedLength, int radiotapTotalLength, byte radiotapFlags, uint dataRateBps, int rssi, bool channelPresent, uint channelFrequency, uint channelFlags, bool xChannelPresent, uint xChannelNumber, uint xChannelFrequency, uint xChannelFlags, uint xChannelMaxPower, bool htPresent, uint htKnown, uint htFlags, uint htMcs, bool vhtPresent, uint vhtKnown, uint vhtFlags, uint vhtMcsNss, uint vhtBandwidth) {
                this.alignment = radiotapAlignment;
                this.fixedLength = radiotapFixedLength;
                this.totalLength = radiotapTotalLength;
                this.flagsByte = radiotapFlags;
                this.dataRateValue = dataRateBps;
                this.rssiValue = rssi;
                this.channelPresentFlag = channelPresent;
                this.channelFreqValue = channelFrequency;
                this.channelFlagsValue = channelFlags;
                this.xChannelPresentFlag = xChannelPresent;
                this.xChannelNumberValue = xChannelNumber;
                this.xChannelFreqValue = xChannelFrequency;
                this.xChannelFlagsValue = xChannelFlags;
                this.xChannelPowerValue = xChannelMaxPower;
                this.htPresentFlag = htPresent;
                this.htKnownValue = htKnown;
                this.htFlagsValue = htFlags;
                this.htMcsValue = htMcs;
                this.vhtPresentFlag = vhtPresent;
                this.vhtKnownValue = vhtKnown;
                this.vhtFlagsValue = vhtFlags;
                this.vhtMcsNssValue = vhtMcsNss;
                this.vhtBandwidthValue = vhtBandwidth;
            }

            /// <summary>
            /// Orders lexicographically: alignment first, then CompareRadiotapBase walks
            /// fixedLength through vhtBandwidth and stops at the first field that differs. The
            /// result is always -1, 0 or 1, and a null argument gives 1. Example: alignments 8 and
            /// 8 tie, then fixedLength 8 against 12 gives -1 in CompareRadiotapBase, and that value
            /// is returned.
            /// </summary>
            public int CompareTo(HeaderFields obj) {
                if (this != null) {
                    if (!(obj == null)) {
                        int x = alignment;
                        int y = obj.alignment;
                        int c = 1 * (x < y ? -1 : (x > y ? 1 : 0));
                        return c == 0 ? (CompareRadiotapBase(this, obj, null)) : c;
                    } else {
                        return 1;
                    }
                } else {
                    // Null ties with null and sorts below any instance.
                    return obj == null ? 0 : -1;
                }
            }

            /// <summary>
            /// The cast throws InvalidCastException when obj is another type; a null obj casts to
            /// null and yields 1.
            /// </summary>
            public int CompareTo(object obj) {
                return CompareTo((HeaderFields)obj);
            }

            /// <summary>
            /// Uses the same field order as CompareTo(HeaderFields) but through the Block chain.
            /// After alignment, a negative fixedLength result c2 is returned at once. Otherwise c2
            /// is passed as i to CompareRadiotapBlock, which returns it when positive and moves on
            /// to totalLength only when it is 0. Example: fixedLength 16 against 12 gives c2 = 1,
            /// returned unchanged.
            /// </summary>
            public int CompareTo(object obj, IComparer comp) {
                // The cast runs before the null checks, so a non-HeaderFields obj throws
                // InvalidCastException here.
                HeaderFields other = (HeaderFields)obj;
                if (this != null) {
                    if (!((HeaderFields)obj == null)) {
                        int c = 1 * (alignment < other.alignment ? -1 : (alignment > other.alignment ? 1 : 0));
                        if (c != 0) {
                            return c;
                        }
                        int c2 = 1 * (fixedLength < other.fixedLength ? -1 : (fixedLength > other.fixedLength ? 1 : 0));
                        return c2 < 0 ? c2 : (CompareRadiotapBlock(this, other, c2, null));
                    } else {
                        return 1;
                    }
                } else {
                    return (HeaderFields)obj == null ? 0 : -1;
                }
            }

            /// <summary>
            /// The hash comes only from the field values through ComputeHash, so instances that
            /// Equals accepts get equal hashes; a null reference hashes to 0.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) {
                return this != null ? (ComputeHash(this, null)) : 0;
            }

            /// <summary>
            /// Routes through the comparer overload, passing the F# generic equality comparer.
            /// </summary>
            public override int GetHashCode() {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Other types and null fail the as-cast and give false. The first five fields are
            /// tested inline, EqualsXChannel covers rssi through xChannelMaxPower, and EqualsVht
            /// covers the ht and vht fields. All 23 are checked, with &amp;&amp; stopping at the
            /// first mismatch.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp) {
                if (this != null) {
                    HeaderFields a = obj as HeaderFields;
                    return a != null && alignment == (a).alignment && fixedLength == (a).fixedLength && totalLength == (a).totalLength && flagsByte == (a).flagsByte && dataRateValue == (a).dataRateValue && EqualsXChannel(this, a, null);
                } else {
                    return obj == null;
                }
            }

            /// <summary>
            /// Checks the same 23 fields as the comparer overload with a different split: four
            /// inline, then EqualsRadiotap from dataRate through xChannelFlags, and EqualsVhtTail
            /// from xChannelMaxPower to vhtBandwidth.
            /// </summary>
            public bool Equals(HeaderFields obj) {
                return this != null ? (obj != null && alignment == obj.alignment && fixedLength == obj.fixedLength && totalLength == obj.totalLength && flagsByte == obj.flagsByte && (EqualsRadiotap(this, obj, null))) : obj == null;
            }

            /// <summary>
            /// The as-cast turns a value of another type into null, which the typed overload
            /// rejects.
            /// </summary>
            public override bool Equals(object obj) {
                return Equals(obj as HeaderFields);
            }
        }

        /// <summary>
        /// Reads RadioTapDefaults.DefaultHeader on every access; the module keeps no copy of its
        /// own.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static HeaderFields DefaultHeader {
            get {
                return RadioTapDefaults.DefaultHeader;
            }
        }

        /// <summary>
        /// Last link of the CompareTo(HeaderFields) chain: vhtKnown, vhtFlags, vhtMcsNss, then
        /// vhtBandwidth, each consulted only when all earlier ones tie. Returning 0 here means the
        /// two records match in every field. The Unit parameter carries no data, and callers pass
        /// null.
        /// </summary>
        internal static int CompareVht(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.vhtKnownValue < right.vhtKnownValue ? -1 : (left.vhtKnownValue > right.vhtKnownValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.vhtFlagsValue < right.vhtFlagsValue ? -1 : (left.vhtFlagsValue > right.vhtFlagsValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.vhtMcsNssValue < right.vhtMcsNssValue ? -1 : (left.vhtMcsNssValue > right.vhtMcsNssValue ? 1 : 0)));
            return c3 != 0 ? c3 : (1 * (left.vhtBandwidthValue < right.vhtBandwidthValue ? -1 : (left.vhtBandwidthValue > right.vhtBandwidthValue ? 1 : 0)));
        }

        /// <summary>
        /// Compares htFlags, htMcs and vhtPresent, then hands ties to CompareVht; htKnown was
        /// already compared just before by CompareXChannelTail.
        /// </summary>
        internal static int CompareHt(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.htFlagsValue < right.htFlagsValue ? -1 : (left.htFlagsValue > right.htFlagsValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.htMcsValue < right.htMcsValue ? -1 : (left.htMcsValue > right.htMcsValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.vhtPresentFlag.CompareTo(right.vhtPresentFlag) < 0 ? -1 : (left.vhtPresentFlag.CompareTo(right.vhtPresentFlag) > 0 ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareVht(left, right, null));
        }

        /// <summary>
        /// Compares xChannelMaxPower, htPresent and htKnown, then continues with CompareHt on a
        /// tie.
        /// </summary>
        internal static int CompareXChannelTail(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.xChannelPowerValue < right.xChannelPowerValue ? -1 : (left.xChannelPowerValue > right.xChannelPowerValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.htPresentFlag.CompareTo(right.htPresentFlag) < 0 ? -1 : (left.htPresentFlag.CompareTo(right.htPresentFlag) > 0 ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.htKnownValue < right.htKnownValue ? -1 : (left.htKnownValue > right.htKnownValue ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareHt(left, right, null));
        }

        /// <summary>
        /// Compares xChannelNumber, xChannelFrequency and xChannelFlags, then continues with
        /// CompareXChannelTail on a tie.
        /// </summary>
        internal static int CompareXChannel(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.xChannelNumberValue < right.xChannelNumberValue ? -1 : (left.xChannelNumberValue > right.xChannelNumberValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.xChannelFreqValue < right.xChannelFreqValue ? -1 : (left.xChannelFreqValue > right.xChannelFreqValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.xChannelFlagsValue < right.xChannelFlagsValue ? -1 : (left.xChannelFlagsValue > right.xChannelFlagsValue ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareXChannelTail(left, right, null));
        }

        /// <summary>
        /// Compares channelFrequency, channelFlags and xChannelPresent, then continues with
        /// CompareXChannel on a tie.
        /// </summary>
        internal static int CompareChannelTail(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.channelFreqValue < right.channelFreqValue ? -1 : (left.channelFreqValue > right.channelFreqValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.channelFlagsValue < right.channelFlagsValue ? -1 : (left.channelFlagsValue > right.channelFlagsValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.xChannelPresentFlag.CompareTo(right.xChannelPresentFlag) < 0 ? -1 : (left.xChannelPresentFlag.CompareTo(right.xChannelPresentFlag) > 0 ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareXChannel(left, right, null));
        }

        /// <summary>
        /// Compares dataRate, rssi and channelPresent, then continues with CompareChannelTail. rssi
        /// is a signed int, so -40 sorts after -70, while the uint fields compare as unsigned.
        /// </summary>
        internal static int CompareChannel(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.dataRateValue < right.dataRateValue ? -1 : (left.dataRateValue > right.dataRateValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.rssiValue < right.rssiValue ? -1 : (left.rssiValue > right.rssiValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.channelPresentFlag.CompareTo(right.channelPresentFlag) < 0 ? -1 : (left.channelPresentFlag.CompareTo(right.channelPresentFlag) > 0 ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareChannelTail(left, right, null));
        }

        /// <summary>
        /// First link of the CompareTo(HeaderFields) chain after alignment: fixedLength,
        /// totalLength and radiotapFlags, then CompareChannel. Example: with equal fixedLength,
        /// totalLength 18 against 24 gives c2 = -1, which is returned without reading further
        /// fields.
        /// </summary>
        internal static int CompareRadiotapBase(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.fixedLength < right.fixedLength ? -1 : (left.fixedLength > right.fixedLength ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.totalLength < right.totalLength ? -1 : (left.totalLength > right.totalLength ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.flagsByte < right.flagsByte ? -1 : (left.flagsByte > right.flagsByte ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareChannel(left, right, null));
        }

        /// <summary>
        /// Makes the same four vht comparisons as CompareVht, but ends the chain that
        /// CompareTo(object, IComparer) starts.
        /// </summary>
        internal static int CompareVhtBlock(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.vhtKnownValue < right.vhtKnownValue ? -1 : (left.vhtKnownValue > right.vhtKnownValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.vhtFlagsValue < right.vhtFlagsValue ? -1 : (left.vhtFlagsValue > right.vhtFlagsValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.vhtMcsNssValue < right.vhtMcsNssValue ? -1 : (left.vhtMcsNssValue > right.vhtMcsNssValue ? 1 : 0)));
            return c3 != 0 ? c3 : (1 * (left.vhtBandwidthValue < right.vhtBandwidthValue ? -1 : (left.vhtBandwidthValue > right.vhtBandwidthValue ? 1 : 0)));
        }

        /// <summary>
        /// i is the htKnown result from CompareXChannelBlock, which has already returned any
        /// negative value. A positive i is returned at once, and only 0 goes on to htFlags, htMcs
        /// and vhtPresent, then CompareVhtBlock.
        /// </summary>
        internal static int CompareHtBlock(HeaderFields left, HeaderFields right, int i, Unit unitVar) {
            if (i > 0) {
                return i;
            }
            int c = 1 * (left.htFlagsValue < right.htFlagsValue ? -1 : (left.htFlagsValue > right.htFlagsValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.htMcsValue < right.htMcsValue ? -1 : (left.htMcsValue > right.htMcsValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.vhtPresentFlag.CompareTo(right.vhtPresentFlag) < 0 ? -1 : (left.vhtPresentFlag.CompareTo(right.vhtPresentFlag) > 0 ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareVhtBlock(left, right, null));
        }

        /// <summary>
        /// Compares xChannelFlags, xChannelMaxPower and htPresent and returns the first difference.
        /// The htKnown result is then split: a negative value is returned here, and 0 or 1 is
        /// passed to CompareHtBlock as i.
        /// </summary>
        internal static int CompareXChannelBlock(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.xChannelFlagsValue < right.xChannelFlagsValue ? -1 : (left.xChannelFlagsValue > right.xChannelFlagsValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.xChannelPowerValue < right.xChannelPowerValue ? -1 : (left.xChannelPowerValue > right.xChannelPowerValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.htPresentFlag.CompareTo(right.htPresentFlag) < 0 ? -1 : (left.htPresentFlag.CompareTo(right.htPresentFlag) > 0 ? 1 : 0)));
            if (c3 != 0) {
                return c3;
            }
            int c4 = 1 * (left.htKnownValue < right.htKnownValue ? -1 : (left.htKnownValue > right.htKnownValue ? 1 : 0));
            return c4 < 0 ? c4 : (CompareHtBlock(left, right, c4, null));
        }

        /// <summary>
        /// i is the channelFlags result from CompareChannelBlock, and a positive value is returned
        /// directly. On a tie this compares xChannelPresent, xChannelNumber and xChannelFrequency,
        /// then continues with CompareXChannelBlock.
        /// </summary>
        internal static int CompareXChannelBlockTail(HeaderFields left, HeaderFields right, int i, Unit unitVar) {
            if (i > 0) {
                return i;
            }
            int c = 1 * (left.xChannelPresentFlag.CompareTo(right.xChannelPresentFlag) < 0 ? -1 : (left.xChannelPresentFlag.CompareTo(right.xChannelPresentFlag) > 0 ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.xChannelNumberValue < right.xChannelNumberValue ? -1 : (left.xChannelNumberValue > right.xChannelNumberValue ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.xChannelFreqValue < right.xChannelFreqValue ? -1 : (left.xChannelFreqValue > right.xChannelFreqValue ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareXChannelBlock(left, right, null));
        }

        /// <summary>
        /// Compares rssi, channelPresent and channelFrequency, then channelFlags. A negative
        /// channelFlags result is returned here, while 0 or 1 goes on as i to
        /// CompareXChannelBlockTail, which returns 1 immediately.
        /// </summary>
        internal static int CompareChannelBlock(HeaderFields left, HeaderFields right, Unit unitVar) {
            int c = 1 * (left.rssiValue < right.rssiValue ? -1 : (left.rssiValue > right.rssiValue ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.channelPresentFlag.CompareTo(right.channelPresentFlag) < 0 ? -1 : (left.channelPresentFlag.CompareTo(right.channelPresentFlag) > 0 ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.channelFreqValue < right.channelFreqValue ? -1 : (left.channelFreqValue > right.channelFreqValue ? 1 : 0)));
            if (c3 != 0) {
                return c3;
            }
            int c4 = 1 * (left.channelFlagsValue < right.channelFlagsValue ? -1 : (left.channelFlagsValue > right.channelFlagsValue ? 1 : 0));
            return c4 < 0 ? c4 : (CompareXChannelBlockTail(left, right, c4, null));
        }

        /// <summary>
        /// i is the fixedLength result and is never negative here, since the caller returns
        /// negatives itself. A 1 is returned at once, and 0 moves on to totalLength, radiotapFlags
        /// and dataRate, then CompareChannelBlock.
        /// </summary>
        internal static int CompareRadiotapBlock(HeaderFields left, HeaderFields right, int i, Unit unitVar) {
            if (i > 0) {
                return i;
            }
            int c = 1 * (left.totalLength < right.totalLength ? -1 : (left.totalLength > right.totalLength ? 1 : 0));
            int c2 = c != 0 ? c : (1 * (left.flagsByte < right.flagsByte ? -1 : (left.flagsByte > right.flagsByte ? 1 : 0)));
            int c3 = c2 != 0 ? c2 : (1 * (left.dataRateValue < right.dataRateValue ? -1 : (left.dataRateValue > right.dataRateValue ? 1 : 0)));
            return c3 != 0 ? c3 : (CompareChannelBlock(left, right, null));
        }

        /// <summary>
        /// Folds the fields from vhtBandwidth back to alignment. Each step adds a fixed constant,
        /// the field value and the previous hash shifted left by 6 and right by 2, with the right
        /// shift keeping the sign. uint fields are reinterpreted as int, bools become 0 or 1, and
        /// sums wrap on overflow in an unchecked context. Example: starting at 0 with
        /// vhtBandwidthValue 2, the first step gives -1640531527 + 2 = -1640531525.
        /// </summary>
        internal static int ComputeHash(HeaderFields header, Unit unitVar) {
            int hash = 0;
            hash = (-1640531527 + ((int)header.vhtBandwidthValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.vhtMcsNssValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.vhtFlagsValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.vhtKnownValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((header.vhtPresentFlag ? 1 : 0) + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.htMcsValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.htFlagsValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.htKnownValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((header.htPresentFlag ? 1 : 0) + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.xChannelPowerValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.xChannelFlagsValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.xChannelFreqValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.xChannelNumberValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((header.xChannelPresentFlag ? 1 : 0) + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.channelFlagsValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.channelFreqValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((header.channelPresentFlag ? 1 : 0) + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + (header.rssiValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + ((int)header.dataRateValue + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + (header.flagsByte + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + (header.totalLength + ((hash << 6) + (hash >> 2))));
            hash = (-1640531527 + (header.fixedLength + ((hash << 6) + (hash >> 2))));
            // alignment is mixed in last and unshifted, so two headers differing only in
            // alignment, 4 against 8, get hashes that differ by exactly 4.
            hash = (-1640531527 + (header.alignment + ((hash << 6) + (hash >> 2))));
            return hash;
        }

        /// <summary>
        /// Checks the nine fields from htPresent to vhtBandwidth, stopping at the first mismatch;
        /// this closes the chain used by Equals(object, IEqualityComparer).
        /// </summary>
        internal static bool EqualsVht(HeaderFields left, HeaderFields right, Unit unitVar) {
            return left.htPresentFlag == right.htPresentFlag && (left.htKnownValue == right.htKnownValue && (left.htFlagsValue == right.htFlagsValue && (left.htMcsValue == right.htMcsValue && (left.vhtPresentFlag == right.vhtPresentFlag && (left.vhtKnownValue == right.vhtKnownValue && (left.vhtFlagsValue == right.vhtFlagsValue && (left.vhtMcsNssValue == right.vhtMcsNssValue && (left.vhtBandwidthValue == right.vhtBandwidthValue))))))));
        }

        /// <summary>
        /// Checks rssi through xChannelMaxPower, nine fields, then defers to EqualsVht. Together
        /// with the five inline tests in Equals(object, IEqualityComparer), this covers all 23
        /// fields.
        /// </summary>
        internal static bool EqualsXChannel(HeaderFields left, HeaderFields right, Unit unitVar) {
            return left.rssiValue == right.rssiValue && (left.channelPresentFlag == right.channelPresentFlag && (left.channelFreqValue == right.channelFreqValue && (left.channelFlagsValue == right.channelFlagsValue && (left.xChannelPresentFlag == right.xChannelPresentFlag && (left.xChannelNumberValue == right.xChannelNumberValue && (left.xChannelFreqValue == right.xChannelFreqValue && (left.xChannelFlagsValue == right.xChannelFlagsValue && (left.xChannelPowerValue == right.xChannelPowerValue && EqualsVht(left, right, null)))))))));
        }

        /// <summary>
        /// Checks xChannelMaxPower and then the nine ht and vht fields, forming the tail of the
        /// chain used by Equals(HeaderFields).
        /// </summary>
        internal static bool EqualsVhtTail(HeaderFields left, HeaderFields right, Unit unitVar) {
            return left.xChannelPowerValue == right.xChannelPowerValue && (left.htPresentFlag == right.htPresentFlag && (left.htKnownValue == right.htKnownValue && (left.htFlagsValue == right.htFlagsValue && (left.htMcsValue == right.htMcsValue && (left.vhtPresentFlag == right.vhtPresentFlag && (left.vhtKnownValue == right.vhtKnownValue && (left.vhtFlagsValue == right.vhtFlagsValue && (left.vhtMcsNssValue == right.vhtMcsNssValue && (left.vhtBandwidthValue == right.vhtBandwidthValue)))))))));
        }

        /// <summary>
        /// Checks dataRate through xChannelFlags, nine fields, then EqualsVhtTail. With the four
        /// inline tests in Equals(HeaderFields), every field is compared exactly once.
        /// </summary>
        internal static bool EqualsRadiotap(HeaderFields left, HeaderFields right, Unit unitVar) {
            return left.dataRateValue == right.dataRateValue && (left.rssiValue == right.rssiValue && (left.channelPresentFlag == right.channelPresentFlag && (left.channelFreqValue == right.channelFreqValue && (left.channelFlagsValue == right.channelFlagsValue && (left.xChannelPresentFlag == right.xChannelPresentFlag && (left.xChannelNumberValue == right.xChannelNumberValue && (left.xChannelFreqValue == right.xChannelFreqValue && (left.xChannelFlagsValue == right.xChannelFlagsValue && EqualsVhtTail(left, right, null)))))))));
        }
    }
}
