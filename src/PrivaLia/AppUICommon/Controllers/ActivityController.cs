using PrivaLia.AppEngine.BusinessDomain;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of activities (dashboard tasks); the program asks the user for comments.
	/// </summary>
	public abstract class ActivityController : BaseController
	{
		/// <summary>
		/// The comments the user gives when the activity's outcome changes to newOutcome.
		/// </summary>
		public abstract string GetComments(PrivaLia.AppEngine.BusinessDomain.Activity activity, string newOutcome);
	}
}
