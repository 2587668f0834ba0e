/*
 * Converts captured OutPacket records into ManagedPacketDescriptor objects and then works out
 * which MAC addresses play the BSSID, client, source and destination roles. CreateDescriptor
 * converts units, builds the timestamp and stores the raw addresses, leaving each role address
 * Unresolved; BuildDescriptor then fills the roles by frame type. Management frames are mapped by
 * subtype, control frames by subtype plus neighbouring packets read from the shared PendingPackets
 * list, and data frames by their ToDS/FromDS flags. A second pass, ApplyAddressFilters, runs over
 * the finished list and fills BSSIDs and clients still Unresolved from addresses already known
 * elsewhere, so it must run after the descriptors are built. Progress is shared through the
 * PacketGlobals Sequence and SequenceStart fields, and the async and Task wrappers defer the same
 * synchronous work.
 */
using Infrastructure.Models;
using Infrastructure.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using PacketData.Model.Enum;
using PacketEngine;
using System;
using System.Threading.Tasks;

/// <summary>
/// A static helper with no fields of its own; every piece of shared state it reads or writes lives
/// in PacketGlobals.
/// </summary>
internal static class PacketDescriptorBuilder
{
    /// <summary>
    /// CreateDescriptor adds these Ticks to the capture's microsecond count to turn it into a
    /// DateTime.
    /// </summary>
    internal static DateTime Epoch
    {
        get
        {
            return PacketGlobals.UnixEpoch;
        }
    }
    
    /// <summary>
    /// Control-frame mapping reads neighbouring packets from this list by index. F# lists are
    /// linked lists, so each index lookup walks from the head.
    /// </summary>
    internal static FSharpList<OutPacket> PacketList
    {
        get
        {
            return PacketGlobals.PendingPackets;
        }
        set
        {
            PacketGlobals.PendingPackets = value;
        }
    }
    
    /// <summary>
    /// A negative index stands for "no neighbour". It yields a newly constructed OutPacket rather
    /// than a list lookup, so callers can test its type fields without a separate check.
    /// </summary>
    internal static OutPacket GetPacket(int index)
    {
        OutPacket result;
        if (index >= 0)
        {
            OutPacket packet = PacketDescriptorBuilder.PacketList[index];
            result = packet;
        }
        else
        {
            result = new OutPacket();
        }
        return result;
    }
    
    /// <summary>
    /// BuildDescriptor increments this counter once per descriptor, and ApplyAddressFilters resets
    /// it to 0 and adds one per filter pass.
    /// </summary>
    internal static int ProcessedCount
    {
        get
        {
            return PacketGlobals.Sequence;
        }
        set
        {
            PacketGlobals.Sequence = value;
        }
    }
    
    /// <summary>
    /// ApplyAddressFilters sets this to 4 before its passes; nothing else in this class writes it.
    /// </summary>
    internal static int ProcessingPhase
    {
        get
        {
            return PacketGlobals.SequenceStart;
        }
        set
        {
            PacketGlobals.SequenceStart = value;
        }
    }
    
    /// <summary>
    /// Increments by one through a separate read and write of the shared counter.
    /// </summary>
    internal static void IncrementProcessedCount()
    {
        int packetCounter = PacketDescriptorBuilder.ProcessedCount;
        PacketDescriptorBuilder.ProcessedCount = packetCounter + 1;
    }

    /// <summary>
    /// Source takes the transmitter and destination takes the receiver. Every other mapping here
    /// either calls this first or assigns the same pair itself.
    /// </summary>
    internal static void MapSourceAndDestination(ManagedPacketDescriptor packet)
    {
        IMacAddress itsTransmitterMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsSourceMacAddress = itsTransmitterMacAddress;
        IMacAddress itsReceiverMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsDestinationMacAddress = itsReceiverMacAddress;
    }
    
    /// <summary>
    /// Besides source and destination, the transmitter becomes the BSSID and the receiver the
    /// client. This fits frames sent by the access point, such as beacons and responses.
    /// </summary>
    internal static void MapToDsAddresses(ManagedPacketDescriptor packet)
    {
        PacketDescriptorBuilder.MapSourceAndDestination(packet);
        IMacAddress itsTransmitterMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsBssidMacAddress = itsTransmitterMacAddress;
        IMacAddress itsReceiverMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsClientMacAddress = itsReceiverMacAddress;
    }
    
