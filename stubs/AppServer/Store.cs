// The application server stand-in: its store, a folder of XML files loaded at start and written back
// on change, and the sessions handed out at logon.
//   Server.xml          environment, document management and application settings, options, desktop update
//   Users/NAME.xml      one EffectiveUser per file (password hash, rights, settings, bookmarks)
//   Schema.xsd          the tables (columns, keys, relations, extended properties) as a DataSet schema
//   Data.xml            the rows of those tables
//   Searches.xml        the searches and lists (DBNavItemCollection)
//   AppObjects.xml      specs (ViewSpec, ReportSpec, TaskInfoSpec, LoggingSpec, ...), with their check-outs
//   Rules.xml           rule specs, conditions and outcomes, with their check-outs
//   Messages.xml        messages for the users and who has seen them
//   Notifications.xml   notifications sent to support (written by the server)
//   Files/              the server's file store (GetFile, Word templates)
// The application assemblies are served from the application folder (see Program).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Config;
using PrivaLia.DB.Core;
using PrivaLia.Utility;

namespace PrivaLia.AppServer
{
	/// <summary>
	/// The store and the sessions. Callers hold Sync while they use it.
	/// </summary>
	public partial class Store
	{
		/// <summary>How long a session token is valid before the client must renew it.</summary>
		private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

		private readonly string folder;
		private readonly string applicationFolder;
		private readonly Dictionary<string, EffectiveUser> users = new Dictionary<string, EffectiveUser>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> userSids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> userFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, SessionToken> sessions = new Dictionary<string, SessionToken>(StringComparer.Ordinal);
		private readonly List<StoredObject> appObjects = new List<StoredObject>();
		private DataSet schema;
		private DataSet data;
		private DBNavItemCollection searches;
		private XDocument messages;

		/// <summary>Held by every caller while it uses the store.</summary>
		public readonly object Sync = new object();

		/// <summary>
		/// Loads the store in folder; the application assemblies are served from applicationFolder.
		/// </summary>
		public Store(string folder, string applicationFolder)
		{
			this.folder = folder;
			this.applicationFolder = applicationFolder;

			XElement server = XDocument.Load(PathOf("Server.xml")).Root;
			EnvironmentSettings = (EnvironmentSettings)ReadSetting(server, "EnvironmentSettings", typeof(EnvironmentSettings));
			XElement documents = server.Element("DocumentManagementSettings");
			bool laserfiche = documents != null && (string)documents.Attribute("DocumentManagementType") == "Laserfiche";
			DocumentManagementSettings = (DocumentManagementSettings)ReadSetting(server, "DocumentManagementSettings", laserfiche ? typeof(LaserficheSettings) : typeof(DocumentManagementSettings));
			XElement options = server.Element("Options") ?? new XElement("Options");
			LdapEnabled = (bool?)options.Attribute("ldapEnabled") ?? false;
			RepositoryEnabled = (bool?)options.Attribute("repositoryEnabled") ?? false;
			CheckOutRules = (bool?)options.Attribute("checkOutRules") ?? false;
			Locked = (bool?)options.Attribute("locked") ?? false;
			RegionId = (long?)options.Attribute("regionId") ?? 0;
			XElement desktop = server.Element("DesktopUpdate");
			DesktopVersion = desktop == null ? null : (string)desktop.Attribute("version");
			DesktopInstaller = desktop == null ? null : (string)desktop.Attribute("installer");

			foreach (string path in Directory.GetFiles(PathOf("Users"), "*.xml"))
			{
				XElement element = XDocument.Load(path).Root;
				EffectiveUser user = (EffectiveUser)ObjectXml.FromElement(element, typeof(EffectiveUser), null);
				user.TimeStamp = File.GetLastWriteTimeUtc(path);
				users[user.Name] = user;
				userFiles[user.Name] = path;
				if (element.Attribute("sid") != null)
					userSids[user.Name] = (string)element.Attribute("sid");
			}

			schema = new DataSet();
			schema.ReadXmlSchema(PathOf("Schema.xsd"));
			data = schema.Clone();
			data.ReadXml(PathOf("Data.xml"), XmlReadMode.IgnoreSchema);
			data.AcceptChanges();

			searches = (DBNavItemCollection)ObjectXml.FromElement(XDocument.Load(PathOf("Searches.xml")).Root, typeof(DBNavItemCollection), null);
			LoadObjects("AppObjects.xml");
			LoadObjects("Rules.xml");
			messages = XDocument.Load(PathOf("Messages.xml"));
		}

