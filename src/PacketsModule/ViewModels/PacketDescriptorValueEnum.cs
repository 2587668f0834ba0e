/*
 * Names the packet values a descriptor-based view can ask for: timing, addresses, signal strength,
 * retry and invalid flags with inverted forms, rate, channel, bytes, vendors, colors and an alias.
 */
using ParserLibInterface;

namespace PacketsModule.ViewModels
{
    public enum PacketDescriptorValueEnum
    {
        RowNumber,
        TimeDelta,
        TimeStamp,
        Ssid,
        Client,
        Bssid,
        ReceiverAddress,
        TransmitterAddress,
        SourceAddress,
        DestinationAddress,
        Rssi,
        Retry,
        RetryInverted,
        SubframeType,
        DataRate,
        Channel,
        PacketBytes,
        BssidVendor,
        ClientVendor,
        Invalid,
        InvalidInverted,
        DataRateColor,
        SubframeTypeColor,
        ApAlias,
    }
}
