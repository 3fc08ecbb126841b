// Stand-in for DevExpress.XtraPrinting (the DevExpress print engine, which no registry serves):
// ComponentPrinter prints the rows of a grid's main view as a table in a Windows Forms print
// preview; PreviewLocalizer gives its texts.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting.Localization;

namespace DevExpress.XtraPrinting.Localization {
    /// <summary>Die Nummern der Texte; die Zahlenwerte sind Teil des Vertrags mit den Lokalisierungen.</summary>
    public enum PreviewStringId {
        Button_Cancel = 1,
        Button_Ok = 2,
        PreviewForm_Caption = 6
    }

    public class PreviewLocalizer {
        private static PreviewLocalizer _active;

        /// <summary>Die Lokalisierung, die die Vorschau verwendet.</summary>
        public static PreviewLocalizer Active {
            get { return _active ?? (_active = new PreviewLocalizer()); }
            set { _active = value; }
        }

        public virtual string GetLocalizedString(PreviewStringId id) {
            switch(id) {
                case PreviewStringId.Button_Cancel: return "Cancel";
                case PreviewStringId.Button_Ok: return "OK";
                case PreviewStringId.PreviewForm_Caption: return "Preview";
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraPrinting {
    public class ComponentPrinter {
        private readonly GridControl _grid;
        private PrintDocument _document;

        public ComponentPrinter(GridControl grid) { _grid = grid; }

        /// <summary>Das zuletzt erzeugte Dokument.</summary>
        public PrintDocument Document { get { return _document; } }

        /// <summary>Erzeugt das Dokument: Spaltenköpfe und Anzeigetexte der Zeilen, Seite für Seite.</summary>
        public void CreateDocument() {
            var view = _grid.MainView as ColumnView;
            var next = 0;
            _document = new PrintDocument { DocumentName = _grid.Name };
            _document.BeginPrint += (s, e) => next = 0;
            _document.PrintPage += (s, e) => {
                var columns = view.VisibleColumns;
                var font = _grid.Font;
                var lineHeight = font.Height + 4;
                float y = e.MarginBounds.Top;
                Action<Func<int, string>> line = text => {
                    float x = e.MarginBounds.Left;
                    for(var col = 0; col < columns.Count; col++) {
                        e.Graphics.DrawString(text(col), font, Brushes.Black, new RectangleF(x, y, columns[col].Width, lineHeight));
                        x += columns[col].Width;
                    }
                    y += lineHeight;
                };
                line(col => columns[col].Caption);
                e.Graphics.DrawLine(Pens.Black, e.MarginBounds.Left, y, e.MarginBounds.Right, y);
                for(; next < view.RowCount && y + lineHeight <= e.MarginBounds.Bottom; next++) {
                    var rowHandle = next;
                    line(col => view.GetRowCellDisplayText(rowHandle, columns[col]));
                }
                e.HasMorePages = next < view.RowCount;
            };
        }

        /// <summary>Zeigt das Dokument in einem Vorschaufenster.</summary>
        public void ShowPreview(UserLookAndFeel lookAndFeel) {
            if(_document == null) CreateDocument();
            var preview = new PrintPreviewDialog {
                Document = _document,
                Text = PreviewLocalizer.Active.GetLocalizedString(PreviewStringId.PreviewForm_Caption),
                Width = 800, Height = 600
            };
            preview.FormClosed += (s, e) => preview.Dispose();
            preview.Show(_grid.FindForm());
        }
    }
}
