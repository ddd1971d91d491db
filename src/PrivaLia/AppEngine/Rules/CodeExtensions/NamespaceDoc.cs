namespace PrivaLia.AppEngine.Rules.CodeExtensions
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppEngine.Rules.CodeExtensions in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
