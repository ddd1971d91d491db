using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// An action of a controller given by its name and delegates: what it does, and optionally when it
	/// is enabled, checked and visible (each delegate calls a member of the controller).
	/// </summary>
	[ActionId(HasId = true)]
	public class ControllerAction : BaseAction
	{
		private readonly ActionNameCategory name;
		private readonly System.Action<object> doAction;
		private readonly Func<bool> isEnabled;
		private readonly Func<bool> isChecked;
		private readonly Func<bool> isVisible;

		/// <summary>
		/// An action that takes no value.
		/// </summary>
		public ControllerAction(BaseController controller, ActionNameCategory name, string text, System.Action doAction,
			Func<bool> isEnabled = null, Func<bool> isChecked = null, Func<bool> isVisible = null)
			: this(controller, name, text, value => doAction(), isEnabled, isChecked, isVisible)
		{
		}

		/// <summary>
		/// An action that takes the value the user chose (null when invoked without one).
		/// </summary>
		public ControllerAction(BaseController controller, ActionNameCategory name, string text, System.Action<object> doAction,
			Func<bool> isEnabled = null, Func<bool> isChecked = null, Func<bool> isVisible = null)
			: base(controller)
		{
			this.name = name;
			this.doAction = doAction;
			this.isEnabled = isEnabled;
			this.isChecked = isChecked;
			this.isVisible = isVisible;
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

		/// <summary>
		/// Runs the action without a value.
		/// </summary>
		public override void DoAction()
		{
			doAction(null);
		}

		/// <summary>
		/// Runs the action with the value.
		/// </summary>
		public override void DoAction(object value)
		{
			doAction(value);
		}

		/// <summary>
		/// Asks the delegates given at creation.
		/// </summary>
		public override void DetermineState()
		{
			if (isEnabled != null)
			{
				Enabled = isEnabled();
			}
			if (isChecked != null)
			{
				IsChecked = isChecked();
			}
			if (isVisible != null)
			{
				Visible = isVisible();
			}
		}
	}
}
