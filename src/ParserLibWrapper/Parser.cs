namespace ParserLibWrapper
{
    /// <summary>The unmanaged parser state the native ParserLib kept; the managed engine needs none.</summary>
    internal struct Parser
    {
    }
}
