using System;

namespace PrivaLia.AppEngine.Runtime.API
{
	/// <summary>
	/// The session the application server hands out at logon. The client sends Token back in the
	/// CVCallContext of every call; the server renews it (RenewSecurityToken) after Expires.
	/// </summary>
	[Serializable]
	public class SessionToken
	{
		private string token;
		private string userName;
		private DateTime expires;

		/// <summary>
		/// Creates an empty token.
		/// </summary>
		public SessionToken()
		{
		}

		/// <summary>
		/// Creates a token for a user, valid until expires (UTC).
		/// </summary>
		public SessionToken(string token, string userName, DateTime expires)
		{
			this.token = token;
			this.userName = userName;
			this.expires = expires;
		}

		/// <summary>
		/// The opaque session key.
		/// </summary>
		public string Token
		{
			get { return token; }
			set { token = value; }
		}

		/// <summary>
		/// The user the session belongs to.
		/// </summary>
		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		/// <summary>
		/// When the token must be renewed (UTC).
		/// </summary>
		public DateTime Expires
		{
			get { return expires; }
			set { expires = value; }
		}
	}
}
