// Stand-in for the customer expressions assembly PrivaLia.Expressions.dll: the rules expression its toolbar button runs.
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;

namespace PrivaLia.Expressions
{
	/// <summary>
	/// The application's rules expressions.
	/// </summary>
	public static class Rules
	{
		/// <summary>
		/// Adds a person named "New person" and shows it.
		/// </summary>
		public static object NewPerson(DataViewContext context)
		{
			((DataController)CVEngine.Instance.Application).AddRecord("Person");
			CVEngine.Instance.Application.GetDataViewContext().DBSet("Person", "Name", "New person");
			return null;
		}
	}
}
