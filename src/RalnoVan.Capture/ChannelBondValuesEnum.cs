namespace RalnoVan.Capture
{
	public enum ChannelBondValuesEnum
	{
		/// <summary>
		///  6 is on the primary channel, and 2 is an extension channel
		/// </summary>
		BondBelow = -1,
		/// <summary>
		/// Zero, so default and unset values of this enum mean no bonding.
		/// </summary>
		BondNone = 0,
		BondAbove = 1,
	}
}
