using System;
using System.Collections.Generic;
using System.Data;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Config;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema.DB;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Runtime.API
{
	/// <summary>
	/// The application server's client API. The server registers one singleton implementing it (a
	/// MarshalByRefObject) at tcp://HOST:PORT/AppServerClientAPI; the client reaches it through
	/// ConnectionManager.AppServerClientAPI.
	/// Every call carries the caller's CVCallContext (CallContext slot "CVCallContext": user name,
	/// environment, and the SecurityToken handed out by Authenticate/AutoLogon). Calls marked
	/// "session" need a valid token and should throw PrivaLiaException when it is missing or
	/// unknown; the others may be asked before logon. Every type crossing the wire is [Serializable].
	/// Errors meant for the user are thrown as PrivaLiaException (AppServerLockedException when the
	/// server is locked).
	/// </summary>
	public interface IAppServerClientAPI
	{
		#region Connection and environment (no session needed)

		/// <summary>
		/// Answers true; used to test that the server is reachable.
		/// </summary>
		bool IsAlive();

		/// <summary>
		/// The display name of the server's environment (empty when the server is not activated).
		/// </summary>
		string GetEnvironmentDisplayName();

		/// <summary>
		/// True when users log on with their Windows (LDAP) account instead of a password.
		/// </summary>
		bool IsLdapEnabled();

		#endregion

		#region Licence (no session needed)

		/// <summary>
		/// True when the server has been activated.
		/// </summary>
		bool IsAppServerActivated();

		/// <summary>
		/// The components the server's licence covers (empty when nothing is licensed).
		/// </summary>
		PrivaLiaComponent[] GetLicensedComponents();

		/// <summary>
		/// When the licence expires; DateTime.MaxValue when it does not expire (or there is none).
		/// </summary>
		DateTime GetLicenseExpirationDate();

		#endregion

		#region Logon

		/// <summary>
		/// Checks a user's password. passwordHash is AccountManager.HashPW(userName, password), to be
		/// compared with the stored EffectiveUser.PasswordHash. Returns the new session, or null when
		/// the name or password is wrong.
		/// </summary>
		SessionToken Authenticate(string userName, string passwordHash);

		/// <summary>
		/// Logs on a Windows (LDAP) user. userSid is the account's binary SID, UU-encoded
		/// (CryptoUtil.UUEncodewPadInfo). Returns the new session, or null when the account is unknown.
		/// </summary>
		SessionToken AutoLogon(string userName, string userSid);

		/// <summary>
		/// Session: hands out a new token for the caller's (expired) session, or null when the session
		/// cannot be renewed.
		/// </summary>
		SessionToken RenewSecurityToken();

		/// <summary>
		/// Session: ends the caller's session.
		/// </summary>
		void Logout();

		/// <summary>
		/// Session: changes a password. The hashes are AccountManager.HashPW(userName, password).
		/// Returns an empty string on success, otherwise the text telling the user why not.
		/// </summary>
		string ChangePassword(string userName, string oldPasswordHash, string newPasswordHash, string reason);

		#endregion

		#region Settings

		/// <summary>
		/// Session: the logged-on user with rights, settings, bookmarks and recent tasks.
		/// </summary>
		EffectiveUser GetCurrentUser();

		/// <summary>
		/// Session: stores the user's settings (UserSettings, UserBookmarks, RecentTaskNumbers).
		/// regionId returns the region the settings were stored for.
		/// </summary>
		void SaveUserSettings(EffectiveUser user, string taskId, out long regionId, string comment);

		/// <summary>
		/// Session: the environment's settings (name, help page address, ...).
		/// </summary>
		EnvironmentSettings GetEnvironmentSettings();

		/// <summary>
		/// Session: the document management settings (a LaserficheSettings when Laserfiche is used);
		/// never null.
		/// </summary>
		DocumentManagementSettings GetDocumentManagementSettings();

		/// <summary>
		/// Session: the application settings.
		/// </summary>
		ApplicationSettings GetApplicationSettings();

		/// <summary>
		/// Session: true when changes to application objects are kept in a repository under task
		/// numbers.
		/// </summary>
		bool IsRepositoryEnabled();

		/// <summary>
		/// Session: true when rules must be checked out before they are changed.
		/// </summary>
		bool CheckOutRules();

		#endregion

		#region Schema, searches and data

		/// <summary>
		/// Session: the database schema.
		/// </summary>
		DBSchema GetSchema();

		/// <summary>
		/// Session: the searches and lists the user may use.
		/// </summary>
		DBNavItemCollection GetDBSearches();

		/// <summary>
		/// Session: the attribute field groups defined for a table (empty when none).
		/// </summary>
		object[] GetAttributeFieldGroups(string tableName);

		/// <summary>
		/// Session: the rows of tableName that sqlCommand selects (a SELECT statement on that table, or
		/// only its WHERE condition; empty selects every row), as a DataSet holding one table named
		/// tableName.
		/// </summary>
		DataSet FillData(string tableName, string sqlCommand);

		/// <summary>
		/// Session: runs a search and returns the rows it finds, one table per table of the search.
		/// With blanksAllowedInSql, criteria left blank are kept (matching empty values) instead of
		/// being dropped.
		/// </summary>
		DataSet FillSearchData(DBSearch search, bool blanksAllowedInSql);

		/// <summary>
		/// Session: stores the search under its name, replacing the search of that name; the caller becomes its
		/// Owner. GetDBSearches hands a private search (IsPublic false) to its owner only. Returns its record id
		/// (AppSpecId), which the owner, and every user when it is public, may read.
		/// </summary>
		long SaveSearch(DBSearch search);

		/// <summary>
		/// Session: deletes the search of that name.
		/// </summary>
		void DeleteSearch(string searchName);

		/// <summary>
		/// Session: stores the changed rows (added, modified, deleted) of the given data set and returns
		/// them as stored (server-assigned keys filled in); rows the server rejects carry a RowError.
		/// </summary>
		DataSet CommitData(DataSet changes);

		/// <summary>
		/// Session: fills the Word template fileName with the rows of tableName matching where (within
		/// the tables of graph) and returns the document.
		/// </summary>
		SerializableFile GetWordDocument(string fileName, TableGraph graph, string tableName, string where);

		/// <summary>
		/// Session: a file of the server's file store, by path relative to the store; null when none.
		/// </summary>
		SerializableFile GetFile(string relativePath);

		/// <summary>
		/// Session: stores a document in the server's file store (under Documents/) and returns its path
		/// relative to the store.
		/// </summary>
		string UploadFile(SerializableFile file);

		#endregion

		#region Rules

		/// <summary>
		/// Session: the rules with their conditions and outcomes, and when they last changed.
		/// </summary>
		void GetRules(out DateTime timeStamp, out List<RuleSpec> rules, out List<RuleConditionSpec> conditions, out List<RuleOutcomeSpec> outcomes);

		#endregion

		#region Updates, messages and notifications

		/// <summary>
		/// Session: compares the client's dates with the server's. For each of the application and
		/// expressions assemblies ("PrivaLia.Application.dll", "PrivaLia.Expressions.dll") newer on
		/// the server than parameters.applicationDllModified / expressionDllModified, returns a file
		/// with its FileName (Data may be left empty) and sets the parameter to the server's date.
		/// Unless parameters.assembliesOnly, fills schema, user, searches, rules (with conditions and
		/// outcomes) and applicationSettings when newer than their dates, and sets those dates.
		/// Components that did not change stay null.
		/// </summary>
		List<SerializableFile> CheckForApplicationUpdates(ref ApplicationUpdateParameters parameters);

		/// <summary>
		/// Session: an application file handed out by the server ("PrivaLia.Application.dll",
		/// "PrivaLia.Expressions.dll") with its contents and last-modified time (UTC); null when the
		/// server has no such file.
		/// </summary>
		SerializableFile GetApplicationFile(string fileName, out DateTime lastModified);

		/// <summary>
		/// Session: true when a desktop newer than desktopVersion ("major.minor.build") is offered;
		/// installerUrl then returns the installer's address, encrypted for transmission
		/// (WebServiceUtil.DecryptFromTransmissionDK decodes it).
		/// </summary>
		bool CheckForDesktopUpdate(string desktopVersion, ref string installerUrl);

		/// <summary>
		/// Session: the messages sent to the caller since the last call, as one text; null or empty
		/// when there are none.
		/// </summary>
		string CheckForMessages();

		/// <summary>
		/// Session: sends a notification (e-mail) to the server's support address.
		/// </summary>
		void SendServerNotification(string subject, string body);

		#endregion
	}
}
