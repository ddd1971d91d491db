// The application server stand-in: the IAppServerClientAPI singleton the desktop reaches at
// tcp://127.0.0.1:PORT/AppServerClientAPI. Every answer is computed from the store; each request is
// logged on one console line. The stand-in licenses nothing and is not activated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Config;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema.DB;
using PrivaLia.Security;
using PrivaLia.Utility;

namespace PrivaLia.AppServer
{
	/// <summary>
	/// The server's client API, answering from the store.
	/// </summary>
	public class AppServerClientAPI : MarshalByRefObject, IAppServerClientAPI
	{
		private readonly Store store;

		/// <summary>
		/// Creates the API over the store.
		/// </summary>
		public AppServerClientAPI(Store store)
		{
			this.store = store;
		}

		/// <summary>
		/// The singleton lives as long as the server.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#region Connection and environment

		/// <summary>
		/// True: the server answers.
		/// </summary>
		public bool IsAlive()
		{
			return Call("IsAlive", false, user => true);
		}

		/// <summary>
		/// The environment's name from Server.xml (EnvironmentSettings name).
		/// </summary>
		public string GetEnvironmentDisplayName()
		{
			return Call("GetEnvironmentDisplayName", false, user => store.EnvironmentSettings.Name);
		}

		/// <summary>
		/// Server.xml Options ldapEnabled.
		/// </summary>
		public bool IsLdapEnabled()
		{
			return Call("IsLdapEnabled", false, user => store.LdapEnabled);
		}

		#endregion

		#region Licence: nothing is licensed, the server is not activated

		/// <summary>
		/// False: the stand-in is never activated.
		/// </summary>
		public bool IsAppServerActivated()
		{
			return Call("IsAppServerActivated", false, user => false);
		}

		/// <summary>
		/// None: the stand-in licenses nothing.
		/// </summary>
		public PrivaLiaComponent[] GetLicensedComponents()
		{
			return Call("GetLicensedComponents", false, user => new PrivaLiaComponent[0]);
		}

		/// <summary>
		/// DateTime.MaxValue: there is no licence to expire.
		/// </summary>
		public DateTime GetLicenseExpirationDate()
		{
			return Call("GetLicenseExpirationDate", false, user => DateTime.MaxValue);
		}

		#endregion

		#region Logon

		/// <summary>
		/// A new session when the hash equals the stored user's PasswordHash (names ignore case); null
		/// otherwise. A locked server throws AppServerLockedException.
		/// </summary>
		public SessionToken Authenticate(string userName, string passwordHash)
		{
			return Call("Authenticate " + userName, false, nobody =>
			{
				if (store.Locked)
					throw new AppServerLockedException("The application server is locked; try again later.");
				EffectiveUser user = store.FindUser(userName);
				if (user == null || user.IsADUser || string.IsNullOrEmpty(user.PasswordHash) || user.PasswordHash != passwordHash)
					return null;
				return store.StartSession(user.Name);
			});
		}

		/// <summary>
		/// A new session for a Windows (IsADUser) user whose stored sid attribute matches, when LDAP is on;
		/// null otherwise.
		/// </summary>
		public SessionToken AutoLogon(string userName, string userSid)
		{
			return Call("AutoLogon " + userName, false, nobody =>
			{
				if (store.Locked)
					throw new AppServerLockedException("The application server is locked; try again later.");
				EffectiveUser user = store.FindUser(userName);
				string sid = store.FindUserSid(userName);
				if (!store.LdapEnabled || user == null || !user.IsADUser || string.IsNullOrEmpty(sid) || sid != userSid)
					return null;
				return store.StartSession(user.Name);
			});
		}

		/// <summary>
		/// Replaces the caller's session (expired or not) with a new one; null when the session is unknown.
		/// </summary>
		public SessionToken RenewSecurityToken()
		{
			return Call("RenewSecurityToken", false, nobody =>
			{
				SessionToken session = store.CallerSession();
				if (session == null || store.FindUser(session.UserName) == null)
					return null;
				store.EndSession(session);
				return store.StartSession(session.UserName);
			});
		}

		/// <summary>
		/// Ends the caller's session.
		/// </summary>
		public void Logout()
		{
			Call("Logout", true, user =>
			{
				store.EndSession(store.CallerSession());
				return true;
			});
		}

