/*
 * Stores a MAC address as its number, along with the bytes and address type that MacAddress
 * derives from it.
 */
using RalnoVan.WiFi.Models;

namespace ParserLibWrapper
{
    public partial class MacAddressWrapper
    {
        public MacAddressWrapper(ulong value)
        {
            _uLongValue = value;
            var address = new MacAddress(value);
            _bytes = address.ItsBytes;
            _macAddressType = address.ItsType;
        }
    }
}
