/*
 * Carries, as immutable values, what a PPI header and its 802.11-common and 802.11n fields report:
 * version, alignment, length, link type, FCS presence and validity, data rate, channel, signal and
 * noise, and band and modulation flags. populatePacketDescriptor copies most of these into a
 * PlcpInfo and uses length to move past the header. Field holds one raw PPI field as collectField
 * returns it. Ordering, equality and hashing are handed to HeaderComparison.
 */
using System;

namespace PacketData.Model.Ppi
{
    /// <summary>What a PPI header and its 802.11-common and 802.11n fields say about a frame.</summary>
    [Serializable]
    public sealed class Header : IEquatable<Header>, IComparable<Header>, IComparable
    {
        /// <summary>
        /// The fields are internal and readonly; the lowercase properties below return them
        /// unchanged.
        /// </summary>
        internal readonly int _version;
        internal readonly bool _aligned;
        /// <summary>
        /// This is the total PPI header length in bytes; populatePacketDescriptor moves
        /// ParserOffset forward by it and subtracts it from the captured length.
        /// </summary>
        internal readonly ushort _length;
        internal readonly uint _linkType;
        internal readonly bool _fcsPresent;
        /// <summary>
        /// Becomes the inverse FcsBad flag in PlcpInfo, which validateFcs checks before running any
        /// CRC.
        /// </summary>
        internal readonly bool _fcsValid;
        internal readonly int _dataRate;
        /// <summary>
        /// Passed to ChannelFromFrequency, which treats it as a frequency in MHz and also uses it
        /// as the fallback channel number.
        /// </summary>
        internal readonly ushort _channel;
        internal readonly short _antSignal;
        internal readonly short _antNoise;
        internal readonly bool _ofdm;
        internal readonly bool _cck;
        internal readonly bool _twoGhz;
        internal readonly bool _fiveGhz;
        internal readonly bool _greenfield;
        internal readonly bool _retransmit;
        internal readonly bool _channel40MHz;
        internal readonly bool _shortGuard;

        public Header(int version, bool aligned, ushort length, uint linkType, bool fcsPresent, bool fcsValid, int dataRate,
                      ushort channel, short antSignal, short antNoise, bool ofdm, bool cck, bool twoGhz, bool fiveGhz,
                      bool greenfield, bool retransmit, bool channel40MHz, bool shortGuard)
        {
            _version = version;
            _aligned = aligned;
            _length = length;
            _linkType = linkType;
            _fcsPresent = fcsPresent;
            _fcsValid = fcsValid;
            _dataRate = dataRate;
            _channel = channel;
            _antSignal = antSignal;
            _antNoise = antNoise;
            _ofdm = ofdm;
            _cck = cck;
            _twoGhz = twoGhz;
            _fiveGhz = fiveGhz;
            _greenfield = greenfield;
            _retransmit = retransmit;
            _channel40MHz = channel40MHz;
            _shortGuard = shortGuard;
        }

        public int version => _version;
        public bool aligned => _aligned;
        public ushort length => _length;
        public uint linkType => _linkType;
        public bool fcsPresent => _fcsPresent;
        public bool fcsValid => _fcsValid;
        public int dataRate => _dataRate;
        public ushort channel => _channel;
        public short antSignal => _antSignal;
        public short antNoise => _antNoise;
        public bool ofdm => _ofdm;
        public bool cck => _cck;
        public bool twoGhz => _twoGhz;
        public bool fiveGhz => _fiveGhz;
        public bool greenfield => _greenfield;
        public bool retransmit => _retransmit;
        public bool channel40MHz => _channel40MHz;
        public bool shortGuard => _shortGuard;

        /// <summary>
        /// Any header compares greater than null, returning 1.
        /// </summary>
        public int CompareTo(Header other) => other == null ? 1 : HeaderComparison.CompareVersionToLinkType(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as Header);
        /// <summary>
        /// Null is never equal; otherwise HeaderComparison decides.
        /// </summary>
        public bool Equals(Header other) => other != null && HeaderComparison.EqualFieldsVersionToAntSignal(this, other, null);
        public override bool Equals(object obj) => Equals(obj as Header);
        /// <summary>
        /// Hashes through HeaderComparison with F#'s generic equality comparer.
        /// </summary>
        public override int GetHashCode() => HeaderComparison.ComputeHeaderHash(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer, this, null);
    }

    /// <summary>One PPI field: type, length and data.</summary>
    [Serializable]
    public sealed class Field
    {
        /// <summary>
        /// fieldLength keeps the length declared in the capture, and data holds the bytes
        /// collectField read for it; collectField advances its offset by data.Length.
        /// </summary>
        public Field(ushort fieldType, ushort fieldLength, byte[] data)
        {
            this.fieldType = fieldType;
            this.fieldLength = fieldLength;
            this.data = data;
        }

        public ushort fieldType { get; }
        public ushort fieldLength { get; }
        public byte[] data { get; }
    }
}
