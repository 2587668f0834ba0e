/// <summary>What kind of type name a TypeName is.</summary>
internal enum TypeNameKind
{
    /// <summary>
    /// What TypeName itself reports. Each wrapper overrides Kind with its own member.
    /// </summary>
    Simple,
    Generic,
    Array,
    Pointer,
    ByRef,
}

/// <summary>A named record: the base of the type names.</summary>
internal class RecordBase
{
    public RecordBase(string baseName)
    {
        BaseName = baseName;
    }

    /// <summary>
    /// Virtual so that wrappers can compute the name from the type name they wrap.
    /// </summary>
    public virtual string BaseName { get; set; }
}

/// <summary>A piece of text (an assembly's display name).</summary>
internal class TextHolder
{
    public TextHolder(string text)
    {
        Text = text;
    }

    /// <summary>
    /// Get-only, so the text is fixed at construction.
    /// </summary>
    public string Text { get; }
}

/// <summary>The element-type table's info record.</summary>
internal class Permission
{
}

/// <summary>Marks this assembly for TypeResolver's assembly resolution.</summary>
internal static class AssemblyMarker
{
}
