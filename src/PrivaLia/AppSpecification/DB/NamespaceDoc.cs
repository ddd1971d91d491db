namespace PrivaLia.AppSpecification.DB
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppSpecification.DB in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
