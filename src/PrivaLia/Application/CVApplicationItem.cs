using System;

namespace PrivaLia.Application
{
	/// <summary>
	/// An item of the application the user opens: binder, sheet, catalog group, bookmark, search, list.
	/// </summary>
	[Serializable]
	public class CVApplicationItem
	{
		/// <summary>The item's record id (rights and settings are kept by it).</summary>
		public virtual long RecordId { get; set; }

		/// <summary>The name shown for the item.</summary>
		public virtual string Name { get; set; }

		/// <summary>The item's object name in the application.</summary>
		public string ObjectName { get; set; }

		/// <summary>The class that implements the item in the application assembly.</summary>
		public string ClassName { get; set; }

		/// <summary>The name.</summary>
		public override string ToString()
		{
			return Name ?? string.Empty;
		}
	}
}
