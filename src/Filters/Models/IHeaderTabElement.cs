namespace Filters.Models
{
    /// <summary>A tab element that heads the filter tabs (the treepie breadcrumb).</summary>
    public interface IHeaderTabElement : ITabElement
    {
    }
}
