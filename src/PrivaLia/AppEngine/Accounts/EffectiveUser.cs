using System;
using PrivaLia.AppSpec;
using PrivaLia.Security;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The logged-on user as the server sees it: name, password hash, rights on application objects,
	/// settings, bookmarks and recent tasks.
	/// </summary>
	[Serializable]
	public class EffectiveUser
	{
		private string name = string.Empty;
		private string passwordHash = string.Empty;
		private bool isADUser;
		private DateTime timeStamp = DateTime.MinValue;
		private MapMode mapMode = MapMode.None;
		private AccessRightsMap effectiveObjectRights = new AccessRightsMap();
		private UserSettings userSettings = new UserSettings();
		private UserBookmarks userBookmarks = new UserBookmarks();
		private RecentTaskNumbers recentTaskNumbers = new RecentTaskNumbers();

		/// <summary>
		/// The user's logon name.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// AccountManager.HashPW of the user's name and password.
		/// </summary>
		public string PasswordHash
		{
			get { return passwordHash; }
			set { passwordHash = value; }
		}

		/// <summary>
		/// True for a directory (Windows/LDAP) account, whose password the directory keeps.
		/// </summary>
		public bool IsADUser
		{
			get { return isADUser; }
			set { isADUser = value; }
		}

		/// <summary>
		/// When the user's record last changed on the server.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return timeStamp; }
			set { timeStamp = value; }
		}

		/// <summary>
		/// What the user may do with maps.
		/// </summary>
		public MapMode MapMode
		{
			get { return mapMode; }
			set { mapMode = value; }
		}

		/// <summary>
		/// The user's rights by application object record id.
		/// </summary>
		public AccessRightsMap EffectiveObjectRights
		{
			get { return effectiveObjectRights; }
			set { effectiveObjectRights = value ?? new AccessRightsMap(); }
		}

		/// <summary>
		/// The user's settings.
		/// </summary>
		public UserSettings UserSettings
		{
			get { return userSettings; }
			set { userSettings = value ?? new UserSettings(); }
		}

		/// <summary>
		/// The user's bookmarks.
		/// </summary>
		public UserBookmarks UserBookmarks
		{
			get { return userBookmarks; }
			set { userBookmarks = value ?? new UserBookmarks(); }
		}

		/// <summary>
		/// The user's recent task numbers.
		/// </summary>
		public RecentTaskNumbers RecentTaskNumbers
		{
			get { return recentTaskNumbers; }
			set { recentTaskNumbers = value ?? new RecentTaskNumbers(); }
		}

		/// <summary>
		/// True when the user may see the application object.
		/// </summary>
		public bool CanView(AppObject appObject)
		{
			if (appObject == null || appObject.AppSpecification == null)
				return false;

			return effectiveObjectRights.GetRights(appObject.AppSpecification.RecordId).CanRead;
		}

		/// <summary>
		/// The user's rights on the data of a sheet within a binder: both must grant a right; where
		/// only one of them has recorded rights, those apply.
		/// </summary>
		public AccessRights GetSheetDataAccessRights(long binderRecordId, long sheetRecordId)
		{
			AccessRights binderRights = effectiveObjectRights.GetRights(binderRecordId);
			AccessRights sheetRights = effectiveObjectRights.GetRights(sheetRecordId);

			if (sheetRights.Undefined)
				return binderRights;
			if (binderRights.Undefined)
				return sheetRights;

			return new AccessRights(binderRights.CanRead && sheetRights.CanRead,
				binderRights.CanModify && sheetRights.CanModify);
		}
	}
}
