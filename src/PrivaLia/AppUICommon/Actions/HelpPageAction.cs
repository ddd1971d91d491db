using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// A help action given by its name: it opens the help page of that name.
	/// </summary>
	[ActionId(HasId = true)]
	public class HelpPageAction : HelpAction
	{
		private readonly ActionNameCategory name;

		/// <summary>
		/// Creates the help action of the given name and text.
		/// </summary>
		public HelpPageAction(BaseController controller, ActionNameCategory name, string text)
			: base(controller)
		{
			this.name = name;
			if (text != null)
			{
				Text = text;
			}
		}

		/// <summary>
		/// The name given at creation.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return name; }
		}
	}
}
