using System;
using System.Text;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Menu item that only holds other items (File, Edit, Add Records, ...); its name is shown
	/// with spaces between the words ("AddRecords" shows as "Add Records").
	/// </summary>
	public class ParentToolStripMenuItemCV : ToolStripMenuItemCV
	{
		/// <summary>
		/// Creates an empty parent item.
		/// </summary>
		public ParentToolStripMenuItemCV(string name)
		{
			Name = name;
			Text = GetDisplayText(name);
		}

		/// <summary>
		/// Creates a parent item holding the given items.
		/// </summary>
		public ParentToolStripMenuItemCV(string name, ToolStripItem[] items) : this(name)
		{
			if (items != null)
			{
				DropDownItems.AddRange(items);
			}
		}

		/// <summary>
		/// A parent item has no action of its own: nothing to update.
		/// </summary>
		public override void DetermineState()
		{
		}

		private static string GetDisplayText(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
				{
					text.Append(' ');
				}
				text.Append(name[i]);
			}
			return text.ToString();
		}
	}
}
