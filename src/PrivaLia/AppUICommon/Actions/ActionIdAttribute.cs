using System;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Marks an action class whose invocations are identified (and counted) by its ActionNameCategory.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class ActionIdAttribute : System.Attribute
	{
		/// <summary>
		/// True when the action has an id of its own.
		/// </summary>
		public bool HasId { get; set; }
	}
}
