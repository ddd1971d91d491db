using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the schema configuration (attribute fields).
	/// </summary>
	public class SchemaController : BaseController
	{
		/// <summary>
		/// Loads the attribute field groups of the schema from the server.
		/// </summary>
		public void InitializeAttributeFieldGroups()
		{
			// The attribute field groups come from the server (later pass).
			throw new NotImplementedException();
		}
	}
}
