using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Names a file by URL or path and splits out its parts.
	/// </summary>
	public class FileID
	{
		private readonly string location;

		/// <summary>
		/// Creates the id for a URL ("http://host/dir/setup.msi") or a path ("C:\dir\setup.msi").
		/// </summary>
		public FileID(string location)
		{
			this.location = location ?? string.Empty;
		}

		/// <summary>
		/// The file name after the last '/' or '\', without any query string: "setup.msi".
		/// </summary>
		public string GetFilePart()
		{
			string path = location;
			int query = path.IndexOfAny(new[] { '?', '#' });
			if (query >= 0)
			{
				path = path.Substring(0, query);
			}
			int slash = path.LastIndexOfAny(new[] { '/', '\\' });
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		/// <summary>
		/// Returns url ending with exactly one '/'; an empty or null url is returned unchanged.
		/// </summary>
		public static string AddTrailingURLSlash(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return url;
			}
			return url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
		}
	}
}
