namespace Filters.Models
{
	/// <summary>
	/// Types that implement this interface inform
	/// the FiltersView of filter tabs to show and hide.
	/// </summary>
	public interface IFilterTabHandler
	{
		/// <summary>
		/// Adds a tab.
		/// </summary>
		/// <param name="tabElement">Tab element to add.</param>
		void AddTab(ITabElement tabElement);

		/// <summary>
		/// Removes a tab.
		/// </summary>
		/// <param name="tabElement">Tab element to remove.</param>
		void RemoveTab(ITabElement tabElement);

		/// <summary>
		/// Inserts a tab at the provided index.
		/// </summary>
		/// <param name="index">Index to insert the element.</param>
		/// <param name="tabElement">Tab element to insert.</param>
		void InsertTab(int index, ITabElement tabElement);

		/// <summary>
		/// Checks if a tab element is in the model.
		/// </summary>
		/// <param name="tabElement">Tab element to check for.</param>
		/// <returns>Returns true if tab element is in the model.</returns>
		bool ContainsTab(ITabElement tabElement);

		/// <summary>
		/// Searches for a tab by passing it a tag.
		/// </summary>
		/// <param name="tag">Tag object to search for.</param>
		ITabElement SearchTabByTag(object tag);
	}
}
