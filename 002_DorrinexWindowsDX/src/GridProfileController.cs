using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Dorrinex.ServiceFoundation.IO;
using Dorrinex.Windows.DX;

namespace Dorrinex.Windows.DX {
    /// <summary>
    /// Extender to save and restore Profiles for grid layouts
    /// </summary>
    [ProvideProperty("EnableProfiles", typeof(GridControl))]
    [ProvideProperty("GlobaleAnsichten_Recht_Projekt", typeof(GridControl))]
    [ProvideProperty("GlobaleAnsichten_Recht_Rechtname", typeof(GridControl))]
    [ProvideProperty("ShowExtendedFiltering", typeof(GridControl))]
    public class GridProfileController : Component, IExtenderProvider {

        #region Events 

        /// <summary>
        /// EventArgs for the <see cref="GridProfileLoaded"/> Event.
        /// </summary>
        public class GridProfileLoadedEventArgs : EventArgs {

            /// <summary>
            /// Gets a GridControl whose ProfileController.EnableProfiles property has been set to true and is now loaded
            /// </summary>
            public GridControl CurrentGrid;

        }

        /// <summary>
        /// Occurs when GridControl with top level Grid profiling has been successfully loaded.
        /// </summary>
        public event EventHandler<GridProfileController.GridProfileLoadedEventArgs> GridProfileLoaded;

        /// <summary>
        ///  EventArgs for the <see cref="GridProfileViewSelected"/> Event.
        /// </summary>
        public class GridProfileViewSelectedEventArgs : EventArgs {

            /// <summary>
            /// Gets the selected View.
            /// </summary>
            public string SelectedView;

            /// <summary>
            /// Gets a value that shows if the SelectedView is a global view or not.
            /// </summary>
            public bool GlobaleAnsicht;

        }

        /// <summary>
        /// Occurs when GridControl with top level Grid profiling has selected a new view
        /// </summary>
        public event EventHandler<GridProfileController.GridProfileViewSelectedEventArgs> GridProfileViewSelected;
        #endregion

        #region Inserial Stuff

        /// <summary>
        /// Benutzerspezifische Einstellungen des Controllers
        /// </summary>
        [Serializable]
        public class UserSpecificGridData {

            private bool _startAssociatedProgram = true;
            /// <summary>
            /// Ermittelt oder legt einen Wert fest ob beim Export die zugehörige Anwendung gestartet ist.
            /// </summary>
            public bool StartAssociatedProgram {
                get {
                    return _startAssociatedProgram;
                }
                set {
                    _startAssociatedProgram = value;
                }
            }
        }

        /// <summary>
        /// Klasse mit Grid-spezifischen Daten, die mit einer Ansicht gespeichert werden.
        /// </summary>
        [Serializable]
        public class AdditionalGridViewSpecificData {

            /// <summary>
            /// Initialisiert eine Instanz von AdditionalGridViewSpecificData mit Standardwerten
            /// </summary>
            public AdditionalGridViewSpecificData() {
                // Default Werte setzen
                RestoreFilter = true;
                // Defaults: filter restored, no pinned columns.
                FixedColums = string.Empty;
            }
            /// <summary>
            /// Initialisiert eine Instanz von AdditionalGridViewSpecificData
            /// </summary>
            /// <param name="rhs">Eine Instanz von AdditionalGridViewSpecificData die als Vorlage dient</param>
            public AdditionalGridViewSpecificData(AdditionalGridViewSpecificData rhs) {
                // Copy constructor; rhs must not be null.
                RestoreFilter = rhs.RestoreFilter;
                FixedColums = rhs.FixedColums;
            }

            /// <summary>
            /// Eine Zeichenfolge mit den Spaltennamen der fixierten Spalten
            /// </summary>
            public string FixedColums { get; set; }

            /// <summary>
            /// Ermittelt oder legt fest ob der Filter einer Ansicht beim Laden der Ansicht restored werden soll
            /// </summary>
            public bool RestoreFilter { get; set; }

