using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class UserPrefsController : BaseController
	{
		public virtual void SetAutoCommitTimerFrequency(string val)
		{
			throw new NotImplementedException();
		}

		public virtual void ChangeShowDataContextPanelPref()
		{
			throw new NotImplementedException();
		}

		public virtual void ChangePassword()
		{
			throw new NotImplementedException();
		}

		public virtual void SaveBinderLayoutSettings(bool explicitSave)
		{
			throw new NotImplementedException();
		}

		public virtual void SaveNavigationLayoutSettings(bool explicitSave)
		{
			throw new NotImplementedException();
		}
	}
}
