// Stand-in for Stellent.IBPM.Interop.Common.UserToken, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Stellent.IBPM.Interop.Common
{
	/// <summary>
	/// A user's session with the imaging server, handed to viewers; the client only passes it on.
	/// </summary>
	public class UserToken
	{
	}
}
