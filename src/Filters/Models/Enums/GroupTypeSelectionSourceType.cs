namespace Filters.Models.Enums
{
	/// <summary>
	/// Where is the group selection changing from. Usually a user would
	/// set off a tab selecting event to correct the group type selection.
	/// However if the ViewMenu is the source, we want to avoid the tab 
	/// control from swapping tabs when it sets off a selection event.
	/// </summary>
	public enum GroupTypeSelectionSourceType
	{
		/// <summary>
		/// Group type selection from the view menu.
		/// </summary>
		ViewMenu,

		/// <summary>
		/// Group type selection from one of three filter buttons.
		/// </summary>
		Buttons
	}
}