		/// <summary>
		/// Changes the caller's own password when the old hash matches; empty on success, else the reason.
		/// </summary>
		public string ChangePassword(string userName, string oldPasswordHash, string newPasswordHash, string reason)
		{
			return Call("ChangePassword " + userName, true, caller =>
			{
				if (!string.Equals(caller.Name, userName, StringComparison.OrdinalIgnoreCase))
					return "You can change only your own password.";
				if (caller.IsADUser)
					return "The password of a Windows account is changed in Windows.";
				if (caller.PasswordHash != oldPasswordHash)
					return "The old password you entered is incorrect.";
				if (string.IsNullOrEmpty(newPasswordHash))
					return "You cannot leave a blank password.";
				if (newPasswordHash == oldPasswordHash)
					return "The new password should not match the old password.";
				caller.PasswordHash = newPasswordHash;
				store.SaveUser(caller);
				return string.Empty;
			});
		}

		#endregion

		#region Settings

		/// <summary>
		/// The caller's stored user (rights, settings, bookmarks, password hash), stamped with its file's date.
		/// </summary>
		public EffectiveUser GetCurrentUser()
		{
			return Call("GetCurrentUser", true, user => user);
		}

		/// <summary>
		/// Stores the caller's UserSettings, UserBookmarks and RecentTaskNumbers in Users/NAME.xml; regionId is
		/// Server.xml's regionId.
		/// </summary>
		public void SaveUserSettings(EffectiveUser user, string taskId, out long regionId, string comment)
		{
			regionId = Call("SaveUserSettings", true, caller =>
			{
				if (user == null || !string.Equals(user.Name, caller.Name, StringComparison.OrdinalIgnoreCase))
					throw new PrivaLiaException("You can save only your own settings.");
				caller.UserSettings = user.UserSettings;
				caller.UserBookmarks = user.UserBookmarks;
				caller.RecentTaskNumbers = user.RecentTaskNumbers;
				store.SaveUser(caller);
				return store.RegionId;
			});
		}

		/// <summary>
		/// Server.xml EnvironmentSettings.
		/// </summary>
		public EnvironmentSettings GetEnvironmentSettings()
		{
			return Call("GetEnvironmentSettings", true, user => store.EnvironmentSettings);
		}

		/// <summary>
		/// Server.xml DocumentManagementSettings (never null).
		/// </summary>
		public DocumentManagementSettings GetDocumentManagementSettings()
		{
			return Call("GetDocumentManagementSettings", true, user => store.DocumentManagementSettings ?? new DocumentManagementSettings());
		}

		/// <summary>
		/// Server.xml ApplicationSettings, stamped with the file's date.
		/// </summary>
		public ApplicationSettings GetApplicationSettings()
		{
			return Call("GetApplicationSettings", true, user => store.GetApplicationSettings());
		}

		/// <summary>
		/// Server.xml Options repositoryEnabled.
		/// </summary>
		public bool IsRepositoryEnabled()
		{
			return Call("IsRepositoryEnabled", true, user => store.RepositoryEnabled);
		}

		/// <summary>
		/// Server.xml Options checkOutRules.
		/// </summary>
		public bool CheckOutRules()
		{
			return Call("CheckOutRules", true, user => store.CheckOutRules);
		}

		#endregion

		#region Schema, searches and data

		/// <summary>
		/// The schema from Schema.xsd, stamped with the file's date.
		/// </summary>
		public DBSchema GetSchema()
		{
			return Call("GetSchema", true, user => Schema());
		}

		/// <summary>
		/// The searches of Searches.xml, stamped with the file's date.
		/// </summary>
		public DBNavItemCollection GetDBSearches()
		{
			return Call("GetDBSearches", true, user => store.SearchesOf(user.Name));
		}

		/// <summary>
		/// Stores the search in Searches.xml, replacing the one of that name; the caller becomes its owner. The owner,
		/// and every user when it is public, may read it. Returns its record id.
		/// </summary>
		public long SaveSearch(DBSearch search)
		{
			return Call("SaveSearch " + search.Name, true, user =>
			{
				DBNavItem stored = store.Searches[search.Name];
				long id = 0;
				foreach (DBNavItem item in store.Searches)
					id = Math.Max(id, item.AppSpecId);
				foreach (Store.StoredObject candidate in store.AppObjects)
					id = Math.Max(id, candidate.Object.AppSpecification.RecordId);
				search.AppSpecId = stored == null ? id + 1 : stored.AppSpecId;
				search.Owner = user.Name;
				search.IsActive = false;
				store.Searches.Remove(stored);
				store.Searches.Add(search);
				store.SaveSearches();
				foreach (EffectiveUser other in store.Users)
				{
					if ((other == user || search.IsPublic) && !other.EffectiveObjectRights.GetRights(search.AppSpecId).CanRead)
					{
						other.EffectiveObjectRights[search.AppSpecId] = new AccessRights(true, other == user);
						store.SaveUser(other);
					}
				}
				return search.AppSpecId;
			});
		}

