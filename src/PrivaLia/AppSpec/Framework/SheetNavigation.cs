using System;

namespace PrivaLia.AppSpec.Framework
{
	/// <summary>
	/// A request to go to a sheet on the record whose field has a value.
	/// </summary>
	[Serializable]
	public class SheetNavigation
	{
		/// <summary>The binder to open.</summary>
		public string BinderName { get; set; }

		/// <summary>The sheet to show.</summary>
		public string SheetName { get; set; }

		/// <summary>The table of the record.</summary>
		public string TableName { get; set; }

		/// <summary>The field identifying the record.</summary>
		public string FieldName { get; set; }

		/// <summary>The field's value.</summary>
		public object Value { get; set; }
	}
}
