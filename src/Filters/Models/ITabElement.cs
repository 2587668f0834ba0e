namespace Filters.Models
{
	/// <summary>
	/// Models that implement this interface can use the interface IFilterTabHandler.
	/// </summary>
	public interface ITabElement
	{
		/// <summary>
		/// Open property for the model.
		/// </summary>
		object ItsTag { get; set; }
	}
}
