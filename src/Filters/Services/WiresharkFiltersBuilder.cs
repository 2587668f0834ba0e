/*
 * Exported through MEF as IWiresharkFiltersBuilder, this class gets the packet collection
 * container and both filter view models through field imports, so those fields are set only after
 * composition and are still null inside the constructor.
 */
namespace Filters.Services
{
    using Filters.Interfaces;
    using Filters.ViewModels;
    using PacketModel.Interfaces;
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Utility class to parse our internal captured packets data into Wireshark filters.
    /// </summary>
    [Export(typeof(IWiresharkFiltersBuilder))]
    internal partial class WiresharkFiltersBuilder : IWiresharkFiltersBuilder
    {
        /// <summary>
        /// In the 802.11 frame type field, the value 2 marks data frames.
        /// </summary>
        private const int DataFrameType = 2;
        private const int MaxSubtype = 15;
        /// <summary>
        /// A 4-bit subtype field can hold 0 through 15, which is 2^4 - 1, the value of MaxSubtype.
        /// </summary>
        private const int SubtypeBits = 4;
        private const int MaxPacketLength = 65536;
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [Import]
        private IPacketCollectionContainer packetCollectionContainer;

        [Import]
        private SubframeFilterViewModel subframeFilterViewModel;

        [Import]
        private PrimaryFiltersViewModel primaryFiltersViewModel;
    }
}
