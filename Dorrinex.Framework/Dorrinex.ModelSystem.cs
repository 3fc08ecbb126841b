// The maker's model system (Dorrinex.ModelSystem.*): the service locator through which a screen
// finds the shell's object pickers (selection dialogs for clients, employees, documents...). The
// host program registers its provider; without one, GetSessionlessProviderOrDefault gives null.
using System;
using System.Collections.Generic;

namespace Dorrinex.ModelSystem.Contracts.Core
{
    /// <summary>
    /// The pickers a host offers, by name ("Mandant", "Sachbearbeiter", ...).
    /// </summary>
    public interface IObjectPickerProvider
    {
        IEnumerable<string> PickerNames { get; }
        ObjectPicker GetPicker(string pickerName);
    }

    /// <summary>
    /// A selection dialog: the caller sets context members, shows it, then reads the members of
    /// the chosen row (or the Selection value). The host derives one per picker name.
    /// </summary>
    public abstract class ObjectPicker
    {
        private readonly Dictionary<string, object> _members = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// The chosen rows, each a set of named members.
        /// </summary>
        protected List<IDictionary<string, object>> SelectedRows { get; } = new List<IDictionary<string, object>>();

        public bool MultiSelectMode { get; set; }
        public object Selection { get; set; }

        public void SetMember(string name, object value)
        {
            _members[name] = value;
        }

        public object GetMember(string name)
        {
            object value;
            return _members.TryGetValue(name, out value) ? value : null;
        }

        public int GetSelectionCount()
        {
            return SelectedRows.Count;
        }

        public object GetSelectionMember(string name)
        {
            object value = null;
            if (SelectedRows.Count > 0)
                SelectedRows[0].TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Shows the dialog over the window of parentHandle; true when the user chose.
        /// </summary>
        public abstract bool ShowDialog(IntPtr parentHandle);
    }
}

namespace Dorrinex.ModelSystem.Runtime.Core
{
    /// <summary>
    /// Providers registered by the host, found by their contract type.
    /// </summary>
    public class ModelSystemServiceLocator
    {
        private readonly Dictionary<Type, object> _providers = new Dictionary<Type, object>();

        public static ModelSystemServiceLocator Instance { get; } = new ModelSystemServiceLocator();

        public void Register<T>(T provider) where T : class
        {
            _providers[typeof(T)] = provider;
        }

        public T GetSessionlessProviderOrDefault<T>() where T : class
        {
            object provider;
            return _providers.TryGetValue(typeof(T), out provider) ? (T)provider : null;
        }
    }
}
