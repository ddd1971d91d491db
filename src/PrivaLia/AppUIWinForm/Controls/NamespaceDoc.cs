namespace PrivaLia.AppUIWinForm.Controls
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppUIWinForm.Controls in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
