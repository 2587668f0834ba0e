using RalnoVan.WiFi.Models;

namespace ParserLibWrapper
{
    public partial class MacAddressWrapper
    {
        public MacAddressWrapper(ulong value)
        {
            _uLongValue = value;
            _bytes = new MacAddress(value).ItsBytes;
            _macAddressType = new MacAddress(value).ItsType;
        }
    }
}
