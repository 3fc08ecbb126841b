// Stand-in for DevExpress.Skins and the maker's skin assembly
// DevExpress.UserSkins.Dorrinex (DevExpress WinForms suite, not served by any registry). Skins are
// looks only: the names are kept, nothing is painted differently.
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        public void RegisterAssembly(Assembly assembly)
        {
        }

        public static void EnableFormSkins()
        {
        }
    }
}

namespace DevExpress.UserSkins.Dorrinex
{
    /// <summary>The maker's "Dorrinex" skin, registered by its assembly.</summary>
    public class StandardSkin
    {
    }
}
