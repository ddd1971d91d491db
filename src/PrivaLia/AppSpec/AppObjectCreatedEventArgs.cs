using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// An application object was created.
	/// </summary>
	public class AppObjectCreatedEventArgs : System.EventArgs
	{
		/// <summary>Wraps the new object.</summary>
		public AppObjectCreatedEventArgs(AppObject affectedObject)
		{
			AffectedObject = affectedObject;
		}

		/// <summary>The new object.</summary>
		public AppObject AffectedObject { get; private set; }
	}
}