		#region Settings

		/// <summary>The environment's settings (Server.xml).</summary>
		public EnvironmentSettings EnvironmentSettings { get; private set; }

		/// <summary>The document management settings (Server.xml).</summary>
		public DocumentManagementSettings DocumentManagementSettings { get; private set; }

		/// <summary>True when users log on with their Windows account.</summary>
		public bool LdapEnabled { get; private set; }

		/// <summary>True when application objects are kept under task numbers.</summary>
		public bool RepositoryEnabled { get; private set; }

		/// <summary>True when rules must be checked out before they change.</summary>
		public bool CheckOutRules { get; private set; }

		/// <summary>True when the server refuses logons.</summary>
		public bool Locked { get; private set; }

		/// <summary>The region user settings are stored for.</summary>
		public long RegionId { get; private set; }

		/// <summary>The desktop version the server offers ("major.minor.build"), or null.</summary>
		public string DesktopVersion { get; private set; }

		/// <summary>The installer of that version: an address, or a path in the store.</summary>
		public string DesktopInstaller { get; private set; }

		/// <summary>The application settings, stamped with the time Server.xml changed.</summary>
		public ApplicationSettings GetApplicationSettings()
		{
			ApplicationSettings settings = (ApplicationSettings)ReadSetting(XDocument.Load(PathOf("Server.xml")).Root, "ApplicationSettings", typeof(ApplicationSettings));
			settings.TimeStamp = Stamp("Server.xml");
			return settings;
		}

		/// <summary>The settings object of the named Server.xml element; a new one when the element is missing.</summary>
		private static object ReadSetting(XElement server, string name, Type type)
		{
			XElement element = server.Element(name);
			return element == null ? Activator.CreateInstance(type) : ObjectXml.FromElement(element, type, null);
		}

		/// <summary>When a store file last changed (UTC); MinValue when it is missing.</summary>
		public DateTime Stamp(string relativePath)
		{
			string path = PathOf(relativePath);
			return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
		}

		/// <summary>The full path of a store file.</summary>
		public string PathOf(string relativePath)
		{
			return Path.Combine(folder, relativePath);
		}

		/// <summary>The full path of an application assembly the server hands out.</summary>
		public string ApplicationFilePath(string fileName)
		{
			return Path.Combine(applicationFolder, Path.GetFileName(fileName ?? string.Empty));
		}

		#endregion

		#region Users and sessions

		/// <summary>Every stored user.</summary>
		public IEnumerable<EffectiveUser> Users
		{
			get { return users.Values; }
		}

		/// <summary>The stored user, or null.</summary>
		public EffectiveUser FindUser(string userName)
		{
			EffectiveUser user;
			return userName != null && users.TryGetValue(userName.Trim(), out user) ? user : null;
		}

		/// <summary>The Windows account id (encoded SID) stored for a user, or null.</summary>
		public string FindUserSid(string userName)
		{
			string sid;
			return userName != null && userSids.TryGetValue(userName.Trim(), out sid) ? sid : null;
		}

