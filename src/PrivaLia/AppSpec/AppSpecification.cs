using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// What identifies an application object on the server: its category, name and record id.
	/// </summary>
	[Serializable]
	public class AppSpecification
	{
		/// <summary>An empty specification.</summary>
		public AppSpecification()
		{
		}

		/// <summary>The specification of an object of the category.</summary>
		public AppSpecification(AppSpecCategory category)
		{
			Category = category;
		}

		/// <summary>The server's record id (rights are kept by it).</summary>
		public long RecordId { get; set; }

		/// <summary>The object's unique name within its category.</summary>
		public string ObjectName { get; set; }

		/// <summary>The kind of object.</summary>
		public AppSpecCategory Category { get; set; }
	}
}
