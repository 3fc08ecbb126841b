// Stand-in for DevExpress.Skins and the maker's skin assembly
// DevExpress.UserSkins.Dorrinex (DevExpress WinForms suite, not served by any registry). Skins are
// looks only: the names are kept, nothing is painted differently.
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        public static bool FormSkinsEnabled { get; private set; }

        public List<Assembly> RegisteredAssemblies { get; } = new List<Assembly>();

        public void RegisterAssembly(Assembly assembly)
        {
            if (!RegisteredAssemblies.Contains(assembly)) RegisteredAssemblies.Add(assembly);
        }

        public static void EnableFormSkins()
        {
            FormSkinsEnabled = true;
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