		/// <summary>
		/// Removes the search from Searches.xml.
		/// </summary>
		public void DeleteSearch(string searchName)
		{
			Call("DeleteSearch " + searchName, true, user =>
			{
				store.Searches.Remove(store.Searches[searchName]);
				store.SaveSearches();
				return true;
			});
		}

		/// <summary>
		/// The distinct AttributeFieldGroup names of the table's columns (Schema.xsd).
		/// </summary>
		public object[] GetAttributeFieldGroups(string tableName)
		{
			return Call("GetAttributeFieldGroups " + tableName, true, user =>
			{
				List<object> groups = new List<object>();
				foreach (DataColumn column in store.Table(tableName).Columns)
				{
					string group = column.ExtendedProperties["AttributeFieldGroup"] as string;
					if (!string.IsNullOrEmpty(group) && !groups.Contains(group))
						groups.Add(group);
				}
				return groups.ToArray();
			});
		}

		/// <summary>
		/// The stored rows the SELECT or WHERE condition selects (see Store.Fill).
		/// </summary>
		public DataSet FillData(string tableName, string sqlCommand)
		{
			return Call("FillData " + tableName + " \"" + sqlCommand + "\"", true, user => store.Fill(tableName, sqlCommand));
		}

		/// <summary>
		/// Runs the search over the stored rows (see Store.Search).
		/// </summary>
		public DataSet FillSearchData(DBSearch search, bool blanksAllowedInSql)
		{
			return Call("FillSearchData " + (search == null ? null : search.Name), true, user => store.Search(search, blanksAllowedInSql));
		}

		/// <summary>
		/// Stores the changes; conflicts and refusals come back as RowErrors (see Store.Commit).
		/// </summary>
		public DataSet CommitData(DataSet changes)
		{
			return Call("CommitData", true, user => store.Commit(changes));
		}

		/// <summary>
		/// The template in Files/ filled with the record's values (see Store.FillTemplate).
		/// </summary>
		public SerializableFile GetWordDocument(string fileName, TableGraph graph, string tableName, string where)
		{
			return Call("GetWordDocument " + fileName, true, user => store.FillTemplate(fileName, graph, tableName, where));
		}

		/// <summary>
		/// A file of the store's Files/ folder; null when missing.
		/// </summary>
		public SerializableFile GetFile(string relativePath)
		{
			return Call("GetFile " + relativePath, true, user =>
			{
				string path = store.FilePath(relativePath);
				if (!File.Exists(path))
					return null;
				SerializableFile file = new SerializableFile();
				file.Load(path);
				return file;
			});
		}

		/// <summary>
		/// Writes the file to Files/Documents/ under its own name and returns "Documents/NAME".
		/// </summary>
		public string UploadFile(SerializableFile file)
		{
			return Call("UploadFile " + file.FileName, true, user =>
			{
				string relativePath = "Documents/" + Path.GetFileName(file.FileName);
				file.Save(store.FilePath(relativePath));
				return relativePath;
			});
		}

		#endregion

		#region Rules

		/// <summary>
		/// The rule specs, conditions and outcomes of Rules.xml, with the file's date.
		/// </summary>
		public void GetRules(out DateTime timeStamp, out List<RuleSpec> rules, out List<RuleConditionSpec> conditions, out List<RuleOutcomeSpec> outcomes)
		{
			List<RuleSpec> ruleList = null;
			List<RuleConditionSpec> conditionList = null;
			List<RuleOutcomeSpec> outcomeList = null;
			timeStamp = Call("GetRules", true, user => Rules(out ruleList, out conditionList, out outcomeList));
			rules = ruleList;
			conditions = conditionList;
			outcomes = outcomeList;
		}

