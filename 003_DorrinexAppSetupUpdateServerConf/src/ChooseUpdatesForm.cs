/*
 * Shows the update packages found in a download folder as a checkbox grid and writes the user's
 * choices back through the extsetup.dll patch calls. The constructor stores the folder, builds the
 * controls, then InitializeList scans the folder with GetUpdateList and binds the result to the
 * grid. Each *.inf file that the native code accepts as a patch and that has a usable title
 * becomes an UpdateItem, pre-ticked from its stored patch status. Ticking or unticking a row also
 * ticks or unticks that package's direct dependencies among the listed items. Only the OK button
 * writes the Selected flags back; closing the form any other way writes nothing.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public class ChooseUpdatesForm : XtraForm
    {
        private DevExpress.XtraGrid.GridControl gridControlUpdates;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewUpdates;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraGrid.Columns.GridColumn colIsActivated;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDate;

        /// <summary>
        /// Folder scanned by InitializeList; it must be set before that call in the constructor.
        /// </summary>
        private string _downloadDir;


        /// <summary>
        /// Grid data source; InitializeList replaces the empty list created in the constructor with
        /// the scanned one.
        /// </summary>
        public BindingList<UpdateItem> Updates { get; set; }

        public ChooseUpdatesForm(string downloadDir)
        {
            // The folder scan and the native calls run synchronously inside the constructor, so
            // the wait cursor covers them.
            Cursor.Current = Cursors.WaitCursor;
            _downloadDir = downloadDir;
            Updates = new BindingList<UpdateItem>();
            InitializeComponent();
            // Must come after InitializeComponent, because it assigns
            // gridControlUpdates.DataSource and that control is created there.
            InitializeList();
            Cursor.Current = Cursors.Default;
        }

        public static BindingList<UpdateItem> GetUpdateList(string downloadDir)
        {
            BindingList<UpdateItem> result = new BindingList<UpdateItem>();
            System.IO.DirectoryInfo patchlist = new System.IO.DirectoryInfo(downloadDir);
            // A missing folder is not an exception: the user sees an error box and an empty list
            // is returned.
            if (patchlist.Exists)
            {
                foreach (System.IO.FileInfo fileinfo in patchlist.GetFiles("*.inf"))
                {
                    if (DllImportUpdateServerAndProxy.ISetupIsValidPatch(fileinfo.FullName))
                    {
                        // The buffer capacity is passed as the size limit for the native call.
                        System.Text.StringBuilder title = new System.Text.StringBuilder(1024);
                        DllImportUpdateServerAndProxy.ISetupGetTitle(title, title.Capacity, fileinfo.FullName);
                        // A title that is empty or starts with "<" drops the file from the list
                        // even though it counts as a valid patch.
                        if (!String.IsNullOrEmpty(title.ToString()) && 
                            !title.ToString().StartsWith("<"))
                        {
                            StringBuilder date = new StringBuilder(1024);
                            DllImportUpdateServerAndProxy.ISetupGetDate(date, date.Capacity, fileinfo.FullName);
                            string dateString = date.ToString();
                            DateTime helpDate = DateTime.Now;
                            // If parsing fails, TryParse sets helpDate to DateTime.MinValue, so
                            // the DateTime.Now initial value never survives a failure.
                            DateTime.TryParse(dateString, out helpDate);
                            // A string without a zone parses with Unspecified kind, and
                            // ToLocalTime treats that as UTC and shifts it by the local offset.
                            DateTime localDateTime = helpDate.ToLocalTime();
                            UpdateItem updateItem = new UpdateItem(title.ToString(), fileinfo.FullName, localDateTime);
                            // The stored native status decides the initial tick; otherwise the
                            // constructor leaves Selected false.
                            if (DllImportUpdateServerAndProxy.ISetupGetPatchStatus(fileinfo.FullName))
                            {
                                updateItem.Selected = true;
                            }
                            result.Add(updateItem);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Der Download-Ordner\"" + downloadDir + "\" existiert nicht.",
                                "Fehler beim Laden der Updateübersicht",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            return result;
        }


        private void InitializeList()
        {
            Updates = GetUpdateList(_downloadDir);
            gridControlUpdates.DataSource = Updates;
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // Every item's status is written, changed or not, and the native results are not
            // checked.
            foreach (UpdateItem updateItem in Updates)
            {
                DllImportUpdateServerAndProxy.ISetupSetPatchStatus(updateItem.Path, updateItem.Selected);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Runs while the checkbox is being edited, so e.Value holds the new value. Ticking item A
        /// whose dependency string is "B.inf;C.inf", with B already ticked and C not, ticks both,
        /// but the message lists only C's Name. Unticking A unticks B and C too. Only direct
        /// dependencies are followed; nothing recurses into B's or C's own list.
        /// </summary>
        private void gridViewUpdates_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (e.Column == colIsActivated)
            {
                UpdateItem updateItem = gridViewUpdates.GetRow(e.RowHandle) as UpdateItem;
                if (updateItem != null)
                {
                    StringBuilder dependencies = new StringBuilder(2048);
                    bool result = DllImportUpdateServerAndProxy.ISetupGetDependencies(dependencies, dependencies.Capacity, updateItem.Path);
                    // Read right after the call declared with SetLastError; a nonzero code skips
                    // propagation even when the call returned true.
                    int code = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    if(result && code == 0)
                    { 
                        bool neededValue = (bool)e.Value;
                        string missingDependency = "";
                        foreach(string ptc in dependencies.ToString().Split(new char[] {';'}))
                        { 
                            foreach(UpdateItem update in Updates)
                            {
                                // UpdateItem does not override Equals, so this skips the edited
                                // row by reference; the file-name match is case-sensitive and
                                // includes the extension.
                                if(!update.Equals(updateItem) && update.GetFileName().Equals(ptc))
                                {
                                    bool wasSelected = update.Selected;
                                    gridViewUpdates.BeginDataUpdate();
                                    update.Selected = neededValue;
                                    gridViewUpdates.EndDataUpdate();
                                    // Only items that switch from unticked to ticked go into the
                                    // message.
                                    if(neededValue == true && wasSelected == false)
                                    {  
                                        missingDependency = missingDependency + update.Name + "\r\n";
                                    }
                                }
                            }
                        }
                        if(neededValue == true && !String.IsNullOrEmpty(missingDependency))
                        {
                            MessageBox.Show("Das gewählte Update setzt folgende Updates voraus, die mitinstalliert werden: \r\n" + missingDependency,
                                            "Abhängigkeiten Mitinstallieren",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                        }
                    }
                }
                // Redraws the grid so dependency rows changed in code show their new state.
                gridViewUpdates.RefreshData();
            }
        }

        #region GenCode

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlUpdates = new DevExpress.XtraGrid.GridControl();
            this.gridViewUpdates = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsActivated = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUpdates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUpdates)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonOk
            // 
            this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOk.Location = new System.Drawing.Point(301, 228);
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOk.TabIndex = 1;
            this.simpleButtonOk.Text = "OK";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // gridControlUpdates
            // 
            this.gridControlUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlUpdates.MainView = this.gridViewUpdates;
            this.gridControlUpdates.Location = new System.Drawing.Point(12, 12);
            this.gridControlUpdates.DataMember = null;
            this.gridControlUpdates.Name = "gridControlUpdates";
            this.gridControlUpdates.Size = new System.Drawing.Size(364, 210);
            this.gridControlUpdates.TabIndex = 3;
            this.gridControlUpdates.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewUpdates});
            // 
            // gridViewUpdates
            // 
            this.gridViewUpdates.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.gridViewUpdates.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewUpdates.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewUpdates.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewUpdates.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnDate,
            this.colName,
            this.colIsActivated});
            this.gridViewUpdates.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewUpdates.GridControl = this.gridControlUpdates;
            this.gridViewUpdates.Name = "gridViewUpdates";
            this.gridViewUpdates.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewUpdates.OptionsView.ShowGroupPanel = false;
            this.gridViewUpdates.OptionsView.ShowIndicator = false;
            this.gridViewUpdates.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewUpdates_CellValueChanging);
            // 
            // gridColumnDate
            // 
            this.gridColumnDate.Caption = "Datum";
            this.gridColumnDate.DisplayFormat.FormatString = "d";
            this.gridColumnDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnDate.FieldName = "ReleaseDate";
            this.gridColumnDate.Name = "gridColumnDate";
            this.gridColumnDate.OptionsColumn.AllowEdit = false;
            this.gridColumnDate.Visible = true;
            this.gridColumnDate.VisibleIndex = 0;
            this.gridColumnDate.Width = 379;
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 774;
            // 
            // colIsActivated
            // 
            this.colIsActivated.Caption = "Ausgewählt";
            this.colIsActivated.FieldName = "Selected";
            this.colIsActivated.Name = "colIsActivated";
            this.colIsActivated.Visible = true;
            this.colIsActivated.VisibleIndex = 2;
            this.colIsActivated.Width = 311;
            // 
            // ChooseUpdatesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 263);
            this.Controls.Add(this.gridControlUpdates);
            this.Controls.Add(this.simpleButtonOk);
            this.LookAndFeel.SkinName = "Dorrinex";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseUpdatesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Updates auswählen";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUpdates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUpdates)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
