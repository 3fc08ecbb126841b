/*
 * Holds a name and a container key, set once in the constructor and exposed read-only, as an
 * IServiceQualifier implementation.
 */
using Dorrinex.Framework.Base;

namespace Dorrinex.App.Global.GadgetHosting
{
	internal class PropertyProviderServiceQualifier : IServiceQualifier
	{
		private string _name;
		private object _containerKey;

		public PropertyProviderServiceQualifier(string name, object containerKey)
		{
			_name = name;
			_containerKey = containerKey;
		}

		public string Name
		{
			get { return _name; }
		}

		public object ContainerKey
		{
			get { return _containerKey; }
		}
	}
}
