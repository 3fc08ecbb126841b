namespace Common.Aspects.StaticTrace
{
    /// <summary>
    /// The namespace is only imported (011's TestCommands) and uses none of its types; this class
    /// makes it exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
