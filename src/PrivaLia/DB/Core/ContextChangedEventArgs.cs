using System;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// The data context changed: sheets move to the rows of the context.
	/// </summary>
	public class ContextChangedEventArgs : System.EventArgs
	{
		/// <summary>Describes the change.</summary>
		public ContextChangedEventArgs(DataSetCV contextDS, object invokingObject, string contextTableName)
		{
			ContextDS = contextDS;
			InvokingObject = invokingObject;
			ContextTableName = contextTableName;
		}

		/// <summary>The rows that are now current, one per table.</summary>
		public DataSetCV ContextDS { get; private set; }

		/// <summary>The object (control, grid, sheet) that changed the context; may be null.</summary>
		public object InvokingObject { get; private set; }

		/// <summary>The table the change started from; null when not known.</summary>
		public string ContextTableName { get; private set; }
	}
}
