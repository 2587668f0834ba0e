namespace RalnoVan.Shared.CoreWiFi
{
    public partial class WiFiAccessPoint
    {
        static WiFiAccessPoint() { Getter = channel => channel; }
    }

    public partial class WiFiClient
    {
        static WiFiClient() { Getter = channel => channel; }
    }
}
