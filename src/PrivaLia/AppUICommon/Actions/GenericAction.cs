using System;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// An action that only carries a text, e.g. the title of a submenu; invoking it does nothing more.
	/// </summary>
	public class GenericAction : BaseAction
	{
		/// <summary>
		/// Creates the action with the given text.
		/// </summary>
		public GenericAction(string text)
			: base(null)
		{
			Text = text;
		}

		/// <summary>
		/// Generic.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.Generic; }
		}

		/// <summary>
		/// A submenu title has nothing to do when chosen; its items do the work.
		/// </summary>
		public override void DoAction()
		{
		}
	}
}
