using System.IO;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Dorrinex.ServiceFoundation.IO;

namespace Dorrinex.Windows.DX {
    /// <summary>
    /// Eine gespeicherte Ansicht eines GridViews: das Layout in "&lt;Name&gt;.grid.xml" und die Zusatzdaten
    /// in "&lt;Name&gt;.grid.data.xml" im Profilordner des GridViews (benutzerspezifisch oder global).
    /// </summary>
    internal class GridViewAnsicht {

        private const string GlobalKennzeichen = "¯¯GlobaleAnsicht¯¯";

        private GridProfileController.AdditionalGridViewSpecificData _originalAdditionalData;

        /// <summary>
        /// Eine Ansicht im benutzerspezifischen bzw. globalen Profilordner des GridViews.
        /// </summary>
        public GridViewAnsicht(GridView gridView, string ansichtName, bool globaleAnsicht)
            : this(gridView, globaleAnsicht ? GridProfileController.GetGlobalProfileLocation(gridView) : GridProfileController.GetProfileLocation(gridView), ansichtName, globaleAnsicht) {
        }

        /// <summary>
        /// Eine Ansicht im angegebenen Profilordner. Der aktuelle Stand des GridViews gilt als unverändert.
        /// </summary>
        public GridViewAnsicht(GridView gridView, string profilPfad, string ansichtName, bool globaleAnsicht) {
            GridView = gridView;
            ProfilPfad = profilPfad;
            AnsichtName = ansichtName;
            GlobaleAnsicht = globaleAnsicht;
            AdditionalData = new GridProfileController.AdditionalGridViewSpecificData();
            MerkeStand();
        }

        /// <summary>
        /// Eine Ansicht unter anderem Namen mit den Zusatzdaten einer anderen Ansicht desselben GridViews.
        /// </summary>
        public GridViewAnsicht(GridViewAnsicht rhs, string profilPfad, string ansichtName, bool globaleAnsicht)
            : this(rhs.GridView, profilPfad, ansichtName, globaleAnsicht) {
            AdditionalData = new GridProfileController.AdditionalGridViewSpecificData(rhs.AdditionalData);
        }

        public GridView GridView { get; private set; }

        public string ProfilPfad { get; private set; }

        public string AnsichtName { get; private set; }

        public bool GlobaleAnsicht { get; private set; }

        public GridProfileController.AdditionalGridViewSpecificData AdditionalData { get; set; }

        /// <summary>
        /// Das Layout beim Laden oder Speichern der Ansicht; Änderungen werden daran gemessen.
        /// </summary>
        public MemoryStream OriginalLayout { get; set; }

        /// <summary>
        /// Der Name, unter dem die Ansicht als aktuelle Ansicht vermerkt wird: globale mit Kennzeichen.
        /// </summary>
        public string SpeicherName { get { return GlobaleAnsicht ? AnsichtName + GlobalKennzeichen : AnsichtName; } }

        public string KeyForGridView { get { return GridProfileController.MakeKeyForGridView(GridView); } }

        public string FileNameAnsicht { get { return GridProfileController.MakeProfileEntryFromShortName(ProfilPfad, AnsichtName); } }

        private string FileNameZusatzdaten { get { return Path.ChangeExtension(FileNameAnsicht, ".data.xml"); } }

        public bool IsAnsichtChanged {
            get { return !LeseLayout().ToArray().SequenceEqual(OriginalLayout.ToArray()); }
        }

        public bool IsAdditionalDataChanged {
            get { return !AdditionalData.CompareTo(_originalAdditionalData); }
        }

        public static bool IsGlobaleAnsicht(string name) {
            return name != null && name.EndsWith(GlobalKennzeichen);
        }

        public static string EntferneGlobalKennzeichen(string name) {
            return IsGlobaleAnsicht(name) ? name.Substring(0, name.Length - GlobalKennzeichen.Length) : name;
        }

        /// <summary>
        /// Lädt Layout und Zusatzdaten aus den Dateien der Ansicht in das GridView.
        /// </summary>
        public void AktiviereAnsicht() {
            using(var stream = File.OpenRead(FileNameAnsicht)) {
                GridView.RestoreLayoutFromStream(stream);
            }
            AdditionalData = FileHelper.DeserializeObjectFromXml<GridProfileController.AdditionalGridViewSpecificData>(FileNameZusatzdaten)
                ?? new GridProfileController.AdditionalGridViewSpecificData();

            if(!AdditionalData.RestoreFilter)
                GridView.ClearColumnsFilter();

            var fixierte = (AdditionalData.FixedColums ?? string.Empty).Split(';');
            foreach(GridColumn column in GridView.Columns) {
                column.Fixed = fixierte.Contains(column.Name) ? FixedStyle.Left : FixedStyle.None;
            }
            MerkeStand();
        }

        /// <summary>
        /// Übernimmt die links fixierten Spalten des GridViews in die Zusatzdaten.
        /// </summary>
        public void LeseFixierteSpalten() {
            AdditionalData.FixedColums = string.Join(";", GridView.Columns.Where(c => c.Fixed == FixedStyle.Left).Select(c => c.Name));
        }

        public void SpeichereAnsicht() {
            SpeichereAnsicht(AnsichtName);
        }

        /// <summary>
        /// Schreibt das aktuelle Layout und die Zusatzdaten unter dem angegebenen Namen in den Profilordner der Ansicht.
        /// </summary>
        public void SpeichereAnsicht(string ansichtName) {
            var fileName = GridProfileController.MakeProfileEntryFromShortName(ProfilPfad, ansichtName);
            File.WriteAllBytes(fileName, LeseLayout().ToArray());
            FileHelper.SerializeObjectToXml(Path.ChangeExtension(fileName, ".data.xml"), AdditionalData);
            MerkeStand();
        }

        /// <summary>
        /// Kopiert die Dateien der Ansicht zu einer anderen Ansicht (z.B. von benutzerspezifisch nach global).
        /// </summary>
        public void KopiereNach(GridViewAnsicht ziel) {
            File.Copy(FileNameAnsicht, ziel.FileNameAnsicht, true);
            if(File.Exists(FileNameZusatzdaten))
                File.Copy(FileNameZusatzdaten, ziel.FileNameZusatzdaten, true);
        }

        public void DeleteAnsichtFiles() {
            if(File.Exists(FileNameAnsicht))
                File.Delete(FileNameAnsicht);
            if(File.Exists(FileNameZusatzdaten))
                File.Delete(FileNameZusatzdaten);
        }

        private MemoryStream LeseLayout() {
            var stream = new MemoryStream();
            GridView.SaveLayoutToStream(stream);
            return stream;
        }

        private void MerkeStand() {
            OriginalLayout = LeseLayout();
            _originalAdditionalData = new GridProfileController.AdditionalGridViewSpecificData(AdditionalData);
        }
    }
}
