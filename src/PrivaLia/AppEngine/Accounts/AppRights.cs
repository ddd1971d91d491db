using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// Record ids of rights that belong to no application object.
	/// </summary>
	public static class AppRights
	{
		/// <summary>
		/// The right to read (administer) the rules admin sheet.
		/// </summary>
		public const long RulesAdminSheetCategory = -10L;
	}
}
