using System;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Drives the desktop's controls the way a user does; used inside Desktop.Ui delegates.
	/// </summary>
	public static class Drive
	{
		/// <summary>Selects the catalog node of the path ("Group/Item") and opens it as a click does.</summary>
		public static void OpenFromCatalog(string path)
		{
			var tree = Find.Form<MainForm>().AppTreeView;
			TreeNodeAdv node = null;
			TreeNodeAdvCollection nodes = tree.Nodes;
			foreach (string part in path.Split('/'))
			{
				node = nodes.Cast<TreeNodeAdv>().First(n => n.Text == part);
				nodes = node.Nodes;
			}
			tree.SelectedNode = node;
			tree.SetCurrentApplicationItem();
			((IActionable)node).Action.Invoke();
		}

		/// <summary>The first control of type T under root (root included) that matches, or null.</summary>
		public static T Control<T>(Control root, Func<T, bool> match = null) where T : Control
		{
			T found = root as T;
			if (found != null && (match == null || match(found)))
			{
				return found;
			}
			foreach (Control child in root.Controls)
			{
				found = Control(child, match);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>The first control of type T in any open form, or null.</summary>
		public static T AnyControl<T>(Func<T, bool> match = null) where T : Control
		{
			foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
			{
				T found = Control(form, match);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Clicks the button with that text under root later, so that a dialog it opens does not block.</summary>
		public static void ClickLater(Control root, string buttonText)
		{
			Button button = Control<Button>(root, b => b.Text == buttonText);
			button.BeginInvoke(new Action(button.PerformClick));
		}

		/// <summary>Closes the open message box (Mono's MessageBoxForm) with the result; returns its message.</summary>
		public static string CloseMessageBox(DialogResult result)
		{
			Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "MessageBoxForm");
			box.DialogResult = result;
			return Find.Field<string>(box, "msgbox_text");
		}
	}
}
