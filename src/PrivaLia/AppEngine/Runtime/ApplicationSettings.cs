using System;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The application's settings as the server hands them out.
	/// </summary>
	[Serializable]
	public class ApplicationSettings
	{
		private DateTime timeStamp = DateTime.MinValue;

		/// <summary>
		/// When the settings last changed on the server.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return timeStamp; }
			set { timeStamp = value; }
		}
	}
}
