namespace Dorrinex.App.Global.GadgetHosting
{
	/// <summary>
	/// An implementer of this interface will be processed while registering navigation menu for Gadgets.
	/// </summary>
	public interface IGadgetSubtree
	{
		/// <summary>
		/// Each string replaces $(SUBTREE) in the gadget's menu path. An empty array adds no paths.
		/// </summary>
		string[] GetSubTrees();
	}
}
