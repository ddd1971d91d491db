using System;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// A binder that was open when the layout was saved: which binder, how it was shown and whether
	/// it was the active one.
	/// </summary>
	[Serializable]
	public class BinderLayoutSetting
	{
		private long recordId;
		private string className;
		private bool lastActive;
		private BinderManagementStatus status;
		private FormProperties formProperties;

		/// <summary>
		/// Creates an empty setting.
		/// </summary>
		public BinderLayoutSetting()
		{
		}

		/// <summary>
		/// Creates the setting of a binder shown the given way.
		/// </summary>
		public BinderLayoutSetting(BinderManagementStatus status)
		{
			this.status = status;
		}

		/// <summary>
		/// Creates the setting of a binder shown the given way in a window with the given properties.
		/// </summary>
		public BinderLayoutSetting(BinderManagementStatus status, FormProperties formProperties)
		{
			this.status = status;
			this.formProperties = formProperties;
		}

		/// <summary>
		/// The binder's record id.
		/// </summary>
		public long RecordId
		{
			get { return recordId; }
			set { recordId = value; }
		}

		/// <summary>
		/// The binder's class name.
		/// </summary>
		public string ClassName
		{
			get { return className; }
			set { className = value; }
		}

		/// <summary>
		/// Whether the binder was the active one.
		/// </summary>
		public bool LastActive
		{
			get { return lastActive; }
			set { lastActive = value; }
		}

		/// <summary>
		/// How the binder was shown.
		/// </summary>
		public BinderManagementStatus Status
		{
			get { return status; }
			set { status = value; }
		}

		/// <summary>
		/// The size, location and state of the binder's window (null for the main window).
		/// </summary>
		public FormProperties FormProperties
		{
			get { return formProperties; }
			set { formProperties = value; }
		}
	}
}
