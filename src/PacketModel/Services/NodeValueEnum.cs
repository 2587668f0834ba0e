/*
 * Keys for values a tree node can report; many come in pairs, an UnFormatted raw value and a
 * Formatted one, alongside counts, channels, images and aliases.
 */
namespace PacketModel.Services
{
    public enum NodeValueEnum
    {
        Bytes,
        PacketCount,
        UnFormattedTime,
        FormattedTime,
        UnFormattedMinimumDataRate,
        FormattedMinimumDataRate,
        UnFormattedEffectiveDataRate,
        FormattedEffectiveDataRate,
        UnFormattedRetryRate,
        FormattedRetryRate,
        Image,
        ChildrenCount,
        GrandChildrenCount,
        Channel,
        FormattedInvalidPacketsPercentage,
        FormattedChannels,
        DataRatesDictionary,
        SsidList,
        GreatGrandChildrenCount,
        ApAlias
    }
}