    /// <summary>
    /// The mirror image of MapToDsAddresses: the receiver becomes the BSSID and the transmitter the
    /// client, as for frames a station sends to the access point.
    /// </summary>
    internal static void MapFromDsAddresses(ManagedPacketDescriptor packet)
    {
        PacketDescriptorBuilder.MapSourceAndDestination(packet);
        IMacAddress itsReceiverMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsBssidMacAddress = itsReceiverMacAddress;
        IMacAddress itsTransmitterMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsClientMacAddress = itsTransmitterMacAddress;
    }
    
    /// <summary>
    /// ItsFrameSubtype holds the value CreateDescriptor wrote (raw subtype times 16) and is cast
    /// straight to the enum. For the second group only source and destination are set, so BSSID and
    /// client stay Unresolved until ApplyAddressFilters. Any subtype not listed falls to the
    /// receiver-as-BSSID mapping.
    /// </summary>
    internal static void MapAddressesBySubtype(ManagedPacketDescriptor packet)
    {
        IEEE80211FrameSubtypeEnumeration frameSubType = (IEEE80211FrameSubtypeEnumeration)(int)packet.ItsFrameSubtype;
        switch (frameSubType)
        {
            case IEEE80211FrameSubtypeEnumeration.CmAssociationResponse:
            case IEEE80211FrameSubtypeEnumeration.CmReassociationResponse:
            case IEEE80211FrameSubtypeEnumeration.CmProbeResponse:
            case IEEE80211FrameSubtypeEnumeration.CmBeacon:
            case IEEE80211FrameSubtypeEnumeration.CmReserved15:
                {
                    PacketDescriptorBuilder.MapToDsAddresses(packet);
                    return;
                }
            case IEEE80211FrameSubtypeEnumeration.CmReserved6:
            case IEEE80211FrameSubtypeEnumeration.CmReserved7:
            case IEEE80211FrameSubtypeEnumeration.CmATIM:
            case IEEE80211FrameSubtypeEnumeration.CmDisassociation:
            case IEEE80211FrameSubtypeEnumeration.CmAuthentication:
            case IEEE80211FrameSubtypeEnumeration.CmDeauthentication:
            case IEEE80211FrameSubtypeEnumeration.CmAction:
            case IEEE80211FrameSubtypeEnumeration.CmActionNoAck:
                {
                    PacketDescriptorBuilder.MapSourceAndDestination(packet);
                    return;
                }
            default:
                {
                    PacketDescriptorBuilder.MapFromDsAddresses(packet);
                    return;
                }
        }
    }
    
    /// <summary>
    /// Returns false whenever this descriptor was flagged invalid (ProblemFlags is set to 1 in
    /// CreateDescriptor). Otherwise it asks whether the other packet's address 2, its transmitter,
    /// is this descriptor's receiver. The long-to-ulong cast compares the same 64 bits.
    /// </summary>
    internal static bool HasMatchingReceiverAddress(ManagedPacketDescriptor mpd, OutPacket packet, Unit unitVar)
    {
        bool result;
        if (mpd.ItsProblemFlags > 0U)
        {
            result = false;
        }
        else
        {
            result = ((ulong)packet.ItsMacAddress2 == mpd.ItsReceiverMacAddress.ItsUlongValue);
        }
        return result;
    }
    
