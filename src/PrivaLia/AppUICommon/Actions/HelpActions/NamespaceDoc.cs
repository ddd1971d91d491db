namespace PrivaLia.AppUICommon.Actions.HelpActions
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppUICommon.Actions.HelpActions in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
