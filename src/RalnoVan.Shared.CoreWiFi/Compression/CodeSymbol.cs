namespace Compression
{
	/// <summary>
	/// Byte-backed, with seventeen members numbered 0 through 16 in declaration order.
	/// </summary>
	internal enum CodeSymbol : byte
	{
		Value0,
		Value1,
		Value2,
		Value3,
		Value4,
		Value5,
		Value6,
		Value7,
		Value8,
		Value9,
		Value10,
		Value11,
		Value12,
		Value13,
		Value14,
		Value15,
		Value16
	}
}
