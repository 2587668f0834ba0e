/// <summary>
/// A mutable pair of integer bounds; the struct itself does not say whether End is inclusive.
/// </summary>
internal struct IdRange {
    public int Start;
    public int End;
}
