using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Dorrinex.Windows.DX {
    /// <summary>
    /// Hält das Layout der GridViews eines Grids in Streams fest und stellt es wieder her.
    /// </summary>
    internal static class GridHelper {

        /// <summary>
        /// Speichert das aktuelle Layout jedes GridViews des Grids in einen eigenen Stream.
        /// </summary>
        public static void SaveLayout(GridControl grid, Dictionary<GridView, MemoryStream> layouts) {
            foreach(var view in grid.ViewCollection.OfType<GridView>()) {
                var stream = new MemoryStream();
                view.SaveLayoutToStream(stream);
                layouts[view] = stream;
            }
        }

        /// <summary>
        /// Stellt das gespeicherte Layout eines GridViews wieder her; ohne gespeichertes Layout bleibt es unverändert.
        /// </summary>
        public static void RestoreLayout(GridView gridView, Dictionary<GridView, MemoryStream> layouts) {
            MemoryStream stream;
            if(layouts.TryGetValue(gridView, out stream)) {
                stream.Position = 0;
                gridView.RestoreLayoutFromStream(stream);
            }
        }
    }
}
