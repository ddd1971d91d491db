// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.BarItem, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A command in a menu: text, image, visibility, enabled state and a Click event. Popup menus
	/// show each BarItem as a menu entry and raise Click when it is chosen.
	/// </summary>
	public class BarItem : System.ComponentModel.Component
	{
		private string text = string.Empty;
		private bool visible = true;
		private bool enabled = true;
		private int imageIndex = -1;

		/// <summary>
		/// Raised when the item is chosen or <see cref="PerformClick"/> is called.
		/// </summary>
		public event EventHandler Click;

		/// <summary>
		/// Creates an item with no text.
		/// </summary>
		public BarItem()
		{
		}

		/// <summary>
		/// The caption; an ampersand marks the mnemonic letter.
		/// </summary>
		public virtual string Text
		{
			get { return text; }
			set { text = value ?? string.Empty; }
		}

		/// <summary>
		/// Hidden items are left out when a menu is shown.
		/// </summary>
		public virtual bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Disabled items are shown grayed and cannot be chosen.
		/// </summary>
		public virtual bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// Position of the item when its parent's items are merged into another menu: merged items
		/// go before the first item with a higher merge order.
		/// </summary>
		public int MergeOrder { get; set; }

		/// <summary>
		/// Small images; <see cref="ImageIndex"/> picks the item's image.
		/// </summary>
		public ImageList ImageList { get; set; }

		/// <summary>
		/// Large images, used where the item is shown with large icons.
		/// </summary>
		public ImageList LargeImageList { get; set; }

		/// <summary>
		/// Index of the item's image in <see cref="ImageList"/>; -1 for none.
		/// </summary>
		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		/// <summary>
		/// Raises <see cref="Click"/> as if the user had chosen the item (nothing happens while it is disabled).
		/// </summary>
		public void PerformClick()
		{
			if (Enabled)
			{
				OnClick(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises <see cref="Click"/>.
		/// </summary>
		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
			{
				Click(this, e);
			}
		}

		/// <summary>
		/// The item's small image, or null.
		/// </summary>
		internal Image GetImage()
		{
			if (ImageList != null && imageIndex >= 0 && imageIndex < ImageList.Images.Count)
			{
				return ImageList.Images[imageIndex];
			}
			return null;
		}

		/// <summary>
		/// Builds the menu entry that shows this item.
		/// </summary>
		internal virtual ToolStripItem CreateMenuItem()
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem(Text, GetImage());
			menuItem.Enabled = Enabled;
			menuItem.Click += delegate { PerformClick(); };
			return menuItem;
		}
	}
}
