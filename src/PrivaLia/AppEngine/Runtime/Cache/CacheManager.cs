using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PrivaLia.DB.Schema.DB;

namespace PrivaLia.AppEngine.Runtime.Cache
{
	/// <summary>
	/// The user's cache on this machine: a folder per server and user under the local application
	/// data folder holding the dock layout, the schema and cached items. The first desktop that opens
	/// the folder holds it; a second desktop of the same user sees it read-only.
	/// </summary>
	public class CacheManager : IDisposable
	{
		private const string LockFileName = "desktop.lock";
		private const string DockStateFileName = "DockState.bin";
		private const string SchemaFileName = "Schema.bin";
		private const string FilesFolderName = "Files";

		private readonly string cachePath;
		private readonly bool isReadOnly;
		private FileStream lockStream;
		private DBSchema schema;

		/// <summary>
		/// Opens (creating it when needed) the cache of a user on a server.
		/// </summary>
		public CacheManager(string hostName, int port, string userName)
		{
			string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrivaLia");
			root = Path.Combine(root, "Cache");
			root = Path.Combine(root, MakeFolderName(string.Format("{0}_{1}", hostName, port)));
			cachePath = Path.Combine(root, MakeFolderName(userName));
			Directory.CreateDirectory(cachePath);

			isReadOnly = !TakeLock();
		}

		/// <summary>
		/// True when another running desktop holds this cache; nothing is written then.
		/// </summary>
		public bool IsReadOnly
		{
			get { return isReadOnly; }
		}

		/// <summary>
		/// The folder of the cache.
		/// </summary>
		internal string CachePath
		{
			get { return cachePath; }
		}

		/// <summary>
		/// Opens the saved dock layout for reading; null when none was saved.
		/// </summary>
		public FileStream OpenDockStateStream()
		{
			string path = Path.Combine(cachePath, DockStateFileName);
			if (!File.Exists(path))
				return null;

			return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		/// <summary>
		/// Creates (replacing) the dock layout file for writing; null when the cache is read-only.
		/// </summary>
		public FileStream CreateDockStateStream()
		{
			if (isReadOnly)
				return null;

			return new FileStream(Path.Combine(cachePath, DockStateFileName), FileMode.Create, FileAccess.Write, FileShare.None);
		}

		/// <summary>
		/// The schema last stored in the cache, or null.
		/// </summary>
		public DBSchema GetDBSchema()
		{
			if (schema != null)
				return schema;

			string path = Path.Combine(cachePath, SchemaFileName);
			if (!File.Exists(path))
				return null;

			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				schema = (DBSchema)new BinaryFormatter().Deserialize(stream);
			}
			return schema;
		}

		/// <summary>
		/// Stores the schema (in memory, and on disk unless the cache is read-only).
		/// </summary>
		internal void SetDBSchema(DBSchema newSchema)
		{
			schema = newSchema;
			if (isReadOnly || newSchema == null)
				return;

			using (FileStream stream = new FileStream(Path.Combine(cachePath, SchemaFileName), FileMode.Create, FileAccess.Write, FileShare.None))
			{
				new BinaryFormatter().Serialize(stream, newSchema);
			}
		}

		/// <summary>
		/// The path of an item of the given kind in the cache (its folder is created; the file need not exist).
		/// </summary>
		public string GetCacheItemPath(CacheItemType itemType, string fileName)
		{
			string folder = Path.Combine(cachePath, itemType.ToString());
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, Path.GetFileName(fileName));
		}

		/// <summary>
		/// The local path of a file kept in the cache's file store (its folder is created).
		/// </summary>
		internal string GetFilePath(string relativePath)
		{
			string path = Path.Combine(Path.Combine(cachePath, FilesFolderName), relativePath.TrimStart('/', '\\'));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			return path;
		}

		/// <summary>
		/// Deletes every cached item, the cached files and the cached schema (the dock layout stays).
		/// Does nothing when the cache is read-only.
		/// </summary>
		public void ClearAllCacheItems()
		{
			if (isReadOnly)
				return;

			foreach (CacheItemType itemType in Enum.GetValues(typeof(CacheItemType)))
			{
				string folder = Path.Combine(cachePath, itemType.ToString());
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}

			string files = Path.Combine(cachePath, FilesFolderName);
			if (Directory.Exists(files))
				Directory.Delete(files, true);

			string schemaPath = Path.Combine(cachePath, SchemaFileName);
			if (File.Exists(schemaPath))
				File.Delete(schemaPath);
			schema = null;
		}

		/// <summary>
		/// Releases the cache for other desktops.
		/// </summary>
		public void Dispose()
		{
			if (lockStream != null)
			{
				string path = lockStream.Name;
				lockStream.Dispose();
				lockStream = null;
				try
				{
					File.Delete(path);
				}
				catch (IOException)
				{
					// Another desktop took the lock meanwhile.
				}
			}
		}

		/// <summary>
		/// Takes the cache: the lock file holds the id of the process that owns it. A lock left by a
		/// process that no longer runs is taken over.
		/// </summary>
		private bool TakeLock()
		{
			string path = Path.Combine(cachePath, LockFileName);
			if (IsHeldByOtherProcess(path))
				return false;

			try
			{
				lockStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
				using (StreamWriter writer = new StreamWriter(lockStream, System.Text.Encoding.ASCII, 64, true))
				{
					writer.Write(Process.GetCurrentProcess().Id.ToString());
				}
				lockStream.Flush();
				return true;
			}
			catch (IOException)
			{
				lockStream = null;
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				lockStream = null;
				return false;
			}
		}

		private static bool IsHeldByOtherProcess(string lockPath)
		{
			if (!File.Exists(lockPath))
				return false;

			string text;
			try
			{
				using (FileStream stream = new FileStream(lockPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				using (StreamReader reader = new StreamReader(stream))
				{
					text = reader.ReadToEnd().Trim();
				}
			}
			catch (IOException)
			{
				// Windows refuses to open a file another process holds.
				return true;
			}

			int processId;
			if (!int.TryParse(text, out processId))
				return false;

			Process current = Process.GetCurrentProcess();
			if (processId == current.Id)
				return false;

			try
			{
				Process other = Process.GetProcessById(processId);
				return !other.HasExited;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		private static string MakeFolderName(string name)
		{
			string result = string.IsNullOrEmpty(name) ? "default" : name;
			foreach (char c in Path.GetInvalidFileNameChars())
				result = result.Replace(c, '_');
			return result.ToLowerInvariant();
		}
	}
}