		/// <summary>Writes a user back to Users/NAME.xml and stamps it.</summary>
		public void SaveUser(EffectiveUser user)
		{
			XElement element = ObjectXml.ToElement("User", user, typeof(EffectiveUser));
			string sid = FindUserSid(user.Name);
			if (sid != null)
				element.SetAttributeValue("sid", sid);
			string path = userFiles[user.Name];
			new XDocument(element).Save(path);
			user.TimeStamp = File.GetLastWriteTimeUtc(path);
		}

		/// <summary>A new session for the user.</summary>
		public SessionToken StartSession(string userName)
		{
			byte[] random = new byte[24];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
				generator.GetBytes(random);
			SessionToken token = new SessionToken(Convert.ToBase64String(random), userName, DateTime.UtcNow.Add(TokenLifetime));
			sessions[token.Token] = token;
			return token;
		}

		/// <summary>The caller's session (by the token of its CVCallContext), expired or not; null when unknown.</summary>
		public SessionToken CallerSession()
		{
			CVCallContext context = CallContext.GetData(CVCallContext.SlotName) as CVCallContext;
			SessionToken session;
			return context != null && context.SecurityToken != null && sessions.TryGetValue(context.SecurityToken, out session) ? session : null;
		}

		/// <summary>The logged-on caller; throws PrivaLiaException when the session is unknown or expired.</summary>
		public EffectiveUser CallerUser()
		{
			SessionToken session = CallerSession();
			if (session == null)
				throw new PrivaLiaException("You are not logged on to the application server.");
			if (session.Expires <= DateTime.UtcNow)
				throw new PrivaLiaException("Your session has expired; renew it.");
			EffectiveUser user = FindUser(session.UserName);
			if (user == null)
				throw new PrivaLiaException("The user " + session.UserName + " is no longer known.");
			return user;
		}

		/// <summary>Ends a session.</summary>
		public void EndSession(SessionToken session)
		{
			sessions.Remove(session.Token);
		}

		#endregion

		#region Schema and data

		/// <summary>A copy of the schema (empty tables with keys and relations).</summary>
		public DataSet CopySchema()
		{
			return schema.Copy();
		}

		/// <summary>The stored rows (callers change them only through CommitData).</summary>
		public DataSet Data
		{
			get { return data; }
		}

		/// <summary>Writes the rows back to Data.xml.</summary>
		public void SaveData()
		{
			data.WriteXml(PathOf("Data.xml"), XmlWriteMode.IgnoreSchema);
		}

		/// <summary>The stored table; throws PrivaLiaException when there is none.</summary>
		public DataTable Table(string tableName)
		{
			if (string.IsNullOrEmpty(tableName) || !data.Tables.Contains(tableName))
				throw new PrivaLiaException(string.Format("The application server has no table {0}.", tableName));
			return data.Tables[tableName];
		}

		#endregion

		#region Searches

		/// <summary>The searches and lists the user may use: every one but the private searches of other users.</summary>
		public DBNavItemCollection SearchesOf(string userName)
		{
			DBNavItemCollection visible = new DBNavItemCollection { TimeStamp = Searches.TimeStamp };
			foreach (DBNavItem item in searches)
			{
				DBSearch search = item as DBSearch;
				if (search == null || search.IsPublic || search.Owner == null || search.Owner == userName)
					visible.Add(item);
			}
			return visible;
		}

		/// <summary>Writes the searches and lists back to Searches.xml.</summary>
		public void SaveSearches()
		{
			ObjectXml.ToElement("Searches", searches, typeof(DBNavItemCollection)).Save(PathOf("Searches.xml"));
		}

		/// <summary>The searches and lists, stamped with the time Searches.xml changed.</summary>
		public DBNavItemCollection Searches
		{
			get
			{
				searches.TimeStamp = Stamp("Searches.xml");
				return searches;
			}
		}

		#endregion

		#region Application objects

		/// <summary>
		/// An application object with the user that has it checked out (null: nobody).
		/// </summary>
		public class StoredObject
		{
			/// <summary>The object.</summary>
			public AppObject Object;

