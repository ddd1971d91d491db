using System;
using System.IO;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema.DB;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The data the desktop asks of the engine: the schema and files, kept in the user's cache.
	/// Works on CVEngine.Instance.
	/// </summary>
	public class CVDataProvider
	{
		/// <summary>
		/// The database schema from the server; it is also stored in the user's cache.
		/// </summary>
		public DBSchema GetSchema()
		{
			CVEngine engine = CVEngine.Instance;
			DBSchema schema = engine.GetSchema();
			if (engine.Cache != null)
				engine.Cache.SetDBSchema(schema);
			return schema;
		}

		/// <summary>
		/// Stores a file in the user's cache and returns its local path: an image goes where
		/// Cache.GetCacheItemPath(CacheItemType.HelpImage, its name) points, so that it is found there
		/// again; any other file goes among the cached files.
		/// </summary>
		public string SaveFile(SerializableFile file)
		{
			if (file == null)
				throw new ArgumentNullException("file");

			string path;
			if (IsImage(file.FileName))
			{
				CVEngine engine = CVEngine.Instance;
				if (engine == null || engine.Cache == null)
					throw new InvalidOperationException("There is no cache before logon.");
				path = engine.Cache.GetCacheItemPath(CacheItemType.HelpImage, file.FileName);
			}
			else
			{
				path = GetCachePath(file.FileName);
			}
			file.Save(path);
			return path;
		}

		/// <summary>
		/// Has the server fill a Word template with the rows of a table, stores the document in the
		/// user's cache and returns it (FullPath set); null when the server returns nothing.
		/// </summary>
		public SerializableFile GetWordDoc(string fileName, TableGraph graph, string tableName, string where)
		{
			SerializableFile document = CVEngine.Instance.GetWordDocument(fileName, graph, tableName, where);
			if (document == null)
				return null;

			string name = string.IsNullOrEmpty(document.FileName) ? Path.GetFileName(fileName) : document.FileName;
			document.Save(GetCachePath(name));
			return document;
		}

		/// <summary>
		/// The local path of a file of the server's file store, fetching it into the user's cache when
		/// it is not there yet. The path is returned even when the server has no such file; a local file's
		/// own full path is returned as it is.
		/// </summary>
		public string GetFilePath(string relativePath)
		{
			if (Path.IsPathRooted(relativePath) && File.Exists(relativePath))
				return relativePath;
			string path = GetCachePath(relativePath);
			if (!File.Exists(path))
			{
				SerializableFile file = CVEngine.Instance.GetFile(relativePath);
				if (file != null)
					file.Save(path);
			}
			return path;
		}

		private static bool IsImage(string fileName)
		{
			switch ((Path.GetExtension(fileName ?? string.Empty) ?? string.Empty).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
				case ".jpeg":
				case ".gif":
				case ".bmp":
					return true;
				default:
					return false;
			}
		}

		private static string GetCachePath(string relativePath)
		{
			CVEngine engine = CVEngine.Instance;
			if (engine == null || engine.Cache == null)
				throw new InvalidOperationException("There is no cache before logon.");
			return engine.Cache.GetFilePath(relativePath);
		}
	}
}
