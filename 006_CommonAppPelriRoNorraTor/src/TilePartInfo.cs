/*
 * Heading part, typed 'info', with a gradient flag and one data object.
 */
namespace Common.App.PelriRo.NorraTor
{
  internal class TilePartInfo : TilePart
  {
    public TilePartInfo()
    {
      Type = "info";
    }

    public bool Gradient { get; set; }

    public TileData Data { get; set; }
  };
}
