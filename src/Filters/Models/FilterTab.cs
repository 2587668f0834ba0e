namespace Filters.Models
{
    /// <summary>One tab of the filters view: a name and the view model it shows.</summary>
    public class FilterTab : ITabElement
    {
        public FilterTab(object tag, object content)
        {
            ItsTag = tag;
            ItsContent = content;
        }

        /// <summary>
        /// SearchTabByTag finds a tab by Equals on this tag. The content cannot change once the tab
        /// is made.
        /// </summary>
        public object ItsTag { get; set; }
        public object ItsContent { get; }
    }
}
