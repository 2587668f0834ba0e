/*
 * Gives BssidDescriptor and PacketDescriptor constructors that fill the fields they set with
 * placeholder records and empty arrays instead of null.
 */
using PacketData.Model.Enum;

namespace PacketData.Model
{
    public partial class BssidDescriptor
    {
        public BssidDescriptor(ulong bssid)
        {
            this.bssid = bssid;
            this.essid = string.Empty;
            this.parsedInfo = BeaconInfo.Empty;
            this.rawInformationElements = new byte[0];
        }
    }

    public partial class PacketDescriptor
    {
        /// <summary>A descriptor that starts from the default records.</summary>
        public PacketDescriptor()
        {
            // parsePcapPacketHeader returns a descriptor built this way when fewer than 16 bytes
            // remain.
            this.macAddresses = PacketDefaults.DefaultMacAddresses;
            this.sequenceControl = PacketDefaults.DefaultSequenceControl;
            this.blockAckControl = PacketDefaults.DefaultBlockAckControl;
            this.frameControlFlags = PacketDefaults.DefaultFrameControlFlags;
            this.plcpInfo = PacketDefaults.DefaultPlcpInfo;
            this.packetNavigation = PacketDefaults.DefaultPacketNavigation;
            this.frameType = FrameType.Reserved;
            this.frameSubType = FrameSubType.None;
            this.frameSuperType = FrameSuperType.None;
            this.phyType = PhyType.Unknown;
            // A new descriptor starts valid; validateFcs later sets IsValid from the radio header
            // and the FCS check.
            this.isValid = true;
            this.packetBytes = new byte[0];
            // A zero BSSID, carrying BeaconInfo.Empty and no information elements.
            this.bssidDescriptor = new BssidDescriptor(0UL);
        }
    }
}
