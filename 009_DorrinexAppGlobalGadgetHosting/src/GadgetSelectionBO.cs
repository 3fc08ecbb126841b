/*
 * Builds the list of gadget navigation paths that the current user may open in the current
 * container, and maps each path back to its gadget member. FindGadgets reads navigation, authority
 * and supported-container attributes through AssemblyHelper, then keeps only the entries that pass
 * IsAuthorized and SupportsCurrentContainer. Reading GadgetNames loads these entries on first use,
 * rebuilds the path-to-member map, and expands "$(SUBTREE)" paths through the gadget's
 * IGadgetSubtree instance. GetMethod and GetDescription look paths up in that map, so GadgetNames
 * must be read before either is called. RefreshGadgetList forces the next read to scan again.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Dorrinex.Reflection;


namespace Dorrinex.App.Global.GadgetHosting
{
	internal class GadgetSelectionBO
	{
		#region Data Members

		/// <summary>
		/// Compared with each WellKnownGadgetContainer's GetEnumText() in SupportsCurrentContainer
		/// to find the current container value.
		/// </summary>
		readonly string _currentContainer;

		/// <summary>
		/// Filtered navigation attributes. While this is empty, the next GadgetNames read runs
		/// FindGadgets, so if no gadget passes the filters the scan repeats on every read.
		/// </summary>
		readonly Dictionary<LightweightMemberInfo, NavigationAttribute> _attributes = new Dictionary<LightweightMemberInfo, NavigationAttribute>();

		#endregion

		#region Constructors

		public GadgetSelectionBO(string currentContainer)
		{
			_currentContainer = currentContainer;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the selections.
		/// </summary>
		public string[] GadgetNames
		{
			get
			{
				if (_attributes.Count == 0)
				{
					FindGadgets();
				}
				var trees = new List<string>();
				// Rebuilt on every read, so paths from an earlier read that no longer exist stop
				// resolving in GetMethod.
				_navigations = new Dictionary<string, LightweightMemberInfo>();
				foreach (LightweightMemberInfo methodInfo in _attributes.Keys)
				{
					if (!String.IsNullOrEmpty(_attributes[methodInfo].Text))
					{
						// Paths are stored with backslashes, so callers of GetMethod must use them
						// too: "Tools/Charts" is stored as "Tools\Charts".
						string text = _attributes[methodInfo].Text.Replace('/', '\\');
						// Expands only when the placeholder follows a backslash and is not at the
						// start. For "Reports\$(SUBTREE)" with subtrees "Sales" and "Stock", this
						// adds "Reports\Sales" and "Reports\Stock". With no subtrees, the gadget
						// adds no path.
						if (text.IndexOf(@"\$(SUBTREE)", StringComparison.Ordinal) > 0)
						{
							foreach (string tree in GetSubTrees(methodInfo))
							{
								var t = text.Replace("$(SUBTREE)", tree);
								// If two paths are identical, the later member wins in the map,
								// but both copies stay in the returned array.
								_navigations[t] = methodInfo;
								trees.Add(t);
							}
						}
						else
						{
							_navigations[text] = methodInfo;
							trees.Add(text);
						}
					}
				}
				return trees.ToArray();
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Maps each normalized path to its member. It stays null until GadgetNames is first read.
		/// </summary>
		Dictionary<string, LightweightMemberInfo> _navigations;
		public void RefreshGadgetList()
		{
			// Only the attributes are cleared; old paths keep resolving until GadgetNames is read
			// again.
			_attributes.Clear();
		}

		public LightweightMemberInfo GetMethod(string path)
		{
			LightweightMemberInfo method;
			if (!_navigations.TryGetValue(path, out method))
			{
				return null;
			}
			return method;
		}

		public string GetDescription(string path)
		{
			LightweightMemberInfo method;
			if (!_navigations.TryGetValue(path, out method))
			{
				return String.Empty;
			}
			NavigationAttribute attribute;
			// An unknown path, or a member without an attribute, gives an empty string rather than
			// null.
			if (!_attributes.TryGetValue(method, out attribute))
			{
				return String.Empty;
			}
			return attribute.Description;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets the method infos for applications that have a navigation attribute on the given method.
		/// </summary>
		void FindGadgets()
		{
			var profileContext = new ProfileContext(ProfileType.None, ModuleNumber.None, GetType()) { ProfileRoot = ProfileRoot.General };
			var provider = ProfileHelper.GetDefaultProfileProvider();
			string resourcesPath = provider.GetLocalFileForResource(profileContext).FullPath;
			string navFile = Path.Combine(resourcesPath, "gadgetlist.bin");
			var rightsFile = Path.Combine(resourcesPath, "gadgetauthority.bin");
			var containerFile = Path.Combine(resourcesPath, "supportedgadgetcontainer.bin");
			// All three lists come from the assemblies configured under "NavigatableAssemblies"
			// with the "dorrinex.app." prefix, and each list uses its own file in the resource
			// folder.
			var items = AssemblyHelper.FillAttributeList<NavigationAttribute>("NavigatableAssemblies", "dorrinex.app.", navFile);
			var rightsItems = AssemblyHelper.FillAttributeList<AuthorityAttribute>("NavigatableAssemblies", "dorrinex.app.", rightsFile);
			var containerItems = AssemblyHelper.FillAttributeList<SupportedContainerAttribute>("NavigatableAssemblies", "dorrinex.app.", containerFile);
			foreach (LightweightMemberInfo info in items.Keys)
			{
				// The '/' check runs on the raw text, before it is converted to backslashes, so
				// each kept path has at least two levels.
				if (items[info].Text != null && items[info].Text.Contains("/") && IsAuthorized(info, rightsItems) && SupportsCurrentContainer(info, containerItems))
				{
					_attributes[info] = items[info];
				}
			}
		}

		/// <summary>
		/// Checks if the gadget supports current container with which Dorrinex is launched.
		/// </summary>
		/// <param name="info">Type information to compare with the SUpportsCurrentContainer attribute.</param>
		/// <param name="supportedContainerAttributes">SupportsCurrentContainer attributes.</param>
		/// <returns>True if supported.</returns>
		bool SupportsCurrentContainer(LightweightMemberInfo info, Dictionary<LightweightMemberInfo, SupportedContainerAttribute> supportedContainerAttributes)
		{
			bool ret = true;
			// Matched by type name only, and the first match wins. A gadget without this attribute
			// counts as supported.
			SupportedContainerAttribute sr = supportedContainerAttributes.Where(item => item.Key.TypeName == info.TypeName).Select(item => item.Value).FirstOrDefault();
			if (sr != null)
			{
				ret = false;
				WellKnownGadgetContainer currContainer = WellKnownGadgetContainer.None;
				foreach (WellKnownGadgetContainer attr in Enum.GetValues(typeof(WellKnownGadgetContainer)).OfType<WellKnownGadgetContainer>())
				{
					if (attr.GetEnumText() == _currentContainer)
					{
						currContainer = attr;
						break;
					}
				}
				// Flags test: the gadget is supported only if every bit of the current container
				// is set in SupportedContainer.
				if ((sr.SupportedContainer & currContainer) == currContainer)
				{
					ret = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Checks if the current user is authorized to use the method knowing about authority attributes.
		/// </summary>
		/// <param name="info">The method for which to check the authority.</param>
		/// <param name="rights">The attribute list for the assemblies.</param>
		/// <returns>True, if the user has the right.</returns>
		bool IsAuthorized(LightweightMemberInfo info, Dictionary<LightweightMemberInfo, AuthorityAttribute> rights)
		{
			bool retValue = true;
			List<AuthorityAttribute> toBeCheckedRights = new List<AuthorityAttribute>();
			// Collects every authority attribute declared on the same type, and each one must
			// pass.
			foreach (var right in rights)
			{
				if (info.TypeName == right.Key.TypeName)
				{
					toBeCheckedRights.Add(right.Value);
				}
			}
			foreach (AuthorityAttribute item in toBeCheckedRights)
			{
				// A project with no named right needs only the project-level boolean right.
				if (!String.IsNullOrEmpty(item.Project) && String.IsNullOrEmpty(item.NamedRight) && !ApplicationFactory.Application.GetRight(item.Project))
				{
					retValue = false;
					break;
				}
				if (!String.IsNullOrEmpty(item.Project) && !String.IsNullOrEmpty(item.NamedRight))
				{
					// A named right is granted only when its value, cast to int, equals
					// Int16.MaxValue (32767); any other value denies access.
					if ((int)ApplicationFactory.Application.GetRight(item.Project, item.NamedRight) != Int16.MaxValue)
					{
						retValue = false;
						break;
					}
				}
				if (item.Feature != Feature.NA)
				{
					if (ApplicationFactory.Application.GetLicense(item.Feature) == LicenseMode.Disabled)
					{
						retValue = false;
						break;
					}
				}

			}
			return retValue;
		}

		string[] GetSubTrees(LightweightMemberInfo info)
		{
			string[] trees = new string[] { };
			// The first comma-separated part is used as the type name and the second as the
			// assembly name; any further parts are ignored.
			string[] types = info.TypeName.Split(',');
			if (types.Length < 2)
			{
				return trees;
			}
			try
			{
				Assembly ass = Assembly.Load(types[1]);
				if (ass != null)
				{
					Type type = ass.GetType(types[0]);
					if (type != null)
					{
						// Passing false means only a public parameterless constructor is used. A
						// type that does not implement IGadgetSubtree throws an
						// InvalidCastException, which the catch below handles.
						IGadgetSubtree obj = (IGadgetSubtree)Activator.CreateInstance(type, false);
						if (obj != null)
						{
							trees = obj.GetSubTrees();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is only traced, and the empty array is returned, so the gadget
				// contributes no paths.
				Static.Trace.TraceInformation(ex.Message);
			}
			return trees;
		}

		#endregion

		#region Fields

		public static string ConstructorMethodName = ".ctor";

		#endregion
	}
}
