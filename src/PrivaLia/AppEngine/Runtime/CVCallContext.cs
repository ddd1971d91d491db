using System;
using System.Runtime.Remoting.Messaging;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// Who is calling: stored in the CallContext under <see cref="SlotName"/> and, because it is
	/// ILogicalThreadAffinative, sent with every remoting call to the application server.
	/// </summary>
	[Serializable]
	public class CVCallContext : ILogicalThreadAffinative
	{
		/// <summary>
		/// The CallContext slot the context is stored in.
		/// </summary>
		public const string SlotName = "CVCallContext";

		private string currentUserName;
		private string environmentDisplayName;
		private string securityToken;

		/// <summary>
		/// The name of the logged-on user.
		/// </summary>
		public string CurrentUserName
		{
			get { return currentUserName; }
			set { currentUserName = value; }
		}

		/// <summary>
		/// The environment the client is connected to.
		/// </summary>
		public string EnvironmentDisplayName
		{
			get { return environmentDisplayName; }
			set { environmentDisplayName = value; }
		}

		/// <summary>
		/// The session token the server handed out at logon (null before logon).
		/// </summary>
		public string SecurityToken
		{
			get { return securityToken; }
			set { securityToken = value; }
		}

		/// <summary>
		/// The context stored in the current logical call context, or null.
		/// </summary>
		public static CVCallContext Current
		{
			get { return CallContext.GetData(SlotName) as CVCallContext; }
		}
	}
}