            /// <summary>
            /// Führt einen Vergleich auf Gleichheit mit einer anderen Instanz von AdditionalGridViewSpecificData durch 
            /// </summary>
            /// <param name="rhs">Die Instanz von AdditionalGridViewSpecificData mit der auf Gleichheit verlichen werden soll</param>
            /// <returns>True wenn die beiden Instanzen gleich sind</returns>
            public bool CompareTo(AdditionalGridViewSpecificData rhs) {
                if (rhs == null)
                    return false;
                if (RestoreFilter != rhs.RestoreFilter)
                    return false;
                // Column strings are compared by exact value.
                if (FixedColums != rhs.FixedColums)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Die beim Laden des Grids gemerkten Standardoptionen eines GridViews
        /// </summary>
        internal class StandardViewOptions {

            public bool MultiSelect;
            public bool EnableAppearanceFocusedCell;
            public bool Editable;
            public bool EnableGroupPanelMenu;
            public Color EvenRowBackColor;
            public bool UseEvenRowBackColor;
            public bool ShowGroupedColumns;

            public List<StyleFormatCondition> StyleFormatConditions { get; set; }

            public Dictionary<string, StandardColumnOptions> ColumnOptions { get; set; }

            public StandardViewOptions() {
                StyleFormatConditions = new List<StyleFormatCondition>();
                ColumnOptions = new Dictionary<string, StandardColumnOptions>();
            }

            /// <summary>
            /// Die beim Laden des Grids gemerkten Standardoptionen einer Spalte
            /// </summary>
            internal class StandardColumnOptions {
                public ColumnFilterMode FilterMode;
                public string Caption;
                public string Tooltip;
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// zulässige Dateinamen
        /// </summary>
        internal static readonly Regex RegexGridExtension = new Regex(@".*\.grid\.xml$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private readonly Dictionary<GridControl, bool> _clients = new Dictionary<GridControl, bool>();
        private readonly Dictionary<GridControl, string> _projects = new Dictionary<GridControl, string>();
        private readonly Dictionary<GridControl, string> _rights = new Dictionary<GridControl, string>();
        private readonly Dictionary<GridControl, bool> _filters = new Dictionary<GridControl, bool>();
        private readonly Dictionary<GridView, MemoryStream> _standardLayouts = new Dictionary<GridView, MemoryStream>();
        private readonly Dictionary<GridView, StandardViewOptions> _standardViewOptions = new Dictionary<GridView, StandardViewOptions>();
        private readonly Dictionary<GridView, GridViewAnsicht> _gridAnsichten = new Dictionary<GridView, GridViewAnsicht>();
        private readonly Dictionary<GridView, string> _gridCurrentProfilPfad = new Dictionary<GridView, string>();

        private PopupMenu _menu;
        private RepositoryItemTextEdit _repositoryViewName;
        private string _controllerProfileDir;
        private Dictionary<string, string> _currentViews = new Dictionary<string, string>();

        private IContainer components;
        private BarManager barManager1;

        #endregion

        #region Public Members

        /// <summary>
        /// Standardname für Ansichten
        /// </summary>
        public const string StandardViewName = "Standard";

        /// <summary>
        /// keepViewName für Ansichten
        /// </summary>
        internal const string CurrentViewName = "__Current__";


        /// <summary>
        /// Gets or sets the custom location for exported data.
        /// </summary>
        /// <value>Default is string.Empty. The location the standard ProfileLocation is taken.</value>
        public string CustomExportDataLocation { get; set; }

        /// <summary>
        /// Gets or gets the user spezific data location, where the unmodified and modified grid views are stored.
        /// </summary>
        public string UserDataLocation { get { return ProfileHelper.GetProfileLocation(new ProfileContext(default(ProfileType), default(ModuleNumber), GetType())); } }

        private string UserDataFileName { get { return Path.Combine(UserDataLocation, typeof(UserSpecificGridData).Name + ".class.xml"); } }

        private GridProfileController.UserSpecificGridData _userData;
        private GridProfileController.UserSpecificGridData UserData {
            get {
                if (_userData == null) {
                    // Loaded once on first use; a missing or unreadable file yields default
                    // settings.
                    _userData = FileHelper.DeserializeObjectFromXml<UserSpecificGridData>(UserDataFileName);
                    if (_userData == null)
                        _userData = new UserSpecificGridData();
                }

                return _userData;
            }
        }

        /// <summary>
        /// Checks if the Extendee can be extended by this Extender.
        /// </summary>
        /// <param name="extendee">Any object to check if this Extender can extend it.</param>
        /// <returns>True if the extendee is an instance of <see cref="DevExpress.XtraGrid.GridControl"/>. Otherwise False.</returns>
        public bool CanExtend(object extendee) {
            if (extendee is GridControl) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets whether profiles are enabled for the given GridControl.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <returns>True if profiles are enabled (default).</returns>
        public bool GetEnableProfiles(object target) {
            var grid = target as GridControl;
            // Reading the property registers the grid with profiles enabled.
            if(!_clients.ContainsKey(grid))
                _clients[grid] = true;

            return _clients[grid];
        }

        /// <summary>
        /// Enables or disables profiles for the given GridControl.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <param name="enable">True to enable profiles.</param>
        public void SetEnableProfiles(object target, bool enable) {
            var grid = target as GridControl;
            // Enabling hooks Load and Resize on the grid; disabling removes both handlers.
            if(enable) {
                _clients[grid] = enable;
                grid.Load += grid_Load;
                ((Control)grid).Resize += grid_Resize;
                return;
            }

            _clients[grid] = enable;
            grid.Load -= grid_Load;
            ((Control)grid).Resize -= grid_Resize;
        }

        /// <summary>
        /// Gets whether the extended filtering is shown for the given GridControl.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <returns>True if the extended filtering is shown (default).</returns>
        [Localizable(true)]
        [Description("Aktiviert die erweiterten Filterungsmöglichkeiten")]
        public bool GetShowExtendedFiltering(object target) {
            var grid = target as GridControl;
            if(!_filters.ContainsKey(grid))
                _filters[grid] = true;

            return _filters[grid];
        }

        /// <summary>
        /// Shows or hides the extended filtering for the given GridControl.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <param name="enable">True to show the extended filtering.</param>
        public void SetShowExtendedFiltering(object target, bool enable) {
            var grid = target as GridControl;
            _filters[grid] = enable;
            // Disabling hides the filter panel on every view that exists now; enabling again does
            // not show it.
            if(!enable) {
                foreach(GridView view in grid.Views) {
                    view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
                }
            }
        }

        /// <summary>
        /// Gets the project of the right to change global views.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <returns>The project name.</returns>
        [Localizable(true)]
        [Description("Projekt für das Recht, globale Ansichten zu ändern")]
        public string GetGlobaleAnsichten_Recht_Projekt(object target) {
            var grid = target as GridControl;
            if(!_projects.ContainsKey(grid))
                _projects[grid] = string.Empty;

            return _projects[grid];
        }

        /// <summary>
        /// Sets the project of the right to change global views.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <param name="project">The project name.</param>
        public void SetGlobaleAnsichten_Recht_Projekt(object target, string project) {
            var grid = target as GridControl;
            _projects[grid] = project;
        }

        /// <summary>
        /// Gets the name of the right to change global views.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <returns>The name of the right.</returns>
        [Localizable(true)]
        [Description("Der Name des Rechts, globale Ansichten zu ändern")]
        public string GetGlobaleAnsichten_Recht_Rechtname(object target) {
            var grid = target as GridControl;
            if(!_rights.ContainsKey(grid))
                _rights[grid] = string.Empty;

            return _rights[grid];
        }

        /// <summary>
        /// Sets the name of the right to change global views.
        /// </summary>
        /// <param name="target">The GridControl.</param>
        /// <param name="rightName">The name of the right.</param>
        public void SetGlobaleAnsichten_Recht_Rechtname(object target, string rightName) {
            var grid = target as GridControl;
            _rights[grid] = rightName;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public GridProfileController() {
            CustomExportDataLocation = string.Empty;
            InitializeComponent();
            LoadImages();
        }

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public GridProfileController(IContainer container) {
            CustomExportDataLocation = string.Empty;
            container.Add(this);

            InitializeComponent();
            LoadImages();
        }

        /// <summary>
        /// Gibt eine Liste der Ansichten eines Grids zurück. Um eine benutzerspezifische oder eine globale Liste zu erhalten, muß der zweite
        /// Parameter auf false bzw. auf true gesetzt werden.
        /// </summary>
        /// <param name="gridView">Das GridView</param>
        /// <param name="global">Gibt an ob globale Ansichten gewünscht sind</param>
        /// <returns>Liste der Ansichten</returns>
        /// <summary>
        /// Gets a list of all views for the given GridView. Set the global parameter to true if you'd like to get a list of globale views.
        /// Otherwise leave it false to get an user-specific list.
        /// </summary>
        /// <param name="gridView">The GridView on which to retrieve the list.</param>
        /// <param name="global">Set to true to retrieve a list of all globale views. Set to false to retrieve an user-specifc list.</param>
        /// <returns>A list of user-specific or globale views.</returns>
        public static IEnumerable<string> GetAnsichten(GridView gridView, bool global) {
            var profiles = new List<string>();

            // for the globale list add the standard view
            if(global)
                profiles.Add(StandardViewName);

            foreach(var profile in global ? GetGlobalProfileEntries(gridView) : GetProfileEntries(gridView)) {
                var shortName = MakeShortNameFromProfileEntry(profile);
                // "__Current__" holds the unsaved state and is never listed.
                if(shortName != CurrentViewName)
                    profiles.Add(shortName);
            }

            return profiles;
        }

        /// <summary>
        /// Gets a list of all views for the given GridView. Views that are not user-specific are not contained in the list (use <see cref="GetAnsichten"/> with global = true).
        /// </summary>
        /// <param name="gridView">The gridView on which to retrieve the list.</param>
        /// <returns>A list of user-specific views.</returns>
        [Obsolete("Statt dessen die Funktion GetAnsichten verwenden!")]
        public IList<string> GetViews(GridView gridView) {
            return new List<string>(GetAnsichten(gridView, false));
        }

        /// <summary>
        /// Lädt die übergebene Ansicht für das angegebene GridView und zeigt das GridView mit den geladenen Profil-Einstellungen an.
        /// </summary>
        /// <param name="view">Name der zu ladenden Ansicht oder StandardViewName</param>
        /// <param name="gridView">GridView das die zu ladenden Einstellungen aufnehmen soll</param>
        [Obsolete("Bei LoadView muss als dritter Parameter angegeben werden, ob die gewünschte Ansicht global oder benutzerspezifisch ist!")]
        public void LoadView(string view, GridView gridView) {
            LoadView(view, gridView, false);
        }

        /// <summary>
        /// Lädt die übergebene Ansicht für das angegebene GridView und zeigt das GridView mit den geladenen Profil-Einstellungen an.
        /// </summary>
        /// <param name="view">Name der zu ladenden Ansicht oder StandardViewName</param>
        /// <param name="gridView">GridView das die zu ladenden Einstellungen aufnehmen soll</param>
        /// <param name="global">Gibt an ob eine globale Ansicht geladen werden soll</param>
        /// <returns>Wenn die Ansicht geladen werden konnte wird true zurück gegeben, andernfalls false</returns>
        public bool LoadView(string view, GridView gridView, bool global) {

            var result = false;
            // "Standard" needs no file and always loads successfully.
            if(view == StandardViewName) {
                SetzeStandardAnsicht(gridView);
                result = true;
            }
            else {
                var ansicht = new GridViewAnsicht(gridView, view, global);
                // Returns false and changes nothing when the view's file is missing.
                if(File.Exists(ansicht.FileNameAnsicht)) {
                    LoadAnsicht(ansicht);
                    GridProfileViewSelectedEventFeuern(view, ansicht.GlobaleAnsicht);

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the current state of the provided GridView with the provided name as a new View.
        /// </summary>
        /// <param name="view">The name of the view to save the state of the GridView under.</param>
        /// <param name="gridView">The gridView to get the current state from.</param>
        /// <param name="global">Ermittelt oder legt fest ob die Ansicht eine globale oder benutzerspezifische Ansicht ist</param>
        public static void SaveView(string view, GridView gridView, bool global) {
            // "Standard" is never written to a file.
            if(view == StandardViewName) return;

            var ansicht = new GridViewAnsicht(gridView, view, global);
            ansicht.SpeichereAnsicht();
        }

        /// <summary>
        /// Validates a profile entry according to the allowed auxiliary files and if the entry is refered to the standard view.
        /// </summary>
        /// <param name="name">The name of the entry to check</param>
        /// <param name="validationMessage">An eventually validation message (empty string if valid)</param>
        /// <returns>True is the profile entry and the auxiliary files are valid.</returns>
        public static bool ValidateProfileEntry(string name, out string validationMessage) {
            validationMessage = "Dieser Name darf für eine Ansicht nicht verwendet werden, da er ein reservierter Name ist.";
            // Reserved names are rejected in any letter case.
            if((string.Compare(name, CurrentViewName, StringComparison.InvariantCultureIgnoreCase) == 0)
                || (string.Compare(name, StandardViewName, StringComparison.InvariantCultureIgnoreCase) == 0)) {
                return false;
            }

            // check for illegal file name chars in the profiles name
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) {
                validationMessage = "Dieser Name darf für eine Ansicht nicht verwendet werden, da er Zeichen enthält die in Dateinamen nicht zulässig sind.";
                return false;
            }

            validationMessage = "";
            return true;
        }

        private void SetCurrentView(GridView gridView, string name) {
            _currentViews[MakeKeyForGridView(gridView)] = name;
        }

        
        /// <summary>
        /// Gets the name of the current view for the given GridView instance.
        /// </summary>
        /// <param name="gridView">The GridView instance for which to retrieve the current view.</param>
        /// <returns>The name of the current view for the given GridView.</returns>
        public string GetCurrentView(GridView gridView) {
            var key = MakeKeyForGridView(gridView);
            if(_currentViews.ContainsKey(key))
                return _currentViews[key];
            return "";
        }

        private void LoadCurrentViews() {

            if (_controllerProfileDir != null) {
                // The file is named after the full type name with ".class.bin".
                var fileName = Path.Combine(_controllerProfileDir, GetType().ToString() + ".class.bin");
                _currentViews = FileHelper.DeserializeObject<Dictionary<string, string>>(fileName);
            }

            // A missing or unreadable file leaves an empty list.
            if (_currentViews == null) {
                _currentViews = new Dictionary<string, string>();
            }
            
        }

        private void SaveCurrentViews() {
            try {
                foreach(var ansicht in _gridAnsichten.Values) {
                    if(ansicht.IsAnsichtChanged || ansicht.IsAdditionalDataChanged) {
                        // save current settigns as current view
                        var curDiffAnsicht = new GridViewAnsicht(ansicht, _gridCurrentProfilPfad[ansicht.GridView], CurrentViewName, false);
                        curDiffAnsicht.SpeichereAnsicht();

                        // Record "__Current__" as the grid's current view, so grid_Load reopens it
                        // next time.
                        SetCurrentView(curDiffAnsicht.GridView, CurrentViewName);
                    }
                    else {
                        // When nothing changed, a leftover "__Current__" file is deleted, unless
                        // "__Current__" is itself the active view and would be reopened from that
                        // file.
                        if(GetCurrentView(ansicht.GridView) != CurrentViewName)
                            DeleteLayout(ansicht.GridView, _gridCurrentProfilPfad[ansicht.GridView], CurrentViewName, false);
                    }
                }

                // save current views if possible
                if (_controllerProfileDir != null) {
                    // Failing to write the current-view list is ignored for IO and access errors,
                    // so the user data below is still saved; any other error ends the whole save
                    // and is shown to the user.
                    try {
                            FileHelper.SerializeObject(Path.Combine(_controllerProfileDir, GetType().ToString() + ".class.bin"), _currentViews);
                    }
                    catch (IOException) {
                    }
                    catch (UnauthorizedAccessException) {
                    }
                }

                // Save globale UserData
                if (_userData != null) {
                    FileHelper.SerializeObjectToXml(UserDataFileName, _userData);
                }
            }
            catch(Exception exc) {
                // This runs from the Disposed handler, so errors are shown rather than thrown out
                // of disposal.
                ApplicationFactory.Application.ShowException(exc, "");
            }
        }

        private void LoadAnsicht(GridViewAnsicht ansicht) {
            if(ansicht == null) return;

            // The current-view entry is stored under the grid key before activation; grid_Load
            // reads it on the next start.
            _currentViews[ansicht.KeyForGridView] = ansicht.SpeicherName;
            ansicht.AktiviereAnsicht();
            _gridAnsichten[ansicht.GridView] = ansicht;

            // Standardoptionen wieder aktivieren
            var options = _standardViewOptions[ansicht.GridView];
            // These options are reapplied after AktiviereAnsicht, so the values captured at load
            // always override whatever the loaded layout set.
            ansicht.GridView.OptionsSelection.MultiSelect = options.MultiSelect;
            ansicht.GridView.OptionsSelection.EnableAppearanceFocusedCell = options.EnableAppearanceFocusedCell;
            ansicht.GridView.OptionsBehavior.Editable = options.Editable;
            ansicht.GridView.OptionsMenu.EnableGroupPanelMenu = options.EnableGroupPanelMenu;
            ansicht.GridView.Appearance.EvenRow.BackColor = options.EvenRowBackColor;
            ansicht.GridView.OptionsView.EnableAppearanceEvenRow = options.UseEvenRowBackColor;
            ansicht.GridView.OptionsView.ShowGroupedColumns = options.ShowGroupedColumns;

            // The format conditions are replaced by the list captured at load, not merged with
            // those from the layout.
            ansicht.GridView.FormatConditions.Clear();
            ansicht.GridView.FormatConditions.AddRange(options.StyleFormatConditions.ToArray());

            // Only columns known at load time are reset; columns without captured options keep
            // their current filter mode, caption and tooltip.
            foreach(GridColumn column in ansicht.GridView.Columns) {
                if(options.ColumnOptions.ContainsKey(column.Name)) {
                    var colOptions = options.ColumnOptions[column.Name];
                    column.FilterMode = colOptions.FilterMode;
                    column.Caption = colOptions.Caption;
                    column.ToolTip = colOptions.Tooltip;
                }
            }
        }

        private void SaveAnsicht(GridViewAnsicht ansicht) {
            SaveAnsicht(ansicht, ansicht.AnsichtName);
        }

        private void SaveAnsicht(GridViewAnsicht ansicht, string ansichtName) {
            _gridAnsichten[ansicht.GridView] = ansicht;
            ansicht.SpeichereAnsicht(ansichtName);
        }

        /// <summary>
        /// Setzt die Standardansicht für das angegebene GridView
        /// </summary>
        /// <param name="gridView">Das GridView</param>
        public void SetzeStandardAnsicht(GridView gridView) {

            // Pinning is cleared first so a column pinned in the previous view does not carry over
            // into the standard layout.
            foreach(var column in gridView.Columns) {
                ((GridColumn)column).Fixed = FixedStyle.None;
            }

            _currentViews[MakeKeyForGridView(gridView)] = StandardViewName;

            GridHelper.RestoreLayout(gridView, _standardLayouts);
            // The standard view is always treated as global, matching the global flag in the event
            // below and its place in the global list.
            _gridAnsichten[gridView] = new GridViewAnsicht(gridView, StandardViewName, true);

            // The view's original layout is the stream captured in grid_Load, i.e. the designed
            // layout before any saved view was applied.
            _gridAnsichten[gridView].OriginalLayout = _standardLayouts[gridView];

            ResizeLastColumn(gridView.GridControl);

            GridProfileViewSelectedEventFeuern(StandardViewName, true);
        }

        private void GridProfileViewSelectedEventFeuern(string neueAnsicht, bool globaleAnsicht) {

            var handler = GridProfileViewSelected;
            if(handler != null) {
                var args = new GridProfileViewSelectedEventArgs {
                    SelectedView = neueAnsicht,
                    GlobaleAnsicht = globaleAnsicht
                };

                handler(this, args);
            }
        }

        private void SaveFixedColumns(GridView gridView) {
            if(_gridAnsichten.ContainsKey(gridView))
                _gridAnsichten[gridView].LeseFixierteSpalten();
        }

        /// <summary>
        /// Löscht das zum angegebenen Entry und GridView gespeichert Layout.
        /// </summary>
        /// <param name="gridView">gridView</param>
        /// <param name="entryName">Der Name der zum Bezeichner eines Layouts gehört</param>
        /// <param name="global">Ermittelt oder legt fest ob die zu löschende Ansicht eine globale oder benutzerspezifische Ansicht ist</param>
        internal void DeleteLayout(GridView gridView, string entryName, bool global) {
            var key = MakeKeyForGridView(gridView);
            // Global names are stored with the suffix, so the match uses the suffixed form; the
            // comparison ignores case.
            var name = global ? entryName + "¯¯GlobaleAnsicht¯¯" : entryName;
            if(_currentViews.ContainsKey(key) && string.Compare(_currentViews[key], name, true) == 0)
                _currentViews.Remove(key);

            var ansicht = new GridViewAnsicht(gridView, entryName, global);
            ansicht.DeleteAnsichtFiles();
        }

        /// <summary>
        /// Löscht das zum angegebenen Entry und GridView gespeichert Layout.
        /// </summary>
        /// <param name="gridView">gridView</param>
        /// <param name="profilPfad">Der vollständige Pfad der zur Profildatei führt.</param>
        /// <param name="entryName">Der Name der zum Bezeichner eines Layouts gehört</param>
        /// <param name="global">Ermittelt oder legt fest ob die zu löschende Ansicht eine globale oder benutzerspezifische Ansicht ist</param>
        internal void DeleteLayout(GridView gridView, string profilPfad ,string entryName, bool global) {
            var key = MakeKeyForGridView(gridView);
            // Same rule as the overload above; here the files are looked up under the given
            // profile path.
            var name = global ? entryName + "¯¯GlobaleAnsicht¯¯" : entryName;
            if(_currentViews.ContainsKey(key) && string.Compare(_currentViews[key], name, true) == 0)
                _currentViews.Remove(key);

            var ansicht = new GridViewAnsicht(gridView, profilPfad, entryName, global);
            ansicht.DeleteAnsichtFiles();
        }

        
        private void grid_Resize(object sender, EventArgs e) {
            ResizeLastColumn(sender as GridControl);
        }

        private void grid_Load(object sender, EventArgs e) {
            try {
                // Nothing runs in the designer or when the component is not sited in a container.
                if(DesignMode || Site == null)
                    return;

                var grid = sender as GridControl;
                if(grid != null) {
                    // Filtering standardmässig auf true setzen
                    if(!_filters.ContainsKey(grid))
                        _filters[grid] = true;

                    // Standard Viewoptionen speichern
                    foreach(var curView in grid.ViewCollection.OfType<GridView>()) {
                        // Auto width is turned off for every view before the layout is captured,
                        // so the standard layout holds explicit column widths.
                        curView.OptionsView.ColumnAutoWidth = false;

                        var viewOptions = new StandardViewOptions {
                            MultiSelect = curView.OptionsSelection.MultiSelect,
                            EnableAppearanceFocusedCell = curView.OptionsSelection.EnableAppearanceFocusedCell,
                            Editable = curView.OptionsBehavior.Editable,
                            EnableGroupPanelMenu = curView.OptionsMenu.EnableGroupPanelMenu,
                            EvenRowBackColor = curView.Appearance.EvenRow.BackColor,
                            UseEvenRowBackColor = curView.OptionsView.EnableAppearanceEvenRow,
                            ShowGroupedColumns = curView.OptionsView.ShowGroupedColumns,
                        };

                        // speichere die FormatCondition
                        foreach(StyleFormatCondition formatCondition in curView.FormatConditions) {
                            viewOptions.StyleFormatConditions.Add(formatCondition);
                        }

                        // speichere die Spalten Optionen
                        foreach(GridColumn column in curView.Columns) {
                            var columnOptions = new StandardViewOptions.StandardColumnOptions {
                                FilterMode = column.FilterMode,
                                Caption = column.Caption,
                                Tooltip = column.ToolTip
                            };
                            // Dictionary.Add throws on a duplicate column Name, and the next Add
                            // throws for a view captured twice; either exception ends this handler
                            // and is only traced.
                            viewOptions.ColumnOptions.Add(column.Name, columnOptions);
                        }

                        _standardViewOptions.Add(curView, viewOptions);
                    }

                    // The standard layout is captured before any saved view is applied, so
                    // "Standard" always restores the layout as designed.
                    GridHelper.SaveLayout(grid, _standardLayouts);

                    // Must be set before LoadCurrentViews, which builds its file path from this
                    // directory.
                    _controllerProfileDir = ProfileHelper.GetProfileLocation(grid);

                    // LoadCurrentViews replaces the whole dictionary, including entries for other
                    // grids.
                    LoadCurrentViews();

                    foreach(var curView in grid.ViewCollection.OfType<GridView>()) {
                        var viewKey = GetCurrentView(curView);

                        // With no recorded view, the grid falls back to "__Current__", the unsaved
                        // state of the last session.
                        if(string.IsNullOrEmpty(viewKey))
                            viewKey = CurrentViewName;

                        // Global view names carry the "¯¯GlobaleAnsicht¯¯" suffix in the
                        // current-view list; it is removed before the name is used as a file name.
                        var global = GridViewAnsicht.IsGlobaleAnsicht(viewKey);
                        if(global)
                            viewKey = GridViewAnsicht.EntferneGlobalKennzeichen(viewKey);

                        var ansicht = new GridViewAnsicht(curView, viewKey, global);

                        // A missing file leaves the designed layout in place, but the view is
                        // still registered below so later changes are tracked and saved as
                        // "__Current__".
                        if(File.Exists(ansicht.FileNameAnsicht))
                            LoadAnsicht(ansicht);

                        _gridAnsichten[curView] = ansicht;
                        var context = new ProfileContext(ansicht.KeyForGridView);
                        // SaveCurrentViews indexes this dictionary for every registered view, so
                        // both entries must be set together.
                        _gridCurrentProfilPfad[curView] = ProfileHelper.GetProfileLocation(grid, context);

                    }

                    foreach(var view in grid.ViewCollection.OfType<GridView>()) {
                        view.PopupMenuShowing += view_PopupMenuShowing;
                    }

                    // Subscribed once per loaded grid, so disposal saves all views once for each
                    // loaded grid.
                    Disposed += GridProfileController_Disposed;

                    // GridProfileLoaded feuern
                    var handler = GridProfileLoaded;
                    if(handler != null) {
                        var args = new GridProfileLoadedEventArgs() {CurrentGrid = grid};
                        handler(this, args);
                    }

                }
            }
            catch(Exception exc) {
                // Load errors are only traced; the grid stays usable without profiles.
                Static.Trace.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                    "GridProfileController::grid_Load() {0}", exc);
            }
        }

        private void view_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e) {
            var view = sender as GridView;
            // Only the column header menu is replaced; all other grid menus stay as they are.
            if(e.MenuType != GridMenuType.Column)
                return;

            // A column menu opened outside a column header is suppressed entirely.
            if(!e.HitInfo.InColumn) {
                e.Allow = false;
                return;
            }

            // Menü löschen oder neu anlegen
            if(_menu == null) {
                barManager1.Form = view.GridControl;
                _menu = new PopupMenu(barManager1);

                _repositoryViewName = new RepositoryItemTextEdit();
                _repositoryViewName.KeyDown += repositoryViewName_KeyDown;
            }
            else {
                // The menu is rebuilt on every opening, so the old links are hidden and removed
                // first.
                _menu.HidePopup();
                _menu.ClearLinks();
            }
            // Clearing e.Menu suppresses the built-in column menu in favour of the custom one.
            e.Menu = null;

            // Spaltenauswahl
            var columnSelectionMenu = new BarSubItem(barManager1, "&Spaltenauswahl");
            _menu.AddItem(columnSelectionMenu);

            // neue top-level Buttons hinzufügen
            CreateToplevelMenu(_menu, e.HitInfo.Column, view);

            // Submenues anlegen
            // erstelle die Submenüs
            var viewSubMenu = new BarSubItem(barManager1, "&Ansichten");
            var optionSubMenu = new BarSubItem(barManager1, "&Einstellungen");
            var exportSubMenu = new BarSubItem(barManager1, "E&xport");

            var printItem = new BarButtonItem(barManager1, "&Druckvorschau") {
                CloseSubMenuOnClick = true,
                Tag = view
            };
            printItem.ItemClick += printExcel_ItemClick;

            CreateColumnMenu(columnSelectionMenu, view);
            CreateViewMenu(viewSubMenu, view);
            CreateExportMenu(exportSubMenu, view);
            CreateOptionMenu(optionSubMenu, view);

            _menu.AddItem(viewSubMenu).BeginGroup = true;
            _menu.AddItem(optionSubMenu);
            _menu.AddItem(exportSubMenu).BeginGroup = true;
            _menu.AddItem(printItem);

            // Popup anzeigen
            _menu.ShowPopup(view.GridControl.PointToScreen(e.HitInfo.HitPoint));

        }

        private void btnFixColumn_ItemClick(object sender, ItemClickEventArgs e) {
            var column = e.Item.Tag as GridColumn;
            if(column != null) {
                // The item's Down state decides: checked pins the column left, unchecked unpins;
                // an item that is not a BarButtonItem always unpins.
                column.Fixed = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down ? FixedStyle.Left : FixedStyle.None;
                // The pinned columns are read into the registered view so they are saved with it;
                // an unregistered view is skipped.
                SaveFixedColumns(column.View as GridView);
            }
        }

        private void btnEditFilter_ItemClick(object sender, ItemClickEventArgs e) {
            var column = e.Item.Tag as GridColumn;
            if(column != null) {
                column.View.ShowFilterEditor(column);
            }
        }

        private void btnDeleteFilter_ItemClick(object sender, ItemClickEventArgs e) {
            var column = e.Item.Tag as GridColumn;
            if(column != null) {
                column.View.ClearColumnsFilter();
            }
        }

        private void btnBestFitAll_ItemClick(object sender, ItemClickEventArgs e) {
            var column = e.Item.Tag as GridColumn;
            if(column != null) {
                if(column.View is GridView)
                    ((GridView)column.View).BestFitColumns();
                ResizeLastColumn(column.View.GridControl);
            }
        }

        private void btnBestFit_ItemClick(object sender, ItemClickEventArgs e) {
            var column = e.Item.Tag as GridColumn;
            if(column != null) {
                column.BestFit();
                ResizeLastColumn(column.View.GridControl);
            }
        }

        private void columnButton_ItemClick(object sender, ItemClickEventArgs e) {
            var column = e.Item.Tag as GridColumn;
            if(column != null) {
                column.Visible = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down;
            }
        }

        private void filterStore_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                // This item is only created when _gridAnsichten holds the view (see
                // CreateOptionMenu), so the indexer finds it.
                _gridAnsichten[view].AdditionalData.RestoreFilter = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down;
            }
        }

        private void viewExec_ItemClick(object sender, ItemClickEventArgs e) {
            // Kept in memory only; SaveCurrentViews writes it to UserDataFileName.
            UserData.StartAssociatedProgram = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down;
        }

        private void filterPanelVisible_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                view.OptionsView.ShowFilterPanelMode = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down ? ShowFilterPanelMode.ShowAlways : ShowFilterPanelMode.Never;
            }
        }

        private void filterLine_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                view.OptionsView.ShowAutoFilterRow = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down;
            }
        }

