using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class SecurityController : BaseController
	{
		protected virtual void OnError( string message )
		{
			throw new NotImplementedException();
		}
	}
}
