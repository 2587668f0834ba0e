/*
 * Builds subframe filters in two forms from the same enumeration: packet predicates for filtering
 * inside the app and Wireshark display-filter text for export. A supertype value packs its frame
 * type together with a one-hot subtype bit, and TypeAndSubtype unpacks them. NamedSubframes
 * decides which subframes count as "other" for each frame type, in both forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FilterProps;
using Infrastructure.Services;
using ParserLibInterface;

namespace Filters.Services
{
    static partial class SubframeFiltersFactory
    {
        /// <summary>The subframes the subframe filter view names one by one; the rest of each type are its "other".</summary>
        internal static readonly Dictionary<IEEE80211FrameTypeEnumeration, IEEE80211FrameSupertypeEnumeration[]> NamedSubframes =
            new Dictionary<IEEE80211FrameTypeEnumeration, IEEE80211FrameSupertypeEnumeration[]>
            {
                [IEEE80211FrameTypeEnumeration.Management] = new[]
                {
                    IEEE80211FrameSupertypeEnumeration.Beacon, IEEE80211FrameSupertypeEnumeration.ProbeRequest, IEEE80211FrameSupertypeEnumeration.ProbeResponse,
                    IEEE80211FrameSupertypeEnumeration.Authentication, IEEE80211FrameSupertypeEnumeration.Deauthentication, IEEE80211FrameSupertypeEnumeration.AssociationRequest,
                    IEEE80211FrameSupertypeEnumeration.AssociationResponse, IEEE80211FrameSupertypeEnumeration.Disassociation, IEEE80211FrameSupertypeEnumeration.Action,
                },
                [IEEE80211FrameTypeEnumeration.Control] = new[]
                {
                    IEEE80211FrameSupertypeEnumeration.Rts, IEEE80211FrameSupertypeEnumeration.Cts, IEEE80211FrameSupertypeEnumeration.Ack,
                    IEEE80211FrameSupertypeEnumeration.BlockAck, IEEE80211FrameSupertypeEnumeration.BlockAckRequest, IEEE80211FrameSupertypeEnumeration.PsPoll,
                },
                [IEEE80211FrameTypeEnumeration.Data] = new[]
                {
                    IEEE80211FrameSupertypeEnumeration.Data, IEEE80211FrameSupertypeEnumeration.Null, IEEE80211FrameSupertypeEnumeration.QosData, IEEE80211FrameSupertypeEnumeration.QosNull,
                },
            };

        /// <summary>
        /// Set before any member runs; WiresharkFilter puts it at the front of each subframe
        /// clause.
        /// </summary>
        static SubframeFiltersFactory()
        {
            baseFilter = "wlan.fc.type_subtype";
        }

        /// <summary>The frame type and subtype of a supertype: (type × 4) | (1 &lt;&lt; (subtype + 4)).</summary>
        internal static Tuple<int, int> TypeAndSubtype(IEEE80211FrameSupertypeEnumeration type)
        {
            int value = (int)type;
            int subtype = 0;
            // Finds the lowest set bit from bit 4 up to bit 19; when none is set the loop ends at
            // 16.
            while (subtype < 16 && (value & (1 << (subtype + 4))) == 0)
                subtype++;
            // The type is bits 2 and 3 of the low nibble. Example: 0x1008 gives type 8 >> 2 = 2
            // and, with bit 12 set, subtype 8.
            return Tuple.Create((value & 0xF) >> 2, subtype);
        }

        internal static BinaryFilterExpression<IPacketDescriptor> Create(IEEE80211FrameSupertypeEnumeration type) =>
            new BinaryFilterExpression<IPacketDescriptor>(p => p.ItsFrameSupertype == (uint)type);

        internal static BinaryFilterExpression<IPacketDescriptor> CreateOthers(IEEE80211FrameTypeEnumeration frameType)
        {
            // The named set is built once per call and held by the predicate, which matches
            // packets of this frame type whose supertype is none of the named ones.
            var named = new HashSet<uint>(NamedSubframes[frameType].Select(t => (uint)t));
            return new BinaryFilterExpression<IPacketDescriptor>(p => p.ItsFrameType == (uint)frameType && !named.Contains(p.ItsFrameSupertype));
        }

        /// <summary>The Wireshark display filter for one subframe.</summary>
        internal static string WiresharkFilter(IEEE80211FrameSupertypeEnumeration type)
        {
            var typeAndSubtype = TypeAndSubtype(type);
            // Puts the type above the subtype's four bits and prints four hex digits: type 2 with
            // subtype 8 gives "== 0x0028".
            return $"{baseFilter} == 0x{(typeAndSubtype.Item1 << 4) | typeAndSubtype.Item2:x4}";
        }

        /// <summary>The Wireshark display filter for the subframes of a type that are not named.</summary>
        internal static string WiresharkOthersFilter(IEEE80211FrameTypeEnumeration frameType) =>
            $"(wlan.fc.type == {(int)frameType}" + string.Concat(NamedSubframes[frameType].Select(t => " && !(" + WiresharkFilter(t) + ")")) + ")";
    }
}
