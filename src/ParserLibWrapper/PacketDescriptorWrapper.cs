/*
 * Presents one packet's fields through properties. Most of them read a private field directly, and
 * a few can be set by callers: problem flags, ESSID, SSID, time delta and vendor names. The retry
 * flag, a combined frame code and a local timestamp are derived from stored values when they are
 * read.
 */
using System;
using RalnoVan.WiFi.Interfaces;
using ParserLibInterface;
using RalnoVan.WiFi.Enums;

namespace ParserLibWrapper
{
    public class PacketDescriptorWrapper : IPacketDescriptor
    {
        private IMacAddress _bssidMacAddress;
        private IMacAddress _clientMacAddress;
        private IMacAddress _destinationAddress;
        private IMacAddress _receiverAddress;
        private IMacAddress _sourceAddress;
        private IMacAddress _transmitterAddress;
        private uint _byteCount;
        private double _airTimeMs;
        private double _arbitrationTimeMs;
        private double _dataRate;
        private byte _flags;
        private byte _problemFlags;
        private uint _channel;
        private int _rssi;
        private ushort _duration;
        private uint _reason;
        private uint _packetCount;
        private uint _payloadLength;
        private byte _bandwidth;
        private byte _nss;
        private PhyTypeEnum _phyType;
        /// <summary>
        /// 65535 is the starting value for both frame fields, and the frame properties report it
        /// unless it is replaced.
        /// </summary>
        private uint _frameSubtype = 65535;
        private uint _frameType = 65535;
        private string _bssidVendor;
        private string _clientVendor;
        private long _secondsSinceEpoch;
        private long _microseconds;
        private TimeSpan _timeDelta;
        private string _essid;
        private string _ssid;

        public PacketDescriptorWrapper()
        {
        }

        public  virtual double ItsAirTimeMs => _airTimeMs;

        public  virtual double ItsArbitrationTimeMs => _arbitrationTimeMs;

        public  virtual IMacAddress ItsBssidMacAddress => _bssidMacAddress;

        public  virtual uint ItsByteCount => _byteCount;

        public  virtual uint ItsChannel => _channel;

        public  virtual IMacAddress ItsClientMacAddress => _clientMacAddress;

        public  virtual double ItsDataRate => _dataRate;

        public  virtual byte ItsBandwidth => _bandwidth;

        public  virtual byte ItsNss => _nss;

        public  virtual PhyTypeEnum ItsPhyType => _phyType;

        public virtual IMacAddress ItsDestinationMacAddress => _destinationAddress;

        public virtual ushort ItsDuration => _duration;

        public virtual byte ItsFlags => _flags;

        public virtual uint ItsFrameSubtype => _frameSubtype;

        /// <summary>
        /// Shifts 16 left by the subtype's upper bits and ORs in the type shifted left by two. For
        /// example, subtype 0x28 and type 2 give 16 &lt;&lt; 2 = 64, then 64 | 8 = 72. C# uses only
        /// the low five bits of a uint shift count.
        /// </summary>
        public virtual uint ItsFrameSupertype => 16u << (int)(_frameSubtype >> 4) | _frameType << 2;

        public virtual uint ItsFrameType => _frameType;

        public virtual long ItsMicroseconds => _microseconds;

        public virtual uint ItsPacketCount => _packetCount;

        public virtual uint ItsPayloadLength => _payloadLength;

        public virtual byte ItsProblemFlags { get { return _problemFlags; } set { _problemFlags = value; } }

        public virtual uint ItsReason => _reason;

        public virtual IMacAddress ItsReceiverMacAddress => _receiverAddress;

        /// <summary>
        /// Bit 3 of the flags byte: 0x08 and 0x0C give true, and 0x04 gives false.
        /// </summary>
        public virtual bool ItsRetryFlag => (sbyte)(_flags >> 3 & 1) != 0;

        public virtual int ItsRssi => _rssi;

        /// <summary>
        /// Narrows the stored 64-bit count to 32 bits, so values above uint.MaxValue wrap around.
        /// </summary>
        public virtual uint ItsSecondsSinceEpoch => (uint)_secondsSinceEpoch;

        public virtual IMacAddress ItsSourceMacAddress => _sourceAddress;

        public virtual string ItsEssid { get { return _essid; } set { _essid = value; } }

        public virtual string ItsSsid { get { return _ssid; } set { _ssid = value; } }

        public virtual DateTime ItsTimeStamp
        {
            get
            {
                // Starts at the Unix epoch in UTC, so the stored seconds and microseconds are read
                // as UTC before conversion.
                var dateValue = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                dateValue = dateValue.AddSeconds(_secondsSinceEpoch);

                // One tick is 100 ns, so each microsecond is 10 ticks. For example, 60 s and 500
                // µs give 00:01:00.0005 UTC on 1 Jan 1970.
                dateValue = dateValue.AddTicks(_microseconds * 10L);

                // Converts to the machine's local time zone, so the result differs between
                // machines that use different zones.
                return dateValue.ToLocalTime();
            }
        }

        public virtual TimeSpan ItsTimeDelta { get { return _timeDelta; } set { _timeDelta = value; } }

        public virtual IMacAddress ItsTransmitterMacAddress => _transmitterAddress;

        public virtual string ItsBssidVendor { get { return _bssidVendor; } set { _bssidVendor = value; } }

        public virtual string ItsClientVendor { get { return _clientVendor; } set { _clientVendor = value; } }

    }
}
