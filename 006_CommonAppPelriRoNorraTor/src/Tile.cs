/*
 * Models a dashboard tile as a list of parts that Json.NET writes out as the tile file.
 * CreateFinanzReportsTile builds the tile with its heading part, and AddTileDataReports then puts
 * every report group into one shared reports part.
 */
using System.Collections.Generic;
using System.Linq;

namespace Common.App.PelriRo.NorraTor
{
  internal class Tile
  {
    public List<TilePart> Parts { get; set; }

    internal enum Colors
    {
      Blue,
      Green,
      Red,
      Lightgrey,
    };

    internal static Tile CreateFinanzReportsTile(string subtitle, string info)
    {
      return new Tile
      {
        Parts = new List<TilePart>
        {
          new TilePartInfo
          {
            Gradient = true,
            Data = new TileDataInfo
            {
              Headline = "Finanzreports",
              Subtitle = subtitle,
              Info = info,
              Link = new TileLink { Url = "/finanzreports", Text = "Aufruf" }
            }
          }
        }
      };
    }

    /// <summary>
    /// Reuses the first part whose exact type is TilePartReports and creates and appends one only
    /// when none exists, so repeated calls add groups to the same part in call order; Parts must
    /// already be non-null.
    /// </summary>
    internal TileDataReports AddTileDataReports(string title)
    {
      TilePartReports part = Parts.FirstOrDefault(p => p.GetType() == typeof(TilePartReports)) as TilePartReports;
      if (part == null)
      {
        part = new TilePartReports();
        Parts.Add(part);
      }
      TileDataReports reports = new TileDataReports
      {
        Title = title
      };
      part.Data.Add(reports);
      return reports;
    }
  };
};
