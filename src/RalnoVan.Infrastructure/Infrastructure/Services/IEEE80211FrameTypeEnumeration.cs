/*
 * Numbers the management, control and data frame types 0, 1 and 2.
 */
namespace Infrastructure.Services
{
    /// <summary>The 802.11 frame types.</summary>
    public enum IEEE80211FrameTypeEnumeration
    {
        Management = 0,
        Control = 1,
        Data = 2,
    }
}
