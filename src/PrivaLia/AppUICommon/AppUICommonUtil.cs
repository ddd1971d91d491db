using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PrivaLia.AppUICommon
{
	/// <summary>
	/// Images of the user interface: icons and image lists read from the Images folder beside the program.
	/// </summary>
	public static class AppUICommonUtil
	{
		private static readonly object imageLock = new object();
		private static ImageList smallBinderItemImageList;
		private static ImageList largeBinderItemImageList;
		private static ImageList panelImageList;

		/// <summary>
		/// The folder the images are read from: "Images" beside the program.
		/// </summary>
		public static string ImageDirectory
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images"); }
		}

		/// <summary>
		/// The full path of an image file of the Images folder, or null when there is no such file.
		/// </summary>
		public static string GetImagePath(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return null;
			}
			string path = Path.Combine(ImageDirectory, fileName);
			return File.Exists(path) ? path : null;
		}

		/// <summary>
		/// The icon "name.ico" of the Images folder, or null when there is none.
		/// </summary>
		public static Icon GetIcon(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			string fileName = name.EndsWith(".ico", StringComparison.OrdinalIgnoreCase) ? name : name + ".ico";
			string path = GetImagePath(fileName);
			return path == null ? null : new Icon(path);
		}

		/// <summary>
		/// The image file of the Images folder, or null when there is none.
		/// </summary>
		public static Image GetImage(string fileName)
		{
			string path = GetImagePath(fileName);
			if (path == null)
			{
				return null;
			}
			if (path.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
			{
				using (Icon icon = new Icon(path))
				{
					return icon.ToBitmap();
				}
			}
			using (Image image = Image.FromFile(path))
			{
				// a copy, so that the file is not kept open
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// Small (16x16) images of the catalog's items, keyed by file name without extension.
		/// </summary>
		public static ImageList GetSmallBinderItemImageList()
		{
			lock (imageLock)
			{
				if (smallBinderItemImageList == null)
				{
					smallBinderItemImageList = CreateImageList(new Size(16, 16));
				}
				return smallBinderItemImageList;
			}
		}

		/// <summary>
		/// Large (32x32) images of the catalog's items, keyed by file name without extension.
		/// </summary>
		public static ImageList GetLargeBinderItemImageList()
		{
			lock (imageLock)
			{
				if (largeBinderItemImageList == null)
				{
					largeBinderItemImageList = CreateImageList(new Size(32, 32));
				}
				return largeBinderItemImageList;
			}
		}

		/// <summary>
		/// Images of the docked panels, keyed by file name without extension.
		/// </summary>
		public static ImageList GetPanelImageList()
		{
			lock (imageLock)
			{
				if (panelImageList == null)
				{
					panelImageList = CreateImageList(new Size(16, 16));
				}
				return panelImageList;
			}
		}

		/// <summary>
		/// Index of the named image in the panel image list, -1 when there is none.
		/// </summary>
		public static int GetPanelImageIndex(string name)
		{
			return GetPanelImageList().Images.IndexOfKey(name);
		}

		private static ImageList CreateImageList(Size size)
		{
			ImageList list = new ImageList();
			list.ColorDepth = ColorDepth.Depth32Bit;
			list.ImageSize = size;
			if (Directory.Exists(ImageDirectory))
			{
				string[] files = Directory.GetFiles(ImageDirectory);
				Array.Sort(files, StringComparer.OrdinalIgnoreCase);
				foreach (string file in files)
				{
					string extension = Path.GetExtension(file).ToLowerInvariant();
					if (extension != ".ico" && extension != ".png" && extension != ".bmp" && extension != ".gif")
					{
						continue;
					}
					Image image = GetImage(Path.GetFileName(file));
					if (image != null)
					{
						list.Images.Add(Path.GetFileNameWithoutExtension(file), image);
					}
				}
			}
			return list;
		}
	}
}