		private DateTime Rules(out List<RuleSpec> rules, out List<RuleConditionSpec> conditions, out List<RuleOutcomeSpec> outcomes)
		{
			rules = new List<RuleSpec>();
			conditions = new List<RuleConditionSpec>();
			outcomes = new List<RuleOutcomeSpec>();
			foreach (Store.StoredObject stored in store.AppObjects)
			{
				if (stored.Object is RuleSpec)
					rules.Add((RuleSpec)stored.Object);
				else if (stored.Object is RuleConditionSpec)
					conditions.Add((RuleConditionSpec)stored.Object);
				else if (stored.Object is RuleOutcomeSpec)
					outcomes.Add((RuleOutcomeSpec)stored.Object);
			}
			return store.Stamp("Rules.xml");
		}

		#endregion

		#region Updates, messages and notifications

		/// <summary>
		/// The application assemblies newer than the client's (file name only) and, unless assembliesOnly, the
		/// schema, user, searches, rules and application settings whose store file is newer than the client's
		/// date.
		/// </summary>
		public List<SerializableFile> CheckForApplicationUpdates(ref ApplicationUpdateParameters parameters)
		{
			ApplicationUpdateParameters p = parameters ?? new ApplicationUpdateParameters();
			List<SerializableFile> files = Call("CheckForApplicationUpdates", true, user =>
			{
				List<SerializableFile> newer = new List<SerializableFile>();
				p.applicationDllModified = NewerFile(CVEngine.ApplicationLibraryName, p.applicationDllModified, newer);
				p.expressionDllModified = NewerFile(CVEngine.ExpressionLibraryName, p.expressionDllModified, newer);
				if (p.assembliesOnly)
					return newer;

				DateTime date = store.Stamp("Schema.xsd");
				if (date > p.schemaDate)
				{
					p.schema = Schema();
					p.schemaDate = date;
				}
				if (user.TimeStamp > p.userDate)
				{
					p.user = user;
					p.userDate = user.TimeStamp;
				}
				date = store.Stamp("Searches.xml");
				if (date > p.searchesDate)
				{
					p.searches = store.SearchesOf(user.Name);
					p.searchesDate = date;
				}
				date = store.Stamp("Rules.xml");
				if (date > p.rulesDate)
				{
					p.rulesDate = Rules(out p.rules, out p.conditions, out p.outcomes);
				}
				ApplicationSettings settings = store.GetApplicationSettings();
				if (settings.TimeStamp > p.applicationSettingsDate)
				{
					p.applicationSettings = settings;
					p.applicationSettingsDate = settings.TimeStamp;
				}
				return newer;
			});
			parameters = p;
			return files;
		}

		/// <summary>
		/// Adds the application file to newer when it is newer on the server than clientDate; returns
		/// the server's date then, otherwise clientDate.
		/// </summary>
		private DateTime NewerFile(string fileName, DateTime clientDate, List<SerializableFile> newer)
		{
			string path = store.ApplicationFilePath(fileName);
			if (!File.Exists(path))
				return clientDate;
			DateTime date = FileDate(path);
			if (date <= ToUtc(clientDate))
				return clientDate;
			SerializableFile file = new SerializableFile();
			file.FileName = fileName;
			newer.Add(file);
			return date;
		}

		/// <summary>
		/// PrivaLia.Application.dll or PrivaLia.Expressions.dll from the data folder with its date (whole
		/// seconds, UTC); null for other names or a missing file.
		/// </summary>
		public SerializableFile GetApplicationFile(string fileName, out DateTime lastModified)
		{
			DateTime date = DateTime.MinValue;
			SerializableFile answer = Call("GetApplicationFile " + fileName, true, user =>
			{
				if (fileName != CVEngine.ApplicationLibraryName && fileName != CVEngine.ExpressionLibraryName)
					return null;
				string path = store.ApplicationFilePath(fileName);
				if (!File.Exists(path))
					return null;
				SerializableFile file = new SerializableFile();
				file.Load(path);
				date = FileDate(path);
				return file;
			});
			lastModified = date;
			return answer;
		}

