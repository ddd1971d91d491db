using System;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using PrivaLia.Application;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Node of the application catalog tree that stands for one application item.
	/// </summary>
	public class AppTreeNode : TreeNodeAdv
	{
		private readonly CVApplicationItem cvApplicationItem;
		private readonly string imageKey;

		/// <summary>
		/// Creates a node for the item, showing the named image of the catalog image lists.
		/// </summary>
		protected AppTreeNode(CVApplicationItem cvApplicationItem, string text, string imageKey)
		{
			this.cvApplicationItem = cvApplicationItem;
			this.imageKey = imageKey;
			Text = text;
			SetNodeSize(false);
		}

		/// <summary>
		/// The application item the node stands for.
		/// </summary>
		public CVApplicationItem CVApplicationItem
		{
			get { return cvApplicationItem; }
		}

		/// <summary>
		/// Picks the node's image for the large or the small catalog icons (the row height follows
		/// the image).
		/// </summary>
		public void SetNodeSize(bool large)
		{
			ImageList imageList = large ? AppUICommonUtil.GetLargeBinderItemImageList() : AppUICommonUtil.GetSmallBinderItemImageList();
			int imageIndex = string.IsNullOrEmpty(imageKey) ? -1 : imageList.Images.IndexOfKey(imageKey);
			LeftImageIndices = imageIndex >= 0 ? new[] { imageIndex } : new int[0];
		}
	}
}
