/*
 * Part typed 'reports' whose Data list starts empty and collects the report groups.
 */
using System.Collections.Generic;

namespace Common.App.PelriRo.NorraTor
{
  internal class TilePartReports : TilePart
  {
    public TilePartReports()
    {
      Type = "reports";
      Data = new List<TileData>();
    }

    public List<TileData> Data { get; set; }
  };
}
