/*
 * Sets ChannelConverter, once for the type, to return each channel unchanged.
 */
namespace RalnoVan.Shared.CoreWiFi
{
    public partial class WiFiClient
    {
        static WiFiClient() { ChannelConverter = channel => channel; }
    }
}
