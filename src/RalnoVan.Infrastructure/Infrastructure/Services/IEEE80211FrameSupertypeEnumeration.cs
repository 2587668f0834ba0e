/*
 * Gives each 802.11 type and subtype pair one int value: the type times four sets bits 2 and 3,
 * and the subtype sets one bit from bit 4 up. Management, control and data frames with the same
 * subtype therefore share the subtype bit and differ only in the type bits.
 */
namespace Infrastructure.Services
{
    /// <summary>
    /// A frame's type and subtype in one value, as the post-processor computes it:
    /// (type × 4) | (1 &lt;&lt; (subtype + 4)). Bad marks a frame that could not be classified.
    /// </summary>
    public enum IEEE80211FrameSupertypeEnumeration
    {
        /// <summary>
        /// Uses only bits 0 and 1, which no other member sets, so it can never equal a classified
        /// frame's value.
        /// </summary>
        Bad = 3,
        AssociationRequest = (0 << 2) | (1 << (0 + 4)),
        AssociationResponse = (0 << 2) | (1 << (1 + 4)),
        ReassociationRequest = (0 << 2) | (1 << (2 + 4)),
        ReassociationResponse = (0 << 2) | (1 << (3 + 4)),
        ProbeRequest = (0 << 2) | (1 << (4 + 4)),
        ProbeResponse = (0 << 2) | (1 << (5 + 4)),
        ManagementReserved6 = (0 << 2) | (1 << (6 + 4)),
        ManagementReserved7 = (0 << 2) | (1 << (7 + 4)),
        /// <summary>
        /// Subtype 8 with type 0 gives 1 &lt;&lt; 12 = 4096.
        /// </summary>
        Beacon = (0 << 2) | (1 << (8 + 4)),
        Atim = (0 << 2) | (1 << (9 + 4)),
        Disassociation = (0 << 2) | (1 << (10 + 4)),
        Authentication = (0 << 2) | (1 << (11 + 4)),
        Deauthentication = (0 << 2) | (1 << (12 + 4)),
        Action = (0 << 2) | (1 << (13 + 4)),
        ActionNoAck = (0 << 2) | (1 << (14 + 4)),
        ManagementReserved15 = (0 << 2) | (1 << (15 + 4)),
        /// <summary>
        /// Control subtypes below 7 have no member here.
        /// </summary>
        ControlWrapper = (1 << 2) | (1 << (7 + 4)),
        BlockAckRequest = (1 << 2) | (1 << (8 + 4)),
        BlockAck = (1 << 2) | (1 << (9 + 4)),
        PsPoll = (1 << 2) | (1 << (10 + 4)),
        Rts = (1 << 2) | (1 << (11 + 4)),
        Cts = (1 << 2) | (1 << (12 + 4)),
        Ack = (1 << 2) | (1 << (13 + 4)),
        CfEnd = (1 << 2) | (1 << (14 + 4)),
        CfEndCfAck = (1 << 2) | (1 << (15 + 4)),
        Data = (2 << 2) | (1 << (0 + 4)),
        DataCfAck = (2 << 2) | (1 << (1 + 4)),
        DataCfPoll = (2 << 2) | (1 << (2 + 4)),
        DataCfAckCfPoll = (2 << 2) | (1 << (3 + 4)),
        Null = (2 << 2) | (1 << (4 + 4)),
        CfAck = (2 << 2) | (1 << (5 + 4)),
        CfPoll = (2 << 2) | (1 << (6 + 4)),
        CfAckCfPoll = (2 << 2) | (1 << (7 + 4)),
        /// <summary>
        /// Subtype 8 with type 2 gives 8 | 4096 = 4104, differing from Beacon's 4096 only in the
        /// type bits.
        /// </summary>
        QosData = (2 << 2) | (1 << (8 + 4)),
        QosDataCfAck = (2 << 2) | (1 << (9 + 4)),
        QosDataCfPoll = (2 << 2) | (1 << (10 + 4)),
        QosDataCfAckCfPoll = (2 << 2) | (1 << (11 + 4)),
        QosNull = (2 << 2) | (1 << (12 + 4)),
        QosReserved13 = (2 << 2) | (1 << (13 + 4)),
        QosCfPoll = (2 << 2) | (1 << (14 + 4)),
        /// <summary>
        /// The largest value, 8 | (1 &lt;&lt; 19) = 524296, still fits in an int.
        /// </summary>
        QosCfAckCfPoll = (2 << 2) | (1 << (15 + 4)),
    }
}
