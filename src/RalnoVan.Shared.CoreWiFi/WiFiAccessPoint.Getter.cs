/*
 * Sets ChannelConverter, once for the type, to return each channel unchanged.
 */
namespace RalnoVan.Shared.CoreWiFi
{
    public partial class WiFiAccessPoint
    {
        static WiFiAccessPoint() { ChannelConverter = channel => channel; }
    }
}
