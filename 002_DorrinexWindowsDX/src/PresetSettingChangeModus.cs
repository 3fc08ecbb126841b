/*
 * Declares a two-member enumeration, RemoveAndAdd or Put, with no behavior.
 */
namespace Dorrinex.Windows.DX
{
    public enum PresetSettingChangeModus 
    {
        RemoveAndAdd,
        Put
    }
}