		/// <summary>
		/// True when Server.xml's DesktopUpdate version is newer than desktopVersion; installerUrl is then its
		/// installer's address, encrypted with WebServiceUtil.EncryptToTransmissionDK.
		/// </summary>
		public bool CheckForDesktopUpdate(string desktopVersion, ref string installerUrl)
		{
			string url = null;
			bool offered = Call("CheckForDesktopUpdate " + desktopVersion, true, user =>
			{
				Version offeredVersion, current;
				if (string.IsNullOrEmpty(store.DesktopVersion) || string.IsNullOrEmpty(store.DesktopInstaller) ||
					!Version.TryParse(store.DesktopVersion, out offeredVersion) || !Version.TryParse(desktopVersion, out current) ||
					offeredVersion <= current)
					return false;
				Uri address;
				if (!Uri.TryCreate(store.DesktopInstaller, UriKind.Absolute, out address))
					address = new Uri(store.PathOf(store.DesktopInstaller));
				url = WebServiceUtil.EncryptToTransmissionDK(address.AbsoluteUri);
				return true;
			});
			if (offered)
				installerUrl = url;
			return offered;
		}

		/// <summary>
		/// The Messages.xml messages for the caller not seen yet (marked seen); null when none.
		/// </summary>
		public string CheckForMessages()
		{
			return Call("CheckForMessages", true, user => store.TakeMessages(user.Name));
		}

		/// <summary>
		/// Appends the notification to Notifications.xml.
		/// </summary>
		public void SendServerNotification(string subject, string body)
		{
			Call("SendServerNotification " + subject, true, user =>
			{
				store.AddNotification(user.Name, subject, body);
				return true;
			});
		}

		#endregion

		#region Calls

		/// <summary>
		/// Answers one request under the store's lock (with the caller's user when a session is
		/// needed) and logs it on one line. Errors go to the client as PrivaLiaException, so that none
		/// looks like a lost connection.
		/// </summary>
		internal static T Call<T>(Store store, string request, bool needsSession, Func<EffectiveUser, T> answer)
		{
			DateTime start = DateTime.UtcNow;
			string userName = "-";
			try
			{
				T result;
				lock (store.Sync)
				{
					SessionToken session = store.CallerSession();
					if (session != null)
						userName = session.UserName;
					result = answer(needsSession ? store.CallerUser() : null);
				}
				Log(start, userName, request, Describe(result));
				return result;
			}
			catch (Exception e)
			{
				Log(start, userName, request, "failed: " + e.Message);
				if (e is PrivaLiaException)
					throw;
				throw new PrivaLiaException(e.GetType().Name + ": " + e.Message);
			}
		}

		private T Call<T>(string request, bool needsSession, Func<EffectiveUser, T> answer)
		{
			return Call(store, request, needsSession, answer);
		}

		private static void Log(DateTime start, string userName, string request, string result)
		{
			string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd'T'HH:mm:ss'Z'} {1} {2} -> {3} ({4} ms)",
				start, userName, request.Replace('\r', ' ').Replace('\n', ' '), result, (int)(DateTime.UtcNow - start).TotalMilliseconds);
			lock (Console.Out)
				Console.WriteLine(line);
		}

		private static string Describe(object result)
		{
			if (result == null)
				return "null";
			if (result is string)
				return "\"" + ((string)result).Replace("\r", " ").Replace("\n", " ") + "\"";
			DataSet dataSet = result as DataSet;
			if (dataSet != null)
			{
				List<string> tables = new List<string>();
				foreach (DataTable table in dataSet.Tables)
				{
					int errors = table.GetErrors().Length;
					tables.Add(table.TableName + ":" + table.Rows.Count + (errors > 0 ? " (" + errors + " rejected)" : string.Empty));
				}
				return string.Join(", ", tables.ToArray());
			}
			if (result is ICollection)
				return ((ICollection)result).Count + " item(s)";
			if (result is DateTime)
				return ((DateTime)result).ToString("o", CultureInfo.InvariantCulture);
			if (result is bool || result is long)
				return Convert.ToString(result, CultureInfo.InvariantCulture);
			return result.GetType().Name;
		}

		/// <summary>
		/// An application file's last-modified time (UTC) in whole seconds, so that the date the client
		/// gives its copy (file systems keep less than 100 ns) compares equal.
		/// </summary>
		private static DateTime FileDate(string path)
		{
			DateTime date = File.GetLastWriteTimeUtc(path);
			return new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
		}

		private static DateTime ToUtc(DateTime date)
		{
			return date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date;
		}

		private DBSchema Schema()
		{
			DBSchema schema = new DBSchema(store.CopySchema());
			schema.TimeStamp = store.Stamp("Schema.xsd");
			return schema;
		}

		#endregion
	}
}
