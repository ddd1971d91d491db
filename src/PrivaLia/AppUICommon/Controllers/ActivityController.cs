using PrivaLia.AppEngine.BusinessDomain;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class ActivityController : BaseController
	{
		public virtual string GetComments(PrivaLia.AppEngine.BusinessDomain.Activity activity, string newOutcome)
		{
			throw new NotImplementedException();
		}
	}
}
