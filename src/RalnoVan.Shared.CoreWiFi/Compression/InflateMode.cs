namespace Compression
{
	internal enum InflateMode
	{
		Idle,
		Stored,
		Fixed,
		/// <summary>
		/// Set explicitly to 4, so the value 3 names no member.
		/// </summary>
		Dynamic = 4
	}
}
