using System;
using PrivaLia.AppSpec;

namespace PrivaLia.AppSpec.DB
{
	/// <summary>
	/// A database view defined on the server.
	/// </summary>
	[Serializable]
	public class ViewSpec : AppObject
	{
		/// <summary>An unnamed view.</summary>
		public ViewSpec()
			: base(AppSpecCategory.View)
		{
		}
	}
}
