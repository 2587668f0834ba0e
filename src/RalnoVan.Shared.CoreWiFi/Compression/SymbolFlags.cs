using System;

namespace Compression
{
	[Flags]
	internal enum SymbolFlags
	{
		/// <summary>
		/// The low three bits hold a type value; Bit16 upward are separate flags.
		/// </summary>
		TypeMask = 7,
		None = 0,
		Literal = 1,
		Distance = 2,
		Code = 3,
		Extra = 4,
		Length = 5,
		Table = 6,
		Bit16 = 16,
		Bit32 = 32,
		Bit64 = 64,
		Bit128 = 128
	}
}
