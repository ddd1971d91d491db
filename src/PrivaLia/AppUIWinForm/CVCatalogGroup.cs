using System;
using System.Collections.Generic;
using System.Drawing;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.Application;
using PrivaLia.Utility;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A catalog group: a named list of binders and of child catalogs. The application assembly
	/// defines its catalogs as direct subclasses; the desktop adds its own groups (Favourites,
	/// All Navigation, Reports, ...).
	/// </summary>
	[Serializable]
	public class CVCatalogGroup : CVApplicationItem
	{
		private readonly List<string> binderList = new List<string>();
		private readonly List<string> catalogList = new List<string>();
		private CatalogGroupType catalogGroupType;
		private int savedIndex = -1;
		private Color backColor = Color.Empty;
		private Color viewColor = Color.Empty;
		private bool reflectViewColor;

		/// <summary>
		/// Creates an empty group.
		/// </summary>
		public CVCatalogGroup()
		{
		}

		/// <summary>
		/// Creates a group of the type from the user's setting for it.
		/// </summary>
		public CVCatalogGroup(CatalogGroupSetting catalogGroupSetting, CatalogGroupType catalogGroupType)
		{
			InitailizeFromSetting(catalogGroupSetting);
			this.catalogGroupType = catalogGroupType;
		}

		/// <summary>
		/// Takes the user's setting for this group: its class name and its recorded position.
		/// </summary>
		public void InitailizeFromSetting(CatalogGroupSetting catalogGroupSetting)
		{
			if (catalogGroupSetting == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(catalogGroupSetting.ClassName))
			{
				ClassName = catalogGroupSetting.ClassName;
			}
			savedIndex = catalogGroupSetting.Index;
		}

		/// <summary>
		/// The group's position in the catalog as the user last left it (-1: none recorded); a group not
		/// built from its setting finds it in the user's settings.
		/// </summary>
		internal int SavedIndex
		{
			get
			{
				return savedIndex >= 0 ? savedIndex
					: CVEngine.Instance.CurrentUser.UserSettings.UISettings.GetCatalogGroupSettingIndex(RecordId, catalogGroupType);
			}
		}

		/// <summary>
		/// The kind of group.
		/// </summary>
		public CatalogGroupType CatalogGroupType
		{
			get { return catalogGroupType; }
			set { catalogGroupType = value; }
		}

		/// <summary>
		/// Class names of the binders in the group, in catalog order.
		/// </summary>
		public List<string> BinderList
		{
			get { return binderList; }
		}

		/// <summary>
		/// Class names of the child catalogs of the group.
		/// </summary>
		public List<string> CatalogList
		{
			get { return catalogList; }
		}

		/// <summary>
		/// Background colour of the group's node (Color.Empty: the tree's colour).
		/// </summary>
		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		/// <summary>
		/// Background colour of the group's items (Color.Empty: the tree's colour).
		/// </summary>
		public Color ViewColor
		{
			get { return viewColor; }
			set { viewColor = value; }
		}

		/// <summary>
		/// True when the group's view colour is shown on the item selected in it.
		/// </summary>
		public bool ReflectViewColor
		{
			get { return reflectViewColor; }
			set { reflectViewColor = value; }
		}
	}
}