    /// <summary>
    /// Used for ACKs, which carry only a receiver address. Example: an ACK has receiver X, and the
    /// previous packet on the channel is a data frame whose address 2 is X. That data frame's
    /// address 1 is then taken as the ACK's transmitter and source. Nothing changes if the
    /// neighbour is missing, is not data, or does not match.
    /// </summary>
    internal static void ApplyTransmitterFromPacket(ManagedPacketDescriptor packet, int index)
    {
        OutPacket blankPacket = PacketDescriptorBuilder.GetPacket(index);
        bool condition2 = blankPacket.ItsType == FrameType.Data;
        if (condition2)
        {
            bool condition3 = PacketDescriptorBuilder.HasMatchingReceiverAddress(packet, blankPacket, null);
            if (condition3)
            {
                packet.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)blankPacket.ItsMacAddress1);
                packet.ItsSourceMacAddress = packet.ItsTransmitterMacAddress;
            }
        }
    }
    
    /// <summary>
    /// Same test as HasMatchingReceiverAddress, with the cast applied to the descriptor side
    /// instead. Both compare identical bit patterns.
    /// </summary>
    internal static bool IsReceiverAddressMatch(ManagedPacketDescriptor mpd, OutPacket packet)
    {
        bool result;
        if (mpd.ItsProblemFlags > 0U)
        {
            result = false;
        }
        else
        {
            result = ((long)mpd.ItsReceiverMacAddress.ItsUlongValue == packet.ItsMacAddress2);
        }
        return result;
    }
    
    /// <summary>
    /// Used for CTS frames. The previous packet is checked first as an RTS sent from the CTS
    /// receiver, and that check returns early, so an RTS match wins. Only if it fails is the next
    /// packet checked as a data frame from the same receiver. In either case the matching frame's
    /// address 1 becomes the CTS transmitter and source.
    /// </summary>
    internal static void ApplyTransmitterFromPackets(ManagedPacketDescriptor packet, int index1, int index2)
    {
        OutPacket packet1 = PacketDescriptorBuilder.GetPacket(index1);
        OutPacket packet2 = PacketDescriptorBuilder.GetPacket(index2);
        bool condition2 = packet1.ItsSuperType == FrameSuperType.Control_Rts && PacketDescriptorBuilder.IsReceiverAddressMatch(packet, packet1);
        if (condition2)
        {
            packet.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)packet1.ItsMacAddress1);
            packet.ItsSourceMacAddress = packet.ItsTransmitterMacAddress;
            return;
        }
        bool condition4 = packet2.ItsType == FrameType.Data && PacketDescriptorBuilder.IsReceiverAddressMatch(packet, packet2);
        if (condition4)
        {
            packet.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)packet2.ItsMacAddress1);
            packet.ItsSourceMacAddress = packet.ItsTransmitterMacAddress;
        }
    }
    
    /// <summary>
    /// Source and destination are set before the switch, so every branch starts from them. When
    /// address 2 was zero, CreateDescriptor left the transmitter Unresolved, so source starts
    /// Unresolved too unless the CTS or ACK inference overwrites it. BSSID and client stay
    /// Unresolved for CTS, ACK and default subtypes.
    /// </summary>
    internal static void MapAddressesForFrameType(ManagedPacketDescriptor packet, int index1, int index2)
    {
        IEEE80211FrameSubtypeEnumeration frameSubType = (IEEE80211FrameSubtypeEnumeration)(int)packet.ItsFrameSubtype;
        IMacAddress itsTransmitterMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsSourceMacAddress = itsTransmitterMacAddress;
        IMacAddress itsReceiverMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsDestinationMacAddress = itsReceiverMacAddress;
        switch (frameSubType)
        {
            // PS-Poll goes from station to access point, so the receiver is the BSSID.
            case IEEE80211FrameSubtypeEnumeration.CtPsPoll:
                {
                    PacketDescriptorBuilder.MapFromDsAddresses(packet);
                    return;
                }
            case IEEE80211FrameSubtypeEnumeration.CtCts:
                {
                    PacketDescriptorBuilder.ApplyTransmitterFromPackets(packet, index1, index2);
                    return;
                }
            case IEEE80211FrameSubtypeEnumeration.CtAck:
                {
                    PacketDescriptorBuilder.ApplyTransmitterFromPacket(packet, index1);
                    return;
                }
            default:
                {
                    PacketDescriptorBuilder.MapSourceAndDestination(packet);
                    return;
                }
        }
    }
    
    /// <summary>
    /// Neither DS flag set: address 3 is the BSSID, and the transmitter serves as source and
    /// client. ItsAddresses is read at slots 1 to 4, as filled by CreateDescriptor.
    /// </summary>
    internal static void SetBssidFromAddress3(ManagedPacketDescriptor packet, Unit unitVar)
    {
        packet.ItsBssidMacAddress = new RalnoVan.WiFi.Models.MacAddress(packet.ItsAddresses[3]);
        packet.ItsSourceMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsDestinationMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsClientMacAddress = packet.ItsSourceMacAddress;
    }
    
    /// <summary>
    /// ToDS only: the receiver is the BSSID, address 3 is the final destination, and the
    /// transmitter is the client.
    /// </summary>
    internal static void SetDestinationFromAddress3(ManagedPacketDescriptor packet, Unit unitVar)
    {
        packet.ItsBssidMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsDestinationMacAddress = new RalnoVan.WiFi.Models.MacAddress(packet.ItsAddresses[3]);
        packet.ItsSourceMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsClientMacAddress = packet.ItsSourceMacAddress;
    }
    
    /// <summary>
    /// FromDS only: the transmitter is the BSSID, address 3 is the original source, and the
    /// receiver is the client.
    /// </summary>
    internal static void SetSourceFromAddress3(ManagedPacketDescriptor packet, Unit unitVar)
    {
        packet.ItsBssidMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsDestinationMacAddress = packet.ItsReceiverMacAddress;
        packet.ItsSourceMacAddress = new RalnoVan.WiFi.Models.MacAddress(packet.ItsAddresses[3]);
        packet.ItsClientMacAddress = packet.ItsReceiverMacAddress;
    }
    
    /// <summary>
    /// Both flags set, the four-address case: address 3 is the destination and address 4 the
    /// source, while the transmitter and receiver give BSSID and client.
    /// </summary>
    internal static void SetDestinationAndSourceFromAddresses(ManagedPacketDescriptor packet, Unit unitVar)
    {
        packet.ItsBssidMacAddress = packet.ItsTransmitterMacAddress;
        packet.ItsDestinationMacAddress = new RalnoVan.WiFi.Models.MacAddress(packet.ItsAddresses[3]);
        packet.ItsSourceMacAddress = new RalnoVan.WiFi.Models.MacAddress(packet.ItsAddresses[4]);
        packet.ItsClientMacAddress = packet.ItsReceiverMacAddress;
    }
    
    /// <summary>
    /// The FromDS flag comes before ToDS in the parameter list, and BuildDescriptor passes them in
    /// that order.
    /// </summary>
    internal static void MapDataFrameAddresses(ManagedPacketDescriptor packet, bool isFromDS, bool isToDS)
    {
        if (isToDS)
        {
            if (isFromDS)
            {
                PacketDescriptorBuilder.SetDestinationAndSourceFromAddresses(packet, null);
                return;
            }
            PacketDescriptorBuilder.SetDestinationFromAddress3(packet, null);
            return;
        }
        else
        {
            if (isFromDS)
            {
                PacketDescriptorBuilder.SetSourceFromAddress3(packet, null);
                return;
            }
            PacketDescriptorBuilder.SetBssidFromAddress3(packet, null);
            return;
        }
    }
    
    /// <summary>
    /// The numeric frame type times 4 is OR-ed with one bit at position subtype + 4. Example: type
    /// 2 and subtype 8 give 8 | (1 &lt;&lt; 12) = 4104. Type values up to 3 use only bits 2 and 3,
    /// so they never overlap the subtype bit.
    /// </summary>
    internal static uint ComputeFrameSupertype(Packet p)
    {
        int index = ((int)(p.ItsSubType)) + 4;
        return (((uint)p.ItsType * 4U) | (1U << index));
    }
    
    /// <summary>
    /// Fills the descriptor from one captured packet. The local itsAirTimeUs is reused as a
    /// temporary for air time, arbitration time and data rate.
    /// </summary>
    internal static ManagedPacketDescriptor CreateDescriptor(OutPacket p)
    {
        ManagedPacketDescriptor packet = new ManagedPacketDescriptor();
        uint itsAirTimeUs = p.ItsAirTimeUs;
        // Microseconds become milliseconds: 1500 µs gives 1.5.
        packet.ItsAirTimeMs = itsAirTimeUs / 1000.0;
        itsAirTimeUs = (uint)p.ItsArbitrationUs;
        packet.ItsArbitrationTimeMs = itsAirTimeUs / 1000.0;
        packet.ItsByteCount = (uint)p.ItsPacketBytes.Length;
        packet.ItsChannel = (uint)p.ItsPlcpChannelNumber;
        itsAirTimeUs = (uint)p.ItsDataRateBps;
        // Bits per second become megabits per second: 54,000,000 gives 54.0.
        packet.ItsDataRate = itsAirTimeUs / 1000.0 / 1000.0;
        packet.ItsDuration = p.ItsDuration;
        packet.ItsFrameType = (uint)p.ItsType;
        // The raw subtype is stored times 16 (subtype 8 gives 128), which is the form
        // MapAddressesBySubtype and MapAddressesForFrameType cast back to the enum.
        packet.ItsFrameSubtype = (uint)p.ItsSubType * 16U;
        packet.ItsFrameSupertype = PacketDescriptorBuilder.ComputeFrameSupertype(p);
        packet.ItsMicroseconds = p.ItsTimestampInUs;
        // One DateTime tick is 100 ns, so microseconds times 10 gives ticks: 1,000,000 µs is
        // 10,000,000 ticks, one second after Epoch. The value is built as UTC, then converted to
        // local time.
        long ticks = packet.ItsMicroseconds * 10L;
        DateTime dateTime = new DateTime(ticks + PacketDescriptorBuilder.Epoch.Ticks, DateTimeKind.Utc);
        packet.ItsTimeStamp = dateTime.ToLocalTime();
        packet.ItsPacketCount = (uint)p.ItsId;
        packet.ItsPhyType = (RalnoVan.WiFi.Enums.PhyTypeEnum)p.ItsPhyType;
        // The low 8 bits are reinterpreted as signed: 0xC4 (196) becomes -60.
        packet.ItsRssi = (sbyte)(p.ItsRssi & 255);
        packet.ItsRetryFlag = p.ItsRetryFlag;
        packet.ItsReceiverMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)p.ItsMacAddress1);
        // ProblemFlags is 0 for valid packets and 1 otherwise. The address-matching methods and
        // both valid filters reject nonzero values.
        if (p.ItsValidFlag)
        {
            byte b = 0;
            packet.ItsProblemFlags = b;
        }
        else
        {
            byte b = 1;
            packet.ItsProblemFlags = b;
        }
        // Only a positive address 2 counts as a transmitter. Zero, and any value whose top bit
        // makes the long negative, leave it Unresolved.
        bool gt4 = p.ItsMacAddress2 > 0L;
        if (gt4)
        {
            long itsMacAddress2 = p.ItsMacAddress2;
            packet.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)itsMacAddress2);
        }
        else
        {
            packet.ItsTransmitterMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        }
        // The role addresses start as Unresolved so that later mapping steps and the unresolved
        // filters can tell which ones were never assigned.
        packet.ItsBssidMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        packet.ItsClientMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        packet.ItsSourceMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        packet.ItsDestinationMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        // The four raw addresses are kept in slots 1 to 4, so the data-frame setters can read
        // addresses 3 and 4 by their frame position.
        packet.ItsAddresses[1] = (ulong)p.ItsMacAddress1;
        packet.ItsAddresses[2] = (ulong)p.ItsMacAddress2;
        packet.ItsAddresses[3] = (ulong)p.ItsMacAddress3;
        packet.ItsAddresses[4] = (ulong)p.ItsMacAddress4;
        return packet;
    }
    
    /// <summary>
    /// Frame types other than management, control and data keep all four role addresses Unresolved.
    /// Control frames pass the indices of their previous and next packets on the same channel, used
    /// for CTS and ACK inference.
    /// </summary>
    internal static ManagedPacketDescriptor BuildDescriptor(OutPacket p)
    {
        ManagedPacketDescriptor packet = PacketDescriptorBuilder.CreateDescriptor(p);
        switch (p.ItsType)
        {
            case FrameType.Management:
                {
                    PacketDescriptorBuilder.MapAddressesBySubtype(packet);
                    break;
                }
            case FrameType.Control:
                {
                    PacketDescriptorBuilder.MapAddressesForFrameType(packet, p.ItsPrevOnChannelIndex, p.ItsNextOnChannelIndex);
                    break;
                }
            case FrameType.Data:
                {
                    PacketDescriptorBuilder.MapDataFrameAddresses(packet, p.ItsFromDsFlag, p.ItsToDsFlag);
                    break;
                }
        }
        // Increments the Sequence field directly with Interlocked, so concurrent builds each count
        // exactly once.
        System.Threading.Interlocked.Increment(ref PacketGlobals.Sequence);
        return packet;
    }

    internal class BuildDescriptorAsyncFunc : FSharpFunc<Unit, FSharpAsync<ManagedPacketDescriptor>>
    {
        
        public OutPacket packet;
        
        internal BuildDescriptorAsyncFunc(OutPacket packet)
        {
            this.packet = packet;
        }
        
        /// <summary>
        /// The whole build runs synchronously when the async starts, and Return wraps the finished
        /// descriptor.
        /// </summary>
        public override FSharpAsync<ManagedPacketDescriptor> Invoke(Unit unitVar)
        {
            ManagedPacketDescriptor result = PacketDescriptorBuilder.BuildDescriptor(this.packet);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<ManagedPacketDescriptor>(result);
        }
    }

    /// <summary>
    /// Delay postpones the build until the async is run, and each run builds a new descriptor from
    /// the same captured packet.
    /// </summary>
    internal static FSharpAsync<ManagedPacketDescriptor> BuildDescriptorAsync(OutPacket packet)
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ManagedPacketDescriptor>(new BuildDescriptorAsyncFunc(packet));
    }
    
    /// <summary>
    /// F# List.filter returns a new list holding the same descriptors, so setters applied to it
    /// affect the originals in packets.
    /// </summary>
    internal static FSharpList<ManagedPacketDescriptor> FilterUnresolvedBssid(FSharpList<ManagedPacketDescriptor> packets, Unit unitVar)
    {
        return ListModule.Filter<ManagedPacketDescriptor>(new BssidUnresolvedFilter(), packets);
    }
    
    internal static FSharpList<ManagedPacketDescriptor> FilterUnresolvedClient(FSharpList<ManagedPacketDescriptor> packets, Unit unitVar)
    {
        return ListModule.Filter<ManagedPacketDescriptor>(new ClientUnresolvedFilter(), packets);
    }
    
    /// <summary>
    /// Wraps a filter and a setter so that one call filters a list and applies the setter to each
    /// survivor.
    /// </summary>
    internal static FSharpFunc<FSharpList<T>, Unit> CreateFilteredSetter<T>(FSharpFunc<T, bool> filterFunction, FSharpFunc<T, Unit> setFunction)
    {
        return new FilterAndSetAction<T>(filterFunction, setFunction);
    }
    
    /// <summary>
    /// Both address sets are built once from the whole list before any pass, so addresses resolved
    /// during the passes never join them. Each pass refilters for still-unresolved descriptors.
    /// Pass 2 therefore skips those fixed in pass 1, so a transmitter that is a known BSSID wins
    /// over a receiver that is one. Passes 1 and 2 also set the client, which leaves fewer for
    /// passes 3 and 4. ProcessedCount runs from 0 to 4, one per pass.
    /// </summary>
    internal static void ApplyAddressFilters(FSharpList<ManagedPacketDescriptor> packets)
    {
        PacketDescriptorBuilder.ProcessingPhase = 4;
        PacketDescriptorBuilder.ProcessedCount = 0;
        FSharpFunc<ManagedPacketDescriptor, bool> bssidValidFilter = new BssidValidFilter();
        FSharpFunc<ManagedPacketDescriptor, bool> clientValidFilter = new ClientValidFilter();
        FSharpFunc<ManagedPacketDescriptor, ulong> bssidSelector = new BssidSelector();
        FSharpFunc<ManagedPacketDescriptor, ulong> clientSelector = new ClientSelector();
        FSharpList<ManagedPacketDescriptor> fSharpList = ListModule.Filter<ManagedPacketDescriptor>(bssidValidFilter, packets);
        FSharpList<ulong> bssidValues = ListModule.Map<ManagedPacketDescriptor, ulong>(bssidSelector, fSharpList);
        FSharpSet<ulong> bssidList = SetModule.OfList<ulong>(bssidValues);
        FSharpList<ManagedPacketDescriptor> fSharpList2 = ListModule.Filter<ManagedPacketDescriptor>(clientValidFilter, packets);
        FSharpList<ulong> clientValues = ListModule.Map<ManagedPacketDescriptor, ulong>(clientSelector, fSharpList2);
        FSharpSet<ulong> clientList = SetModule.OfList<ulong>(clientValues);
        FSharpFunc<ManagedPacketDescriptor, Unit> toDsSetter = new ToDsAddressSetter();
        FSharpFunc<ManagedPacketDescriptor, Unit> fromDsSetter = new FromDsAddressSetter();
        FSharpFunc<ManagedPacketDescriptor, Unit> clientFromTransmitterSetter = new ClientFromTransmitterSetter();
        FSharpFunc<ManagedPacketDescriptor, Unit> clientFromReceiverSetter = new ClientFromReceiverSetter();
        FSharpFunc<ManagedPacketDescriptor, bool> transmitterInBssidSet = new TransmitterInBssidSetFilter(bssidList);
        FSharpFunc<ManagedPacketDescriptor, bool> receiverInBssidSet = new ReceiverInBssidSetFilter(bssidList);
        FSharpFunc<ManagedPacketDescriptor, bool> transmitterInClientSet = new TransmitterInClientSetFilter(clientList);
        FSharpFunc<ManagedPacketDescriptor, bool> receiverInClientSet = new ReceiverInClientSetFilter(clientList);
        FSharpList<ManagedPacketDescriptor> collection = PacketDescriptorBuilder.FilterUnresolvedBssid(packets, null);
        FSharpFunc<FSharpList<ManagedPacketDescriptor>, Unit> setFunction = PacketDescriptorBuilder.CreateFilteredSetter<ManagedPacketDescriptor>(transmitterInBssidSet, toDsSetter);
        setFunction.Invoke(collection);
        collection = PacketDescriptorBuilder.FilterUnresolvedBssid(packets, null);
        setFunction = PacketDescriptorBuilder.CreateFilteredSetter<ManagedPacketDescriptor>(receiverInBssidSet, fromDsSetter);
        setFunction.Invoke(collection);
        collection = PacketDescriptorBuilder.FilterUnresolvedClient(packets, null);
        setFunction = PacketDescriptorBuilder.CreateFilteredSetter<ManagedPacketDescriptor>(transmitterInClientSet, clientFromTransmitterSetter);
        setFunction.Invoke(collection);
        collection = PacketDescriptorBuilder.FilterUnresolvedClient(packets, null);
        setFunction = PacketDescriptorBuilder.CreateFilteredSetter<ManagedPacketDescriptor>(receiverInClientSet, clientFromReceiverSetter);
        setFunction.Invoke(collection);
    }

    /// <summary>
    /// Matches by object.Equals against a new Unresolved() value, so it depends on MacAddress
    /// equality treating two Unresolved values as equal.
    /// </summary>
    internal class BssidUnresolvedFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        internal BssidUnresolvedFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor mpd)
        {
            return object.Equals(mpd.ItsBssidMacAddress, RalnoVan.WiFi.Models.MacAddress.Unresolved());
        }
    }

    internal class ClientUnresolvedFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        internal ClientUnresolvedFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor mpd)
        {
            return object.Equals(mpd.ItsClientMacAddress, RalnoVan.WiFi.Models.MacAddress.Unresolved());
        }
    }

    /// <summary>
    /// Rejects null, zero, values at or above Unresolved's numeric value, and flagged descriptors.
    /// The BSSID set therefore holds only real addresses from valid packets.
    /// </summary>
    internal class BssidValidFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        internal BssidValidFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor pd)
        {
            IMacAddress bssid = pd.ItsBssidMacAddress;
            if (bssid == null || pd.ItsBssidMacAddress.ItsUlongValue == 0UL)
            {
                return false;
            }
            if (pd.ItsBssidMacAddress.ItsUlongValue >= RalnoVan.WiFi.Models.MacAddress.Unresolved().ItsUlongValue)
            {
                return false;
            }
            return pd.ItsProblemFlags == 0;
        }
    }

    /// <summary>
    /// The same checks as BssidValidFilter, applied to the client address to build the client set.
    /// </summary>
    internal class ClientValidFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        internal ClientValidFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor pd)
        {
            IMacAddress client = pd.ItsClientMacAddress;
            if (client == null || pd.ItsClientMacAddress.ItsUlongValue == 0UL)
            {
                return false;
            }
            if (pd.ItsClientMacAddress.ItsUlongValue >= RalnoVan.WiFi.Models.MacAddress.Unresolved().ItsUlongValue)
            {
                return false;
            }
            return pd.ItsProblemFlags == 0;
        }
    }

    /// <summary>
    /// Only called on lists already passed through BssidValidFilter, so the BSSID it reads is
    /// non-null.
    /// </summary>
    internal class BssidSelector : FSharpFunc<ManagedPacketDescriptor, ulong>
    {
        internal BssidSelector()
        {
        }

        public override ulong Invoke(ManagedPacketDescriptor pd)
        {
            return pd.ItsBssidMacAddress.ItsUlongValue;
        }
    }

    internal class ClientSelector : FSharpFunc<ManagedPacketDescriptor, ulong>
    {
        internal ClientSelector()
        {
        }

        public override ulong Invoke(ManagedPacketDescriptor pd)
        {
            return pd.ItsClientMacAddress.ItsUlongValue;
        }
    }

    /// <summary>
    /// Applies the same role assignment as MapToDsAddresses, but leaves source and destination as
    /// they were.
    /// </summary>
    internal class ToDsAddressSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        internal ToDsAddressSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsBssidMacAddress = packetDescriptor.ItsTransmitterMacAddress;
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsReceiverMacAddress;
            return null;
        }
    }

    /// <summary>
    /// The reverse of ToDsAddressSetter: the receiver becomes the BSSID and the transmitter the
    /// client.
    /// </summary>
    internal class FromDsAddressSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        internal FromDsAddressSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsBssidMacAddress = packetDescriptor.ItsReceiverMacAddress;
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsTransmitterMacAddress;
            return null;
        }
    }

    /// <summary>
    /// Sets only the client; the BSSID stays as it was.
    /// </summary>
    internal class ClientFromTransmitterSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        internal ClientFromTransmitterSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsTransmitterMacAddress;
            return null;
        }
    }

    internal class ClientFromReceiverSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        internal ClientFromReceiverSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsReceiverMacAddress;
            return null;
        }
    }

    /// <summary>
    /// An FSharpSet lookup, logarithmic in the set size. The set is captured when the filter is
    /// built, before any pass runs.
    /// </summary>
    internal class TransmitterInBssidSetFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> bssidList;

        internal TransmitterInBssidSetFilter(FSharpSet<ulong> bssidList)
        {
            this.bssidList = bssidList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return SetModule.Contains<ulong>(descriptor.ItsTransmitterMacAddress.ItsUlongValue, this.bssidList);
        }
    }

    internal class ReceiverInBssidSetFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> bssidList;

        internal ReceiverInBssidSetFilter(FSharpSet<ulong> bssidList)
        {
            this.bssidList = bssidList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return SetModule.Contains<ulong>(descriptor.ItsReceiverMacAddress.ItsUlongValue, this.bssidList);
        }
    }

    internal class TransmitterInClientSetFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> clientList;

        internal TransmitterInClientSetFilter(FSharpSet<ulong> clientList)
        {
            this.clientList = clientList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return SetModule.Contains<ulong>(descriptor.ItsTransmitterMacAddress.ItsUlongValue, this.clientList);
        }
    }

    internal class ReceiverInClientSetFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> clientList;

        internal ReceiverInClientSetFilter(FSharpSet<ulong> clientList)
        {
            this.clientList = clientList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return SetModule.Contains<ulong>(descriptor.ItsReceiverMacAddress.ItsUlongValue, this.clientList);
        }
    }

    /// <summary>
    /// Each Invoke filters, applies the setter to every match, then bumps ProcessedCount by one,
    /// even when the list is empty or nothing matches.
    /// </summary>
    internal class FilterAndSetAction<T> : FSharpFunc<FSharpList<T>, Unit>
    {
        public FSharpFunc<T, bool> filterFunction;

        public FSharpFunc<T, Unit> setFunction;

        internal FilterAndSetAction(FSharpFunc<T, bool> filterFunction, FSharpFunc<T, Unit> setFunction)
        {
            this.filterFunction = filterFunction;
            this.setFunction = setFunction;
        }

        public override Unit Invoke(FSharpList<T> coll)
        {
            ListModule.Iterate<T>(this.setFunction, ListModule.Filter<T>(this.filterFunction, coll));
            PacketDescriptorBuilder.ProcessedCount = PacketDescriptorBuilder.ProcessedCount + 1;
            return null;
        }
    }
    
    internal class ApplyAddressFiltersWorkflow : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        
        public FSharpList<ManagedPacketDescriptor> collection;
        
        internal ApplyAddressFiltersWorkflow(FSharpList<ManagedPacketDescriptor> collection)
        {
            this.collection = collection;
        }
        
        /// <summary>
        /// The filters run synchronously inside the async body, and Zero completes it with no
        /// result.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            PacketDescriptorBuilder.ApplyAddressFilters(this.collection);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    internal static FSharpAsync<Unit> ApplyAddressFiltersAsync(FSharpList<ManagedPacketDescriptor> packets)
    {
        // Delay means nothing runs until the returned async is started.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new ApplyAddressFiltersWorkflow(packets));
    }
    
    internal static Task<Unit> ApplyAddressFiltersTask(FSharpList<ManagedPacketDescriptor> packets)
    {
        FSharpAsync<Unit> computation = PacketDescriptorBuilder.ApplyAddressFiltersAsync(packets);
        // Null arguments are treated as F# None, so the task uses default creation options and no
        // cancellation token, and it starts at once.
        return FSharpAsync.StartAsTask<Unit>(computation, null, null);
    }
}
