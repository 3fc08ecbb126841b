// The maker's framework (Dorrinex.Framework.Base): the types around the shell's navigation and
// change topics that 004's overview uses. The shell itself is not in the tree; a host sets
// ApplicationFactory.Application (see examples/eEinspruchHost).
using System;

namespace Dorrinex.Framework.Base
{
    /// <summary>
    /// A change of a value under a topic ("name://..."), raised for a source (a link or control uri).
    /// </summary>
    public class ChangeEventArgs<T> : EventArgs
    {
        public ChangeEventArgs(string source, string topic, T changedValue)
        {
            Source = source;
            Topic = topic;
            ChangedValue = changedValue;
        }

        public string Source { get; private set; }
        public string Topic { get; private set; }
        public T ChangedValue { get; private set; }
    }

    /// <summary>
    /// How the shell closes a control: with or without saving.
    /// </summary>
    public enum SaveMode
    {
        None,
        Save,
        Discard
    }

    /// <summary>
    /// A control that the shell opens: BuildUp after it is shown, CanClose before and TearDown
    /// after it is closed.
    /// </summary>
    public interface ISupportControlNotification
    {
        void BuildUp();
        bool CanClose(SaveMode parentSaveMode);
        void TearDown();
    }

    /// <summary>
    /// A control whose toolbar (BarManager) the shell merges into its own.
    /// </summary>
    public interface IHaufeOnlineController
    {
        bool EnableHaufeOnlineControl { get; }
        object BarManager { get; }
    }

    /// <summary>
    /// The view the shell prefers for a navigation target.
    /// </summary>
    public enum ViewNames
    {
        None,
        List,
        Detail
    }

    /// <summary>
    /// Marks a constructor or method as the target of a navigation uri ("dorrinex-net://...";
    /// a method is reached by the uri's fragment).
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public class NavigationAttribute : Attribute
    {
        public string Uri { get; set; }
        public ViewNames PreferredView { get; set; }
    }
}
