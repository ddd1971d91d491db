using System.Collections.Generic;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Reads the application catalog of the running desktop; used inside Desktop.Ui delegates.
	/// </summary>
	public static class Catalog
	{
		/// <summary>Every node of the catalog as a path of node texts joined by '/'.</summary>
		public static string[] Paths()
		{
			var paths = new List<string>();
			Collect(Find.Form<MainForm>().AppTreeView.Nodes, string.Empty, paths);
			return paths.ToArray();
		}

		private static void Collect(TreeNodeAdvCollection nodes, string prefix, List<string> paths)
		{
			foreach (TreeNodeAdv node in nodes)
			{
				string path = prefix + node.Text;
				paths.Add(path);
				Collect(node.Nodes, path + "/", paths);
			}
		}
	}
}
