/*
 * Enumerates observation kinds: Issue is 0, Table 1 and Solution 2.
 */
namespace RalnoVan.Analyzer.Models
{
    public enum ObservationType
    {
        Issue = 0,
        Table,
        Solution
    }
}
