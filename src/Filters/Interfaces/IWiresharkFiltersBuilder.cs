namespace Filters.Interfaces
{
    /// <summary>
    /// Builds wireshark filters for the loaded packet collection.
    /// </summary>
    public interface IWiresharkFiltersBuilder
    {
        /// <summary>
        /// Each method returns its filter as a separate string.
        /// </summary>
        string BuildPrimaryFilter();
        string BuildSubframeFilter();
        string BuildInvalidFilter();
        string BuildTimeFilter();
    }
}
