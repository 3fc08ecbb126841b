/*
 * Dialog for managing a grid view's saved views. It shows the user's own views and the global
 * views in two lists and lets the user delete one or copy one to the other side.
 * GridProfileController supplies the lists and performs deletion, while GridViewAnsicht copies the
 * files. Every change reloads both lists, which also recomputes which buttons are enabled.
 * Selecting an entry in one list clears the other, so the buttons act on at most one view. Actions
 * on global views check canChangeGlobal again in their handlers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Dorrinex.Windows.DX {
    /// <summary>
    /// Verwaltung der Ansichten eines GridViews: listet die eigenen und die globalen Ansichten, löscht eine
    /// und kopiert zwischen eigenen und globalen Ansichten. Globale Ansichten ändert nur, wer das Recht hat.
    /// </summary>
    internal class ProfileManagerForm : Form {

        private readonly GridProfileController _controller;
        private readonly GridView _gridView;
        /// <summary>
        /// Without this right, global views can only be copied into the user's own views.
        /// </summary>
        private readonly bool _canChangeGlobal;

        private ListBox listBenutzer;
        private ListBox listGlobal;
        private Button btnLoeschen;
        private Button btnNachGlobal;
        private Button btnNachBenutzer;
        private Button btnSchliessen;

        public ProfileManagerForm(GridProfileController controller, GridView gridView, bool canChangeGlobal) {
            _controller = controller;
            _gridView = gridView;
            _canChangeGlobal = canChangeGlobal;
            InitializeComponent();
            LadeListen();
        }

        private void LadeListen() {
            listBenutzer.Items.Clear();
            // Reloading after each action also drops the selection, so the buttons go back to
            // disabled.
            listBenutzer.Items.AddRange(GridProfileController.GetAnsichten(_gridView, false).ToArray());
            listGlobal.Items.Clear();
            // "Standard" ist keine Datei und kann weder gelöscht noch kopiert werden.
            listGlobal.Items.AddRange(GridProfileController.GetAnsichten(_gridView, true).Where(a => a != GridProfileController.StandardViewName).ToArray());
            AktualisiereKnoepfe();
        }

        private void AktualisiereKnoepfe() {
            var benutzer = listBenutzer.SelectedItem != null;
            var global = listGlobal.SelectedItem != null;
            // Delete is enabled for an own view, or for a global view only with the right to
            // change globals.
            btnLoeschen.Enabled = benutzer || (global && _canChangeGlobal);
            btnNachGlobal.Enabled = benutzer && _canChangeGlobal;
            btnNachBenutzer.Enabled = global;
        }

        private void btnLoeschen_Click(object sender, EventArgs e) {
            // The own list is checked first. Because selection is exclusive between the lists, at
            // most one branch applies.
            if(listBenutzer.SelectedItem != null)
                _controller.DeleteLayout(_gridView, (string)listBenutzer.SelectedItem, false);
            else if(listGlobal.SelectedItem != null && _canChangeGlobal)
                _controller.DeleteLayout(_gridView, (string)listGlobal.SelectedItem, true);
            LadeListen();
        }

        private void btnNachGlobal_Click(object sender, EventArgs e) {
            if(listBenutzer.SelectedItem != null && _canChangeGlobal)
                Kopiere((string)listBenutzer.SelectedItem, false);
        }

        private void btnNachBenutzer_Click(object sender, EventArgs e) {
            if(listGlobal.SelectedItem != null)
                Kopiere((string)listGlobal.SelectedItem, true);
        }

        private void Kopiere(string ansichtName, bool vonGlobal) {
            // The target has the same name in the other folder. KopiereNach overwrites an existing
            // target view of that name.
            var quelle = new GridViewAnsicht(_gridView, ansichtName, vonGlobal);
            quelle.KopiereNach(new GridViewAnsicht(_gridView, ansichtName, !vonGlobal));
            LadeListen();
        }

        private void Liste_SelectedIndexChanged(object sender, EventArgs e) {
            // Es ist immer nur in einer der beiden Listen eine Ansicht ausgewählt.
            var andere = sender == listBenutzer ? listGlobal : listBenutzer;
            // Clearing only when this list has a selection matters: clearing raises the other
            // list's event with no selection, which then does not clear back, so the two handlers
            // do not bounce.
            if(((ListBox)sender).SelectedItem != null)
                andere.ClearSelected();
            AktualisiereKnoepfe();
        }

        private void InitializeComponent() {
            var lblBenutzer = new Label { Text = "Eigene Ansichten", Location = new Point(12, 9), AutoSize = true };
            var lblGlobal = new Label { Text = "Globale Ansichten", Location = new Point(222, 9), AutoSize = true };
            listBenutzer = new ListBox { Name = "listBenutzer", Location = new Point(12, 28), Size = new Size(200, 200) };
            listGlobal = new ListBox { Name = "listGlobal", Location = new Point(222, 28), Size = new Size(200, 200) };
            btnLoeschen = new Button { Name = "btnLoeschen", Text = "Löschen", Location = new Point(12, 238), Size = new Size(90, 23) };
            btnNachGlobal = new Button { Name = "btnNachGlobal", Text = "Global kopieren", Location = new Point(108, 238), Size = new Size(104, 23) };
            btnNachBenutzer = new Button { Name = "btnNachBenutzer", Text = "Als eigene kopieren", Location = new Point(222, 238), Size = new Size(120, 23) };
            btnSchliessen = new Button { Name = "btnSchliessen", Text = "Schließen", Location = new Point(347, 238), Size = new Size(75, 23), DialogResult = DialogResult.OK };

            listBenutzer.SelectedIndexChanged += Liste_SelectedIndexChanged;
            listGlobal.SelectedIndexChanged += Liste_SelectedIndexChanged;
            btnLoeschen.Click += btnLoeschen_Click;
            btnNachGlobal.Click += btnNachGlobal_Click;
            btnNachBenutzer.Click += btnNachBenutzer_Click;

            Controls.AddRange(new Control[] { lblBenutzer, lblGlobal, listBenutzer, listGlobal, btnLoeschen, btnNachGlobal, btnNachBenutzer, btnSchliessen });
            AcceptButton = btnSchliessen;
            CancelButton = btnSchliessen;
            ClientSize = new Size(434, 273);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ProfileManagerForm";
            Text = "Verwaltung der Ansichten";
        }
    }
}
