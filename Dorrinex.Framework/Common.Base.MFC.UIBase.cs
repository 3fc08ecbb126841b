// The maker's MFC interop base (Common.Base.MFC.UIBase): 004 imports the namespace but calls
// none of its members; the namespace holds only this marker so the import resolves.
namespace Common.Base.MFC.UIBase
{
    internal static class NamespaceMarker
    {
    }
}
