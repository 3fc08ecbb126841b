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
}
