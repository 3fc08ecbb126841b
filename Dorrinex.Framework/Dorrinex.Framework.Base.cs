using System;
using System.IO;

namespace Dorrinex.Framework.Base {
    /// <summary>Die Dienste der Anwendung, die ein Teil aufruft; das Hauptprogramm stellt sie bereit.</summary>
    public interface IApplication {
        /// <summary>Zeigt einen Fehler dem Benutzer an.</summary>
        void ShowException(Exception exception, string text);

        /// <summary>Ob der Benutzer das Recht des Projekts hat.</summary>
        bool GetRight(string projekt);

        /// <summary>Der Wert des genannten Rechts im Projekt; 0 heißt: nicht erteilt.</summary>
        int GetRight(string projekt, string recht);
        /// <summary>Eine Zahl unter einem Thema hat sich geändert (z. B. der Mandant).</summary>
        event EventHandler<ChangeEventArgs<int>> NumberChanged;

        /// <summary>Ein Text unter einem Thema hat sich geändert (z. B. ein Eintrag, ein Titel).</summary>
        event EventHandler<ChangeEventArgs<string>> TextChanged;

        /// <summary>Meldet einen geänderten Text an alle, die TextChanged abonniert haben.</summary>
        void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e);

        /// <summary>Öffnet den Verweis ("dorrinex-net://...", eine Datei oder Adresse).</summary>
        void HandleLink(string link);

        /// <summary>Schließt die Ansicht, die unter dem Verweis geöffnet ist.</summary>
        void CloseLink(string link);
    }

    /// <summary>Bezeichnet einen Dienst im Container der Anwendung.</summary>
    public interface IServiceQualifier {
        string Name { get; }

        object ContainerKey { get; }
    }

    public static class ApplicationFactory {
        /// <summary>Die Anwendung; das Hauptprogramm setzt sie beim Start.</summary>
        public static IApplication Application { get; set; }
    }

    public static class Tools {
        /// <summary>Temporäres Verzeichnis der Anwendung (wird bei Bedarf angelegt).</summary>
        public static string GetTempFolder() {
            string path = Path.Combine(Path.GetTempPath(), "Dorrinex");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>
    /// A change of a value under a topic ("name://..."), raised for a source (a link or control uri).
    /// </summary>
    public class ChangeEventArgs<T> : EventArgs {
        public ChangeEventArgs(string source, string topic, T changedValue) {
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
    public enum SaveMode {
        None
    }

    /// <summary>
    /// A control that the shell opens: BuildUp after it is shown, CanClose before and TearDown
    /// after it is closed.
    /// </summary>
    public interface ISupportControlNotification {
        void BuildUp();
        bool CanClose(SaveMode parentSaveMode);
        void TearDown();
    }

    /// <summary>
    /// A control whose toolbar (BarManager) the shell merges into its own.
    /// </summary>
    public interface IHaufeOnlineController {
        bool EnableHaufeOnlineControl { get; }
        object BarManager { get; }
    }

    /// <summary>
    /// The view the shell prefers for a navigation target.
    /// </summary>
    public enum ViewNames {
        List
    }

    /// <summary>
    /// Marks a constructor or method as the target of a navigation uri ("dorrinex-net://...";
    /// a method is reached by the uri's fragment).
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public class NavigationAttribute : Attribute {
        public string Uri { get; set; }
        public ViewNames PreferredView { get; set; }
    }
}
