// Stand-in for DevExpress.XtraPrinting (the DevExpress print engine, which no registry serves):
// ComponentPrinter draws the rows of a grid's main view as table pages, shows them in a preview
// window and prints them; PreviewLocalizer gives the preview's texts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting.Localization;

namespace DevExpress.XtraPrinting.Localization {
    /// <summary>Die Nummern der Texte; die Zahlenwerte sind Teil des Vertrags mit den Lokalisierungen.</summary>
    public enum PreviewStringId {
        Button_Cancel = 1,
        Button_Ok = 2,
        PreviewForm_Caption = 6,
        Toolbar_Print = 9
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
                case PreviewStringId.Toolbar_Print: return "Print";
                // An id with no case here comes back as its enum name; the DevExpress localizer
                // has a text of its own for every id.
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraPrinting {
    public class ComponentPrinter {
        /// <summary>
        /// The page size and margins are fixed here, while DevExpress takes them from the printing
        /// system's page settings.
        /// </summary>
        private static readonly Rectangle Seite = new Rectangle(0, 0, 827, 1169);
        private static readonly Rectangle Rand = new Rectangle(60, 60, 707, 1049);
        private readonly GridControl _grid;
        private PrintDocument _document;
        private List<Bitmap> _pages;

        /// <summary>
        /// This stub takes only a GridControl and draws just its main view's visible columns and
        /// display texts. The DevExpress ComponentPrinter takes any printable component and prints
        /// it with that component's own layout.
        /// </summary>
        public ComponentPrinter(GridControl grid) { _grid = grid; }

        /// <summary>Erzeugt das Dokument: Spaltenköpfe und Anzeigetexte der Zeilen, Seite für Seite.</summary>
        public void CreateDocument() {
            _pages = new List<Bitmap>();
            var next = 0;
            do {
                var page = new Bitmap(Seite.Width, Seite.Height);
                using(var graphics = Graphics.FromImage(page)) {
                    graphics.Clear(Color.White);
                    next = DrawPage(graphics, Rand, next);
                }
                _pages.Add(page);
            } while(next < ((ColumnView)_grid.MainView).RowCount);

            _document = new PrintDocument { DocumentName = _grid.Name };
            _document.BeginPrint += (s, e) => next = 0;
            _document.PrintPage += (s, e) => {
                next = DrawPage(e.Graphics, e.MarginBounds, next);
                e.HasMorePages = next < ((ColumnView)_grid.MainView).RowCount;
            };
        }

        /// <summary>Zeichnet ab Zeile first so viele Zeilen, wie auf die Seite passen; gibt die nächste zurück.</summary>
        private int DrawPage(Graphics graphics, Rectangle bounds, int first) {
            var view = (ColumnView)_grid.MainView;
            var columns = view.VisibleColumns;
            var font = _grid.Font;
            var lineHeight = font.Height + 4;
            float y = bounds.Top;
            Action<Func<GridColumn, string>> line = text => {
                float x = bounds.Left;
                foreach(var column in columns) {
                    graphics.DrawString(text(column), font, Brushes.Black, new RectangleF(x, y, column.Width, lineHeight));
                    x += column.Width;
                }
                y += lineHeight;
            };
            line(column => column.Caption);
            graphics.DrawLine(Pens.Black, bounds.Left, y, bounds.Right, y);
            var next = first;
            for(; next < view.RowCount && y + lineHeight <= bounds.Bottom; next++) {
                var rowHandle = next;
                line(column => view.GetRowCellDisplayText(rowHandle, column));
            }
            return next;
        }

        /// <summary>Zeigt die Seiten in einem Vorschaufenster; "Drucken" gibt das Dokument auf den Drucker.</summary>
        public void ShowPreview(UserLookAndFeel lookAndFeel) {
            // The lookAndFeel argument is never used, so the preview keeps the plain WinForms
            // look; in DevExpress it sets the preview form's skin.
            if(_pages == null) CreateDocument();
            var localizer = PreviewLocalizer.Active;
            var preview = new Form { Text = localizer.GetLocalizedString(PreviewStringId.PreviewForm_Caption), Width = 900, Height = 700, Name = "PrintPreview" };
            var pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
            foreach(var page in _pages) pages.Controls.Add(new PictureBox { Image = page, Size = page.Size, Margin = new Padding(10) });
            var tools = new ToolStrip();
            var print = new ToolStripButton(localizer.GetLocalizedString(PreviewStringId.Toolbar_Print));
            print.Click += (s, e) => {
                try {
                    _document.Print();
                }
                catch(InvalidPrinterException exc) {
                    MessageBox.Show(preview, exc.Message, preview.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
            tools.Items.Add(print);
            preview.Controls.Add(pages);
            preview.Controls.Add(tools);
            preview.FormClosed += (s, e) => { preview.Dispose(); foreach(var page in _pages) page.Dispose(); };
            preview.Show(_grid.FindForm());
        }
    }
}
