using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class SystemSettingsController : BaseController
	{
		public virtual bool ApplicationUpdateAvailable { get; }

		public virtual void UpdateApplication(bool forceUpdate)
		{
			throw new NotImplementedException();
		}

		public virtual void ClearAllCacheItems()
		{
			throw new NotImplementedException();
		}
	}
}
