/// <summary>The literal/length and distance trees of a block.</summary>
internal sealed class HuffmanTables
{
    /// <summary>
    /// Literals and lengths are decoded from LiteralRoot, distances from DistanceRoot.
    /// </summary>
    internal HuffmanNode LiteralRoot;
    internal HuffmanNode DistanceRoot;
}
