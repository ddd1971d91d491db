using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// An application object was deleted.
	/// </summary>
	public class AppObjectEventArgs : System.EventArgs
	{
		/// <summary>Names the object.</summary>
		public AppObjectEventArgs(AppSpecCategory category, string objectName)
		{
			Category = category;
			ObjectName = objectName;
		}

		/// <summary>The object's category.</summary>
		public AppSpecCategory Category { get; private set; }

		/// <summary>The object's name.</summary>
		public string ObjectName { get; private set; }
	}
}
