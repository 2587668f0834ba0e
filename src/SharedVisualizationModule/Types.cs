using System;

internal enum SelectionMode : int
{
    Single = 1,
    Multiple = 2,
}

[Flags]
internal enum PacketFlags : int
{
    /// <summary>
    /// The low three bits hold one kind, None to Senary; Bit4 to Bit7 combine with it, e.g.
    /// Secondary | Bit5 = 34, and 34 &amp; KindMask = 2.
    /// </summary>
    KindMask = 7,
    None = 0,
    Primary = 1,
    Secondary = 2,
    Tertiary = 3,
    Quaternary = 4,
    Quinary = 5,
    Senary = 6,
    Bit4 = 16,
    Bit5 = 32,
    Bit6 = 64,
    Bit7 = 128,
}

internal enum StatusCode : byte
{
    Code0 = 0,
    Code1 = 1,
    Code2 = 2,
    Code3 = 3,
    Code4 = 4,
    Code5 = 5,
    Code6 = 6,
    Code7 = 7,
    Code8 = 8,
    Code9 = 9,
    Code10 = 10,
    Code11 = 11,
    Code12 = 12,
    Code13 = 13,
    Code14 = 14,
    Code15 = 15,
    Code16 = 16,
}

internal enum OptionKind : int
{
    None = 0,
    First = 1,
    Second = 2,
    /// <summary>
    /// There is no value 3; each option is a single bit.
    /// </summary>
    Fourth = 4,
}

internal enum Level : int
{
    Zero = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
}

internal enum Category : int
{
    First = 0,
    Second = 1,
    Third = 2,
    Fourth = 3,
}

internal struct TaggedValue
{
    public Category Category;
    public object Payload;
}

internal struct HuffmanCode
{
    public int Code;
    public int Length;
}
