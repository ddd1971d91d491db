using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PrivaLia.Utility
{
	/// <summary>
	/// A file's name and contents, carried to and from the server.
	/// </summary>
	[Serializable]
	public class SerializableFile
	{
		private string fileName;
		private string fullPath;
		private byte[] data;

		/// <summary>
		/// Creates an empty file.
		/// </summary>
		public SerializableFile()
		{
		}

		/// <summary>
		/// The file name, without directory ("report.pdf").
		/// </summary>
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		/// <summary>
		/// Where the file was last loaded from or saved to on this machine; null before that.
		/// </summary>
		public string FullPath
		{
			get { return fullPath; }
		}

		/// <summary>
		/// The file's contents.
		/// </summary>
		public byte[] Data
		{
			get { return data; }
			set { data = value; }
		}

		/// <summary>
		/// True when the file holds at least one byte.
		/// </summary>
		public bool ContainsData
		{
			get { return data != null && data.Length > 0; }
		}

		/// <summary>
		/// Reads the file at path: its contents, its name and its full path.
		/// </summary>
		public void Load(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException("path");
			}
			data = File.ReadAllBytes(path);
			fullPath = Path.GetFullPath(path);
			fileName = Path.GetFileName(path);
		}

		/// <summary>
		/// Takes the image's bytes in the given format as the contents.
		/// </summary>
		public void LoadImage(Image image, ImageFormat format)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image");
			}
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, format ?? ImageFormat.Png);
				data = stream.ToArray();
			}
		}

		/// <summary>
		/// Writes the contents to path (creating its directory) and remembers it as FullPath.
		/// </summary>
		public void Save(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException("path");
			}
			string directory = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			File.WriteAllBytes(path, data ?? new byte[0]);
			fullPath = Path.GetFullPath(path);
		}
	}
}