        private void groupPanel_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                view.OptionsView.ShowGroupPanel = e.Item is BarButtonItem && ((BarButtonItem)e.Item).Down;
            }
        }

        private void printExcel_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                // The preview covers the whole GridControl, not only this view.
                var printer = new ComponentPrinter(view.GridControl);

                printer.CreateDocument();
                printer.ShowPreview(view.GridControl.LookAndFeel);
            }
        }

        private void exportText_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                var fullFilName = GetExportFileName("Text Dateien (*.txt)|*.txt", ".txt", view.GridControl);
                if(!string.IsNullOrEmpty(fullFilName)) {
                    view.ExportToText(fullFilName);
                    ExecuteFile(fullFilName);

                }
            }
        }

        private void exportHTML_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                var fullFilName = GetExportFileName("HTML Dateien (*.htm)|*.htm", ".htm", view.GridControl);
                if(!string.IsNullOrEmpty(fullFilName)) {
                    view.ExportToHtml(fullFilName);
                    ExecuteFile(fullFilName);
                }
            }
        }

        private void exportPDF_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                var fullFilName = GetExportFileName("PDF Dateien (*.pdf)|*.pdf", ".pdf", view.GridControl);
                if(!string.IsNullOrEmpty(fullFilName)) {
                    view.ExportToPdf(fullFilName);
                    ExecuteFile(fullFilName);
                }
            }
        }

        private void exportRTF_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                var fullFilName = GetExportFileName("Rich Text (RTF) Dateien (*.rtf)|*.rtf", ".rtf", view.GridControl);
                if(!string.IsNullOrEmpty(fullFilName)) {
                    view.ExportToRtf(fullFilName);
                    ExecuteFile(fullFilName);

                }
            }
        }

        private void exportExcel_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            if(view != null) {
                var fullFilName = GetExportFileName("Excel Dateien (*.xlsx)|*.xlsx|Excel Dateien alt (*.xls)|*.xls", ".xlsx", view.GridControl);
                if(!string.IsNullOrEmpty(fullFilName)) {
                    // The chosen extension decides the format: ".xls" in any case gets the old
                    // format, everything else is written as xlsx.
                    if(Path.GetExtension(fullFilName).ToLower() == ".xls") {
                        view.ExportToXls(fullFilName);
                    }
                    else {
                        view.ExportToXlsx(fullFilName);
                    }
                    ExecuteFile(fullFilName);
                }
            }
        }

        private void GridProfileController_Disposed(object sender, EventArgs e) {
            SaveCurrentViews();
        }

        private void viewStandard_ItemClick(object sender, ItemClickEventArgs e) {
            var ansicht = e.Item.Tag as GridViewAnsicht;
            if(ansicht != null) {
                SetzeStandardAnsicht(ansicht.GridView);
                // The item is checked by hand so the menu shows the standard view as active.
                if(e.Item is BarButtonItem) ((BarButtonItem)e.Item).Down = true;
            }
        }

        private void viewItem_ItemClick(object sender, ItemClickEventArgs e) {
            var ansicht = e.Item.Tag as GridViewAnsicht;
            if(ansicht != null) {
                if(e.Item is BarButtonItem) ((BarButtonItem)e.Item).Down = true;
                LoadAnsicht(ansicht);
                // The event reports the view's name and whether it is global.
                GridProfileViewSelectedEventFeuern(ansicht.AnsichtName, ansicht.GlobaleAnsicht);
            }
        }

        private void saveCurrentView_ItemClick(object sender, ItemClickEventArgs e) {
            var activView = e.Item.Tag as GridViewAnsicht;

            if(activView != null) {
                SaveAnsicht(activView);
            }
        }

        private void viewManagement_ItemClick(object sender, ItemClickEventArgs e) {
            var view = e.Item.Tag as GridView;
            // The right to change global views is checked each time the manager opens.
            using(var frm = new ProfileManagerForm(this, view, CanChangeGlobaleAnsichten(view.GridControl))) {
                frm.ShowDialog(view.GridControl);

                // The manager may have deleted or renamed the current view; the suffix is removed
                // before looking the name up in the matching list.
                var currentAnsicht = GetCurrentView(view);
                var global = GridViewAnsicht.IsGlobaleAnsicht(currentAnsicht);
                if(global)
                    currentAnsicht = GridViewAnsicht.EntferneGlobalKennzeichen(currentAnsicht);
                // If the current view no longer exists, the grid is marked as showing
                // "__Current__".
                if(currentAnsicht != StandardViewName && !GetAnsichten(view, global).Contains(currentAnsicht))
                    SetCurrentView(view, CurrentViewName);
            }
        }

        private void repositoryViewName_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Return) {
                
                var textEdit = sender as DevExpress.XtraEditors.TextEdit;

                if(textEdit != null) {
                    // bei einer abweichenden Ansicht den Wert setzen
                    if(textEdit.Text != StandardViewName) {
                        // The editor's Tag is rebound to the menu's GridView in CreateViewMenu;
                        // views saved from here are always user views.
                        var neueAnsicht = new GridViewAnsicht(_repositoryViewName.Tag as GridView, textEdit.Text, false);

                        neueAnsicht.LeseFixierteSpalten();//Fixierte Spalten mit in den aktuellen Ansichts-Namen speichern bzw aktualisieren. 
                                                          //Wenn der Ansichten-Name identisch ist wird die vorhandene Fixierung überschrieben.

                        SaveAnsicht(neueAnsicht);
                        // Stored without suffix, which marks a user view.
                        SetCurrentView(_repositoryViewName.Tag as GridView, textEdit.Text);
                        GridProfileViewSelectedEventFeuern(neueAnsicht.AnsichtName, neueAnsicht.GlobaleAnsicht);
                    }
                }

                _menu.HidePopup();
            }
        }

        internal static string MakeKeyForGridView(GridView gridView) {
            // Key of a view across files and dictionaries, e.g. grid "gridOrders" with view
            // "gridView1" gives "gridOrders_gridView1"; control names must therefore be unique.
            return string.Format("{0}_{1}", gridView.GridControl.Name, gridView.Name);
        }

        internal static string MakeProfileEntryFromShortName(string profileLocation, string shortName) {
            // For example "C:\P" and "Offen" give "C:\P\Offen.grid.xml".
            return Path.Combine(profileLocation, shortName + ".grid.xml");
        }

        internal static string MakeShortNameFromProfileEntry(string entry) {
            string name = Path.GetFileName(entry);

            // For example "Offen.grid.xml" gives "Offen"; the else branch cuts the nine characters
            // of ".grid.xml" without checking, so entries must end in one of the two suffixes.
            if(name.EndsWith(".grid_.xml")) // to not Short named files (immer .grid angehängt)
                name = name.Substring(0, name.Length - ".grid_.xml".Length); // remove Profiling Extension
            else
                name = name.Substring(0, name.Length - ".grid.xml".Length); // remove Profiling Extension

            return name;
        }

        internal static string[] GetProfileEntries(GridView gridView) {
            var key = MakeKeyForGridView(gridView);

            return ProfileHelper.GetProfileEntries(gridView.GridControl, new ProfileContext(key), RegexGridExtension);
        }

        internal static string[] GetGlobalProfileEntries(GridView gridView) {
            var key = MakeKeyForGridView(gridView);
            var context = new ProfileContext(key) {ProfileType = ProfileType.Public};
            return ProfileHelper.GetProfileEntries(gridView.GridControl, context, RegexGridExtension);
        }

        internal static string GetProfileLocation(GridView gridView) {
            var key = MakeKeyForGridView(gridView);
            return ProfileHelper.GetProfileLocation(gridView.GridControl, new ProfileContext(key));
        }

        internal static string GetGlobalProfileLocation(GridView gridView) {
            var key = MakeKeyForGridView(gridView);
            var context = new ProfileContext(key) { ProfileType = ProfileType.Public };
            return ProfileHelper.GetProfileLocation(gridView.GridControl, context);
        }

        private bool IsLayoutChanged(GridView gridView) {
            if(!_gridAnsichten.ContainsKey(gridView))
                return false;

            return _gridAnsichten[gridView].IsAnsichtChanged;
        }

        internal static void ResizeLastColumn(GridControl control) {
            if(control == null) return;

            // Only the focused view of the control is adjusted.
            var view = control.FocusedView as GridView;
            if(view != null && view.VisibleColumns.Count > 0) {
                var info = view.GetViewInfo() as GridViewInfo;

                if(info != null) {
                    // Free width of the column panel, e.g. panel 800 and columns 650 give 150
                    // pixels added to the last visible column; when the columns overflow nothing
                    // is shrunk.
                    var freiepixel = info.ViewRects.ColumnPanelWidth - info.ViewRects.ColumnTotalWidth;
                    if(freiepixel >= 0) {
                        view.VisibleColumns[view.VisibleColumns.Count - 1].Width = view.VisibleColumns[view.VisibleColumns.Count - 1].Width + freiepixel;
                    }
                }
            }
        }

        private string GetExportFileName(string filter, string extension, Control control) {
            string exportDir;

            // is there a custom location we should export to?
            if (CustomExportDataLocation != "")
                exportDir = CustomExportDataLocation;
            else
                exportDir = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.Private, default(ModuleNumber), "TabellenExport"));
                                
            using(var saveFileDialog = new SaveFileDialog() {
                InitialDirectory = exportDir,
                Filter = filter,
                RestoreDirectory = true,
                AddExtension = true,
                DefaultExt = extension.Substring(1)
            }) {
                if(saveFileDialog.ShowDialog(control) == DialogResult.OK) {
                    return saveFileDialog.FileName;
                }
            }
            // An empty string means the dialog was cancelled; callers skip the export then.
            return "";
        }

        private void LoadImages() {
            var imagesListResources = DevExpress.Utils.ResourceImageHelper.CreateImageListFromResources(
                "DevExpress.XtraGrid.Images.GridColumnMenu.png", typeof(GridMenuImages).Assembly,
                new Size(16, 16));
            // The ImageIndex values used in the menus index into this list.
            barManager1.Images = imagesListResources;
        }

        private void ExecuteFile(string fileName) {
            if (UserData.StartAssociatedProgram) {
                // Shell execute opens the exported file with the program associated with its
                // extension.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { UseShellExecute = true, FileName = fileName });
            }
        }

        private bool CanChangeGlobaleAnsichten(GridControl grid) {
            // Without a project set for the grid, everyone may change global views.
            var result = true;
            if(_projects.ContainsKey(grid) && !string.IsNullOrEmpty(_projects[grid])) {
                var projekt = _projects[grid];
                if(_rights.ContainsKey(grid) && !string.IsNullOrEmpty(_rights[grid])) {
                    // if project AND right was set then we look on the right with the specified name
                    var right = _rights[grid];
                    // The right name is used only when a project is set as well; any nonzero value
                    // grants the right.
                    result = ApplicationFactory.Application.GetRight(projekt, right) != 0;
                }
                else {
                    // only 1 right was set an we looked for the rightname
                    result = ApplicationFactory.Application.GetRight(projekt);
                }
            }
            return result;
        }

        private void CreateToplevelMenu(PopupMenu menu, GridColumn hitColumn, GridView view) {
            // sets the visibility state of the hitted column
            var fixColumn = new BarButtonItem(barManager1, "Spalte links fixieren") {
                ButtonStyle = BarButtonStyle.Check,
                CloseSubMenuOnClick = true,
                Tag = hitColumn
            };
            fixColumn.ItemClick += btnFixColumn_ItemClick;
            // The check state mirrors whether the column is currently pinned left.
            fixColumn.Down = hitColumn.Fixed == FixedStyle.Left;

            // best fit des hitted column
            var bestFitColumn = new BarButtonItem(barManager1, "Spaltenbreite automatisch anpassen") {
                CloseSubMenuOnClick = true,
                Tag = hitColumn,
                ImageIndex = 6
            };
            bestFitColumn.ItemClick += btnBestFit_ItemClick;

            // best fit alle, auch des hitted column
            var bestFitAllColumn = new BarButtonItem(barManager1, "Alle Spaltenbreiten automatisch anpassen") {
                CloseSubMenuOnClick = true,
                Tag = hitColumn,
                ImageIndex = 9
            };
            bestFitAllColumn.ItemClick += btnBestFitAll_ItemClick;

            // löscht den Filter aller Spalten der Tabelle
            var removeFilter = new BarButtonItem(barManager1, "Filter löschen") {
                CloseSubMenuOnClick = true,
                Tag = hitColumn,
                ImageIndex = 7
            };
            removeFilter.ItemClick += btnDeleteFilter_ItemClick;

            menu.AddItems(new BarItem[] { fixColumn, bestFitColumn, bestFitAllColumn });

            menu.AddItem(removeFilter).BeginGroup = true;

            // Allow edit filter manually.
            if(_filters.ContainsKey(view.GridControl) && _filters[view.GridControl]) {
                // editiert den Filter der Spalte manuell
                var editFilter = new BarButtonItem(barManager1, "Erweiterte Filterfunktionen") {
                    CloseSubMenuOnClick = true,
                    Tag = hitColumn,
                    ImageIndex = 8
                };
                editFilter.ItemClick += btnEditFilter_ItemClick;

                menu.AddItem(editFilter);
            }
        }

        private void CreateColumnMenu(BarSubItem menu, GridView view) {
            foreach(GridColumn column in view.Columns) {
                var columnName = column.Caption;
                // An empty caption falls back to the field name as the label.
                if(columnName == string.Empty) columnName = column.FieldName;

                var subitem = new BarButtonItem(barManager1, columnName) {
                    CloseSubMenuOnClick = false, // menü NICHT schließen wenn der Button angeklickt wird
                    ButtonStyle = BarButtonStyle.Check,
                    Down = column.Visible,
                    Tag = column
                };

                // ändert die Spaltensichtbarkeit
                subitem.ItemClick += columnButton_ItemClick;
                // Columns hidden from the customization form get no entry here.
                if(column.OptionsColumn.ShowInCustomizationForm) {
                    menu.AddItem(subitem);
                }
            }
        }

        private void CreateOptionMenu(BarSubItem menu, GridView view) {
            var groupPanel = new BarButtonItem(barManager1, "Gruppierungsbereich sichtbar") {
                CloseSubMenuOnClick = true,
                ButtonStyle = BarButtonStyle.Check,
                Down = view.OptionsView.ShowGroupPanel,
                ImageIndex = 3,
                Tag = view
            };
            groupPanel.ItemClick += groupPanel_ItemClick;
            menu.AddItem(groupPanel);

            var filterLine = new BarButtonItem(barManager1, "Filterzeile sichtbar") {
                CloseSubMenuOnClick = true,
                ButtonStyle = BarButtonStyle.Check,
                Down = view.OptionsView.ShowAutoFilterRow,
                ImageIndex = 10,
                Tag = view
            };
            filterLine.ItemClick += filterLine_ItemClick;
            menu.AddItem(filterLine);

            if(_filters.ContainsKey(view.GridControl) && _filters[view.GridControl]) {
                // zeigt das Filterpanel sichtbar bzw schaltet es aus
                var filterPanel = new BarButtonItem(barManager1, "Filter im Fuss sichtbar") {
                    CloseSubMenuOnClick = true,
                    ButtonStyle = BarButtonStyle.Check,
                    Down = view.OptionsView.ShowFilterPanelMode == ShowFilterPanelMode.ShowAlways,
                    Tag = view
                };
                filterPanel.ItemClick += filterPanelVisible_ItemClick;
                menu.AddItem(filterPanel);

                // Spezielle Einstellungen
                if(_gridAnsichten.ContainsKey(view)) {
                    // ändert ob der Filter mitgespeichert wird oder nicht
                    var filterStore = new BarButtonItem(barManager1, "Filter mitspeichern") {
                        CloseSubMenuOnClick = true,
                        ButtonStyle = BarButtonStyle.Check,
                        Down = _gridAnsichten[view].AdditionalData.RestoreFilter,
                        Tag = view
                    };
                    filterStore.ItemClick += filterStore_ItemClick;

                    // switch Filter storing 
                    menu.AddItem(filterStore);
                }
            }

            // Erweiterte Einstellungen
            var exSetting = new BarSubItem(barManager1, "Spezielle Einstellungen");
            var viewExec = new BarButtonItem(barManager1, "Export startet Anwendung") {
                ButtonStyle = BarButtonStyle.Check,
                CloseSubMenuOnClick = true,
                Down = UserData.StartAssociatedProgram,
                Tag = view
            };
            viewExec.ItemClick += viewExec_ItemClick;
            exSetting.AddItems(new BarItem[]{viewExec});
            menu.AddItem(exSetting);
        }

        private void CreateExportMenu(BarSubItem menu, GridView view) {
            var exportExcel = new BarButtonItem(barManager1, "Excel") {
                CloseSubMenuOnClick = true,
                Tag = view
            };
            exportExcel.ItemClick += exportExcel_ItemClick;

            var exportRTF = new BarButtonItem(barManager1, "Word (RTF)") {
                CloseSubMenuOnClick = true,
                Tag = view
            };
            exportRTF.ItemClick += exportRTF_ItemClick;

            var exportPDF = new BarButtonItem(barManager1, "PDF") {
                CloseSubMenuOnClick = true,
                Tag = view
            };
            exportPDF.ItemClick += exportPDF_ItemClick;

            var exportHTML = new BarButtonItem(barManager1, "HTML") {
                CloseSubMenuOnClick = true,
                Tag = view
            };
            exportHTML.ItemClick += exportHTML_ItemClick;

            var exportText = new BarButtonItem(barManager1, "Text") {
                CloseSubMenuOnClick = true,
                Tag = view
            };
            exportText.ItemClick += exportText_ItemClick;

            menu.AddItems(new BarItem[] { exportExcel, exportRTF, exportPDF, exportHTML, exportText });
        }

        private void CreateViewMenu(BarSubItem viewSubMenu, GridView gridView) {
            var key = MakeKeyForGridView(gridView);

            // Store Current View
            var editItem = new BarEditItem(barManager1) {
                Caption = "Speichern als",
                Width = 150,
                Edit = _repositoryViewName
            };

            // The shared name editor is bound to the view the menu is being built for, so Enter
            // saves to this view.
            _repositoryViewName.Tag = gridView;
            viewSubMenu.AddItem(editItem);

            if(_currentViews.ContainsKey(key)) {
                var viewName = _currentViews[key];
                // "Save changes" is offered only for a named view, not for "Standard" or
                // "__Current__", and only when its layout changed.
                if(viewName != StandardViewName && viewName != CurrentViewName) {
                    // settings changed
                    if(IsLayoutChanged(gridView)) {
                        var globalflag = GridViewAnsicht.IsGlobaleAnsicht(viewName);
                        var canChangeGlobaleAnsichten = true;
                        // A global view can only be overwritten with the right to change global
                        // views.
                        if(globalflag) {
                            viewName = GridViewAnsicht.EntferneGlobalKennzeichen(viewName);
                            canChangeGlobaleAnsichten = CanChangeGlobaleAnsichten(gridView.GridControl);
                        }

                        if(canChangeGlobaleAnsichten) {
                            // creates the view if it does not exists
                            var ansicht = _gridAnsichten.ContainsKey(gridView)
                                    ? _gridAnsichten[gridView]
                                    : new GridViewAnsicht(gridView, viewName, globalflag);

                            var saveCurrent = new BarButtonItem(barManager1, string.Format("Änderungen speichern ({0}) ", viewName)) {
                                CloseSubMenuOnClick = true,
                                Tag = ansicht
                            };
                            saveCurrent.ItemClick += saveCurrentView_ItemClick;

                            // store current view
                            viewSubMenu.AddItem(saveCurrent);
                        }
                    }
                }
            }

            // ein Menüpunkt zur Verwaltung der Ansichten
            var viewManagement = new BarButtonItem(barManager1, "Verwaltung") {
                CloseSubMenuOnClick = true,
                Tag = gridView
            };
            viewManagement.ItemClick += viewManagement_ItemClick;
            viewSubMenu.AddItem(viewManagement).BeginGroup = true;

            // Liste der benutzerspezifischen Ansichten einfügen
            bool first = true;
            foreach(var profileName in GetAnsichten(gridView, false)) {
                if(profileName != StandardViewName) {
                    var subitem = new BarButtonItem(barManager1, profileName) {
                        ButtonStyle = BarButtonStyle.Check,
                        CloseSubMenuOnClick = true

                    };
                    subitem.ItemClick += viewItem_ItemClick;
                    // User views match the current name as stored, without suffix.
                    if(_currentViews.ContainsKey(key) && _currentViews[key] == profileName) {
                        subitem.Down = true;
                        if(_gridAnsichten.ContainsKey(gridView)) {
                            subitem.Tag = _gridAnsichten[gridView];
                        }
                    }
                    // A view that is not the current one gets a new view object for its name.
                    if(subitem.Tag == null) subitem.Tag = new GridViewAnsicht(gridView, profileName, false);

                    var link = viewSubMenu.AddItem(subitem);
                    // A separator goes above the first entry of each list.
                    if(first) {
                        link.BeginGroup = true;
                        first = false;
                    }
                }
            }
            

            // Liste der globalen Ansichten einfügen
            first = true;
            foreach(var profileName in GetAnsichten(gridView, true)) {
                if(profileName != StandardViewName) {
                    var subitem = new BarButtonItem(barManager1, profileName) {
                        ButtonStyle = BarButtonStyle.Check,
                        CloseSubMenuOnClick = true

                    };
                    subitem.ItemClick += viewItem_ItemClick;
                    // Global views match only with the suffix appended to the name.
                    if(_currentViews.ContainsKey(key) && _currentViews[key] == profileName + "¯¯GlobaleAnsicht¯¯") {
                        subitem.Down = true;
                        if(_gridAnsichten.ContainsKey(gridView)) {
                            subitem.Tag = _gridAnsichten[gridView];
                        }
                    }
                    if(subitem.Tag == null)
                        subitem.Tag = new GridViewAnsicht(gridView, profileName, true);

                    var link = viewSubMenu.AddItem(subitem);
                    if(first) {
                        link.BeginGroup = true;
                        first = false;
                    }
                }
            }

            // add Standard view entry
            var standardViewItem = new BarButtonItem(barManager1, StandardViewName) {
                ButtonStyle = BarButtonStyle.Check,
                CloseSubMenuOnClick = true
            };
            standardViewItem.ItemClick += viewStandard_ItemClick;
            if(_currentViews.ContainsKey(key) && _currentViews[key] == StandardViewName) {
                standardViewItem.Down = true;
                if(_gridAnsichten.ContainsKey(gridView)) {
                    standardViewItem.Tag = _gridAnsichten[gridView];
                }
            }
            // A "Standard" item is always added last and treated as a global view.
            if(standardViewItem.Tag == null) standardViewItem.Tag = new GridViewAnsicht(gridView, StandardViewName, true);

            viewSubMenu.AddItem(standardViewItem).BeginGroup = true;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            // Component.Dispose raises Disposed, which runs SaveCurrentViews once for every grid
            // that subscribed in grid_Load.
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            barManager1 = new BarManager(components);
            ((ISupportInitialize)barManager1).BeginInit();
            barManager1.MaxItemId = 0;
            ((ISupportInitialize)barManager1).EndInit();
        }
        #endregion
    }
}
