/*
 * Byte-sized frame subtype codes; the sixteen values 0 through 15 fit in four bits, and two of
 * them are reserved placeholders.
 */
namespace Compression
{
    internal enum FrameSubtype : byte
    {
        AssociationRequest = 0,
        AssociationResponse = 1,
        ReassociationRequest = 2,
        ReassociationResponse = 3,
        ProbeRequestSubtype = 4,
        ProbeResponseSubtype = 5,
        TimingAdvertisement = 6,
        ReservedSeven = 7,
        BeaconSubtype = 8,
        Atim = 9,
        Disassociation = 10,
        AuthenticationSubtype = 11,
        DeauthenticationSubtype = 12,
        Action = 13,
        ActionNoAck = 14,
        ReservedFifteen = 15,
        /// <summary>
        /// Control sits at 16, just above the four-bit range.
        /// </summary>
        Control = 16
    }
}
