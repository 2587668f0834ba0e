/// <summary>A node of a decoding tree: a leaf holds a symbol (Value); Left is the 0 branch, Right the 1 branch.</summary>
internal sealed class HuffmanNode
{
    /// <summary>
    /// Only a leaf's Value is meaningful; inner nodes are walked through Left and Right.
    /// </summary>
    internal bool IsLeaf;
    internal int Value;
    internal HuffmanNode Left;
    internal HuffmanNode Right;
}
