using PrivaLia.Application;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public abstract class BaseController
	{
		public virtual void SetCurrentAppItem(CVApplicationItem currentAppItem)
		{
			throw new NotImplementedException();
		}

		public virtual void InitializeActions()
		{
			throw new NotImplementedException();
		}

		protected virtual bool PromptForTaskId(out string taskId)
		{
			throw new NotImplementedException();
		}
	}
}
