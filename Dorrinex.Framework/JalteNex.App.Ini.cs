namespace JalteNex.App.Ini
{
    /// <summary>
    /// The maker's ini library; 003's proxy form imports its namespace but calls none of it.
    /// </summary>
    internal static class IniLibrary
    {
    }
}
