/*
 * Turns a local or mapped-drive path into its UNC form with WNetGetUniversalName at info level 2.
 * The native result is read back into this class, whose sequential fields serve as the marshaling
 * layout. The result is the UniversalName field. On any nonzero API result the string is empty,
 * and the two-argument overload exposes that code.
 */
using System.Runtime.InteropServices;


namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    [System.Serializable]
    public class MyUNC
    {
        [DllImport("mpr.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern int WNetGetUniversalName(string lpLocalPath, [MarshalAs(UnmanagedType.U4)] int dwInfoLevel,
            System.IntPtr lpBuffer, [MarshalAs(UnmanagedType.U4)] ref int lpBufferSize);

        [MarshalAs(UnmanagedType.LPStr)]
        public string UniversalName = "";

        [MarshalAs(UnmanagedType.LPStr)]
        public string ConnectionName;

        [MarshalAs(UnmanagedType.LPStr)]
        public string RemainingPath;

        public static string GetUNCFromPath(string localPath)
        {
            int errorCode = 0;
            return MyUNC.GetUNCFromPath (localPath, out errorCode);
        }
            
        public static string GetUNCFromPath(string localPath, out int error)
        {
            string strPath = "";
            MyUNC objUNC = null;

            int apiRetVal = 0;
            
            // A fixed 2000-byte unmanaged buffer; bufferSize goes by ref, so the API may overwrite
            // it.
            int bufferSize = 2000;
            System.IntPtr buf = Marshal.AllocHGlobal(bufferSize);        

            apiRetVal = WNetGetUniversalName(localPath, 2, buf, ref bufferSize);
            // 0 means success; any other value leaves the returned path empty.
            error = apiRetVal;
            if (apiRetVal == 0)
            {
                objUNC = new MyUNC();
                Marshal.PtrToStructure(buf, objUNC);
                strPath = objUNC.UniversalName;
            }
            // Frees the buffer on both the success path and the failure path.
            Marshal.FreeHGlobal(buf);

            return strPath;
        }
    }
}
