using System;
using Microsoft.Win32;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement
{
	internal static class WinAPICalls
	{
		public static bool Is64Bit()
		{
			return Environment.Is64BitOperatingSystem;
		}

		/// <summary>
		/// Das Setup der Laufzeit trägt sich unter diesem Schlüssel mit Installed=1 ein.
		/// </summary>
		public static bool IsMsVcRedist2013Installed()
		{
			using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\12.0\VC\Runtimes\x64"))
			{
				return key != null && Convert.ToInt32(key.GetValue("Installed", 0)) == 1;
			}
		}
	}
}
