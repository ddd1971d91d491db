using System;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.DB.Schema;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the schema configuration (attribute fields).
	/// </summary>
	public class SchemaController : BaseController
	{
		/// <summary>
		/// Loads from the server the attribute field groups of every table that has attribute fields.
		/// </summary>
		public void InitializeAttributeFieldGroups()
		{
			foreach (string tableName in SchemaManager.Schema.GetTableNames(TableTypes.Data))
			{
				if (SchemaManager.Schema.GetAttributeFieldNames(tableName, false).Count > 0)
				{
					CVEngine.Instance.AttributeFieldGroupList.GetAttributeFieldGroups(tableName);
				}
			}
		}
	}
}
