/*
 * Base for tile parts; each subclass sets Type to label its part.
 */
namespace Common.App.PelriRo.NorraTor
{
  internal abstract class TilePart
  {
    public string Type { get; set; }
  };
}
