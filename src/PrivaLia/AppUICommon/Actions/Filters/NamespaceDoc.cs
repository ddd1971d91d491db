namespace PrivaLia.AppUICommon.Actions.Filters
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppUICommon.Actions.Filters in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
