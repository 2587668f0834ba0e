/// <summary>The literal/length (aal) and distance (aam) trees of a block.</summary>
internal sealed class HuffmanTables
{
    internal HuffmanNode aal;
    internal HuffmanNode aam;
}
