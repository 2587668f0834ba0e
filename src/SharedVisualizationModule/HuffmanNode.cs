/// <summary>A node of a decoding tree: a leaf (aah) holds a symbol (aai); aaj is the 0 branch, aak the 1 branch.</summary>
internal sealed class HuffmanNode
{
    internal bool aah;
    internal int aai;
    internal HuffmanNode aaj;
    internal HuffmanNode aak;
}
