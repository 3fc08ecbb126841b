/*
 * Loads strings from the assembly's embedded resources through one ResourceManager created on
 * first use; each property looks up one named string for Culture.
 */
namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// Zugriff auf die Texte aus Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					// The base name must match the embedded resource's full name, or every lookup
					// fails with MissingManifestResourceException.
					resourceMan = new ResourceManager("Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// While this is null, GetString uses the current UI culture; a missing key returns null.
		/// </summary>
		internal static CultureInfo Culture { get; set; }

		internal static string configuration_js
		{
			get { return ResourceManager.GetString("configuration_js", Culture); }
		}

		internal static string selbenor_renamedb_selbenor_to_sdnbackup
		{
			get { return ResourceManager.GetString("selbenor_renamedb_selbenor_to_sdnbackup", Culture); }
		}

		internal static string selbenor_dbupdate_12015_to_22015
		{
			get { return ResourceManager.GetString("selbenor_dbupdate_12015_to_22015", Culture); }
		}
	}
}
