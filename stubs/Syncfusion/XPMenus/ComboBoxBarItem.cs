// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A bar item shown as a combo box whose list comes from <see cref="ListBox"/>; choosing an
	/// entry selects it in the list box and shows its text in the edit part.
	/// </summary>
	public class ComboBoxBarItem : BarItem
	{
		private ListBox listBox = new ListBox();
		private string textBoxValue = string.Empty;
		private int minWidth = 100;
		private int maxDropDownItems = 8;

		/// <summary>
		/// Creates the item with an empty list.
		/// </summary>
		public ComboBoxBarItem()
		{
		}

		/// <summary>
		/// The list box holding the entries (and the current selection).
		/// </summary>
		public ListBox ListBox
		{
			get { return listBox; }
			set { listBox = value ?? new ListBox(); }
		}

		/// <summary>
		/// When false the user can only choose from the list; when true the text can be typed.
		/// </summary>
		public bool Editable { get; set; }

		/// <summary>
		/// Smallest width of the combo box, in pixels.
		/// </summary>
		public int MinWidth
		{
			get { return minWidth; }
			set { minWidth = value; }
		}

		/// <summary>
		/// Most entries shown at once in the drop-down list.
		/// </summary>
		public int MaxDropDownItems
		{
			get { return maxDropDownItems; }
			set { maxDropDownItems = value; }
		}

		/// <summary>
		/// Look of the item.
		/// </summary>
		public PaintStyle PaintStyle { get; set; }

		/// <summary>
		/// The text shown in the edit part of the combo box.
		/// </summary>
		public string TextBoxValue
		{
			get { return textBoxValue; }
			set { textBoxValue = value ?? string.Empty; }
		}

		/// <summary>
		/// A combo box entry listing the list box entries.
		/// </summary>
		internal override ToolStripItem CreateMenuItem()
		{
			ToolStripComboBox comboBox = new ToolStripComboBox();
			comboBox.ToolTipText = Text;
			comboBox.Enabled = Enabled;
			comboBox.DropDownStyle = Editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			comboBox.MaxDropDownItems = Math.Max(1, maxDropDownItems);
			comboBox.Width = Math.Max(minWidth, comboBox.Width);
			foreach (object entry in listBox.Items)
			{
				comboBox.Items.Add(entry);
			}
			if (listBox.SelectedIndex >= 0 && listBox.SelectedIndex < comboBox.Items.Count)
			{
				comboBox.SelectedIndex = listBox.SelectedIndex;
			}
			else if (Editable)
			{
				comboBox.Text = textBoxValue;
			}
			comboBox.SelectedIndexChanged += delegate
			{
				if (comboBox.SelectedIndex >= 0)
				{
					listBox.SelectedIndex = comboBox.SelectedIndex;
					TextBoxValue = comboBox.Text;
					PerformClick();
				}
			};
			comboBox.TextUpdate += delegate
			{
				TextBoxValue = comboBox.Text;
			};
			return comboBox;
		}
	}
}
