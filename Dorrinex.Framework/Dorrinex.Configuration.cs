using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dorrinex.Configuration {
    /// <summary>Konfigurationswerte, die das Framework kennt.</summary>
    public enum KnownConfigElement {
        ConfigApplicationPath
    }

    public static class ConfigValues {
        /// <summary>ConfigApplicationPath: das Verzeichnis der laufenden Anwendung.</summary>
        public static string GetConfigValue(KnownConfigElement element) {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }

    /// <summary>
    /// Private Profile gehören dem angemeldeten Benutzer, öffentliche (globale) allen, Firmenprofile
    /// einem Mandanten (ContextName).
    /// </summary>
    public enum ProfileType {
        Private,
        Public,
        Company
    }

    public enum ModuleNumber {
        None,
        AnyApplication
    }

    /// <summary>Beschreibt, wessen Profilordner gemeint ist: Art, Modul und Name.</summary>
    public class ProfileContext {
        public ProfileContext(string name) : this(ProfileType.Private, ModuleNumber.None, name) {
        }

        public ProfileContext(ProfileType profileType, ModuleNumber module, Type type) : this(profileType, module, type.FullName) {
        }

        public ProfileContext(ProfileType profileType, ModuleNumber module, string name) {
            ProfileType = profileType;
            Module = module;
            Name = name;
        }

        public ProfileContext(ProfileType profileType, ModuleNumber module, int number, string name) : this(profileType, module, name) {
            Number = number;
        }

        public ProfileType ProfileType { get; set; }
        public ModuleNumber Module { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        /// <summary>Z. B. die Mandantennummer eines Firmenprofils.</summary>
        public string ContextName { get; set; }
    }

    public class FileSystemProfileProvider {
        public string GetProfileLocation(ProfileContext context) {
            return ProfileHelper.GetProfileLocation(context);
        }
    }

    /// <summary>
    /// Profilordner unter einem Wurzelordner, den die Einstellung "ProfileRoot" nennt (sonst
    /// LocalApplicationData\Dorrinex\Profile): private Profile unter "Benutzer\&lt;Anmeldename&gt;",
    /// öffentliche unter "Global". Ein Ordner wird beim Ermitteln angelegt.
    /// </summary>
    public static class ProfileHelper {
        private static string _root;

        public static string Root {
            get {
                return _root ?? (_root = ConfigurationManager.AppSettings["ProfileRoot"]
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorrinex", "Profile"));
            }
            set { _root = value; }
        }

        private static string TypeFolder(ProfileType profileType) {
            return profileType == ProfileType.Public ? "Global" : profileType == ProfileType.Company ? "Firma" : Path.Combine("Benutzer", Environment.UserName);
        }

        private static string Ensure(params string[] parts) {
            var path = Path.Combine(new[] { Root }.Concat(parts.Where(p => !string.IsNullOrEmpty(p))).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Der Name des Formulars, in dem ein Steuerelement liegt (sonst sein oberstes Steuerelement).</summary>
        private static string OwnerName(Control control) {
            var owner = control.FindForm() ?? control.TopLevelControl;
            return owner == null || owner == control ? string.Empty : owner.Name;
        }

        public static string GetProfileLocation(ProfileContext context) {
            return Ensure(TypeFolder(context.ProfileType), context.ContextName, context.Module == ModuleNumber.None ? null : context.Module.ToString(),
                context.Number == 0 ? null : context.Number.ToString(), context.Name);
        }

        /// <summary>Der private Ordner eines Steuerelements.</summary>
        public static string GetProfileLocation(Control control) {
            return Ensure(TypeFolder(ProfileType.Private), OwnerName(control), control.Name);
        }

        /// <summary>Der Ordner eines Kontexts im Formular des Steuerelements.</summary>
        public static string GetProfileLocation(Control control, ProfileContext context) {
            return Ensure(TypeFolder(context.ProfileType), OwnerName(control), context.Name);
        }

        /// <summary>Die Dateien im Ordner des Kontexts, deren Name zum Muster passt, sortiert.</summary>
        public static string[] GetProfileEntries(Control control, ProfileContext context, Regex pattern) {
            return Directory.GetFiles(GetProfileLocation(control, context)).Where(f => pattern.IsMatch(Path.GetFileName(f))).OrderBy(f => f).ToArray();
        }
    }
}
