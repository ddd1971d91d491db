using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the security configuration (resource groups); the program shows its errors.
	/// </summary>
	public abstract class SecurityController : BaseController
	{
		/// <summary>
		/// Shows an error of the security configuration to the user.
		/// </summary>
		protected abstract void OnError(string message);
	}
}
