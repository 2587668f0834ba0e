namespace Infrastructure.Services
{
    /// <summary>
    /// 802.11 frame subtypes as the descriptors carry them (subtype × 16); Cm are management
    /// subtypes, Ct control subtypes.
    /// </summary>
    public enum IEEE80211FrameSubtypeEnumeration
    {
        /// <summary>
        /// Example: CmBeacon is 8 &lt;&lt; 4 = 128.
        /// </summary>
        CmAssociationRequest = 0 << 4,
        CmAssociationResponse = 1 << 4,
        CmReassociationRequest = 2 << 4,
        CmReassociationResponse = 3 << 4,
        CmProbeRequest = 4 << 4,
        CmProbeResponse = 5 << 4,
        CmReserved6 = 6 << 4,
        CmReserved7 = 7 << 4,
        CmBeacon = 8 << 4,
        CmATIM = 9 << 4,
        CmDisassociation = 10 << 4,
        CmAuthentication = 11 << 4,
        CmDeauthentication = 12 << 4,
        CmAction = 13 << 4,
        CmActionNoAck = 14 << 4,
        CmReserved15 = 15 << 4,
        /// <summary>
        /// Ct values equal Cm values (10, 12 and 13 × 16), so the value can't tell PS-Poll from
        /// Disassociation; check the frame type first.
        /// </summary>
        CtPsPoll = 10 << 4,
        CtCts = 12 << 4,
        CtAck = 13 << 4,
    }
}
