using System;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// A task the server runs (shown to users allowed to view it).
	/// </summary>
	[Serializable]
	public class TaskInfoSpec : AppObject
	{
		/// <summary>An unnamed task.</summary>
		public TaskInfoSpec()
			: base(AppSpecCategory.TaskInfo)
		{
		}

		/// <summary>What the task does.</summary>
		public string Description { get; set; }
	}
}
