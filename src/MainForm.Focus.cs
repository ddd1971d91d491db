namespace PrivaLia.AppClient
{
	using System.Windows.Forms;

	using PrivaLia.AppUIWinForm;

	/// <summary>
	/// The part of the main form that finds the focused control of the active sheet.
	/// </summary>
	public partial class MainForm
	{
		/// <summary>
		/// Gets the control that has the keyboard focus on the active sheet, or null when no sheet is active.
		/// </summary>
		public Control GetCurrentFocusedControl()
		{
			SheetBase sheet = GetActiveSheet();
			return sheet != null ? sheet.GetFocusedControl() : null;
		}

		/// <summary>
		/// Gets the table that the focused control of the active sheet is bound to, or null when it is not bound.
		/// </summary>
		public string GetCurrentFocusedTable()
		{
			IBindable control = GetCurrentFocusedControl() as IBindable;
			return control != null ? control.TableName : null;
		}
	}
}
