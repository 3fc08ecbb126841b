/*
 * Data for the heading part: headline, subtitle, info text and a link given as URL and label text.
 */
namespace Common.App.PelriRo.NorraTor
{
  internal class TileDataInfo : TileData
  {
    public string Headline { get; set; }

    public string Subtitle { get; set; }
    
    public string Info { get; set; }


    public TileLink Link { get; set; }
  };

  internal class TileLink
  {
    public string Url { get; set; }
    
    public string Text { get; set; }
  };
}
