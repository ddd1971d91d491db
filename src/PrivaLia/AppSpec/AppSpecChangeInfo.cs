using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// Who changes an application object, and why.
	/// </summary>
	[Serializable]
	public class AppSpecChangeInfo
	{
		/// <summary>A change by the user, with a comment.</summary>
		public AppSpecChangeInfo(string userName, string comment)
		{
			UserName = userName;
			Comment = comment;
		}

		/// <summary>The user making the change.</summary>
		public string UserName { get; private set; }

		/// <summary>Why the change is made.</summary>
		public string Comment { get; private set; }
	}
}
