namespace Compression
{
	/// <summary>
	/// Values start at 1, so the default value 0 names no member.
	/// </summary>
	internal enum BlockKind
	{
		Stored = 1,
		Huffman
	}
}
