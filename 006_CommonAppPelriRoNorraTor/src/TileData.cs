/*
 * Empty base type for the data objects that tile parts hold.
 */
namespace Common.App.PelriRo.NorraTor
{
  internal abstract class TileData
  {
  };
}