			/// <summary>Who has it checked out, or null.</summary>
			public string CheckedOutBy;
		}

		/// <summary>Every stored application object.</summary>
		public List<StoredObject> AppObjects
		{
			get { return appObjects; }
		}

		/// <summary>The stored object of the category with that name (case ignored), or null.</summary>
		public StoredObject FindObject(AppSpecCategory category, string objectName)
		{
			foreach (StoredObject stored in appObjects)
			{
				PrivaLia.AppSpec.AppSpecification spec = stored.Object.AppSpecification;
				if (spec.Category == category && string.Equals(spec.ObjectName, objectName, StringComparison.OrdinalIgnoreCase))
					return stored;
			}
			return null;
		}

		/// <summary>The file objects of the category are kept in.</summary>
		public static string ObjectFile(AppSpecCategory category)
		{
			return category == AppSpecCategory.Rule || category == AppSpecCategory.RuleCondition || category == AppSpecCategory.RuleOutcome
				? "Rules.xml" : "AppObjects.xml";
		}

		/// <summary>Writes the objects kept in the file back to it.</summary>
		public void SaveObjects(string fileName)
		{
			XElement root = new XElement(fileName == "Rules.xml" ? "Rules" : "AppObjects");
			foreach (StoredObject stored in appObjects)
			{
				if (ObjectFile(stored.Object.AppSpecification.Category) != fileName)
					continue;
				XElement element = ObjectXml.ToElement("Object", stored.Object, typeof(AppObject));
				if (stored.CheckedOutBy != null)
					element.SetAttributeValue("checkedOutBy", stored.CheckedOutBy);
				root.Add(element);
			}
			new XDocument(root).Save(PathOf(fileName));
		}

		private void LoadObjects(string fileName)
		{
			foreach (XElement element in XDocument.Load(PathOf(fileName)).Root.Elements("Object"))
			{
				StoredObject stored = new StoredObject();
				stored.Object = (AppObject)ObjectXml.FromElement(element, typeof(AppObject), null);
				stored.CheckedOutBy = (string)element.Attribute("checkedOutBy");
				appObjects.Add(stored);
			}
		}

		#endregion

		#region Messages and notifications

		/// <summary>
		/// The messages for the user (to="*" or the user's name) not seen yet, as one text; they are
		/// marked seen by the user. Null when there are none. Messages.xml is read anew, so that a message
		/// put in the store while the server runs is delivered.
		/// </summary>
		public string TakeMessages(string userName)
		{
			messages = XDocument.Load(PathOf("Messages.xml"));
			StringBuilder text = new StringBuilder();
			foreach (XElement message in messages.Root.Elements("Message"))
			{
				string to = (string)message.Attribute("to") ?? "*";
				List<string> seenBy = new List<string>(((string)message.Attribute("seenBy") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
				if ((to != "*" && !string.Equals(to, userName, StringComparison.OrdinalIgnoreCase)) ||
					seenBy.Exists(name => string.Equals(name, userName, StringComparison.OrdinalIgnoreCase)))
					continue;

				if (text.Length > 0)
					text.AppendLine().AppendLine();
				text.Append(message.Value.Trim());
				seenBy.Add(userName);
				message.SetAttributeValue("seenBy", string.Join(" ", seenBy.ToArray()));
			}
			if (text.Length == 0)
				return null;
			messages.Save(PathOf("Messages.xml"));
			return text.ToString();
		}

		/// <summary>Appends a notification to Notifications.xml.</summary>
		public void AddNotification(string userName, string subject, string body)
		{
			string path = PathOf("Notifications.xml");
			XDocument notifications = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("Notifications"));
			notifications.Root.Add(new XElement("Notification",
				new XAttribute("sent", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)),
				new XAttribute("user", userName ?? string.Empty),
				new XAttribute("subject", subject ?? string.Empty),
				body ?? string.Empty));
			notifications.Save(path);
		}

		#endregion
	}
}
