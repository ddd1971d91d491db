using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Drives the desktop's catalog and controls the way the mouse does; used inside Desktop.Ui delegates.
	/// </summary>
	public static class Input
	{
		/// <summary>The catalog node at a path of node texts joined by '/', or null.</summary>
		public static TreeNodeAdv Node(string path)
		{
			TreeNodeAdv found = null;
			TreeNodeAdvCollection nodes = Find.Form<MainForm>().AppTreeView.Nodes;
			foreach (string text in path.Split('/'))
			{
				found = null;
				foreach (TreeNodeAdv node in nodes)
				{
					found = node.Text == text ? node : found;
				}
				if (found == null)
				{
					return null;
				}
				nodes = found.Nodes;
			}
			return found;
		}

		/// <summary>
		/// Puts the pointer on the catalog node's row (its groups opened), then presses the button there, clicks
		/// (twice: double click) and releases it.
		/// </summary>
		public static void Click(string path, MouseButtons button = MouseButtons.Left, int clicks = 1)
		{
			TreeViewAdv tree = Find.Form<MainForm>().AppTreeView;
			Point point = Row(path, 3);
			MouseEventArgs args = new MouseEventArgs(button, clicks, point.X, point.Y, 0);
			Raise(tree, "MouseDown", args);
			Raise(tree, "Click", args);
			if (clicks == 2)
			{
				Raise(tree, "DoubleClick", args);
			}
			Raise(tree, "MouseUp", args);
		}

		/// <summary>
		/// Drags the catalog node over the target's row (y pixels below its top) and drops it there, as the
		/// drag and drop loop does.
		/// </summary>
		public static void Drop(string path, string target, int y)
		{
			TreeViewAdv tree = Find.Form<MainForm>().AppTreeView;
			Point point = tree.PointToScreen(Row(target, y));
			DragEventArgs args = new DragEventArgs(new DataObject(Node(path)), 0, point.X, point.Y, DragDropEffects.All, DragDropEffects.None);
			Raise(tree, "DragOver", args);
			Raise(tree, "DragDrop", args);
		}

		/// <summary>A point y pixels below the top of the node's row, with the pointer put there.</summary>
		private static Point Row(string path, int y)
		{
			TreeViewAdv tree = Find.Form<MainForm>().AppTreeView;
			TreeNodeAdv node = Node(path);
			for (TreeNodeAdv parent = node.Parent; parent != null; parent = parent.Parent)
			{
				parent.Expand();
			}
			Point point = new Point(30, 0);
			while (tree.PointToNode(point) != node)
			{
				if (++point.Y > tree.Height)
				{
					throw new InvalidOperationException(path + " is not shown.");
				}
			}
			point.Y += y;
			Cursor.Position = tree.PointToScreen(point);
			return point;
		}

		/// <summary>
		/// Presses the keys in the main window the way its message loop hands them on: the menu shortcuts first,
		/// then (the window previews keys) its KeyDown; Shift and Alt are held meanwhile.
		/// </summary>
		public static void Press(Keys keys)
		{
			MainForm form = Find.Form<MainForm>();
			object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
			state[(int)Keys.ShiftKey] = (byte)((keys & Keys.Shift) != 0 ? 0x80 : 0);
			state[(int)Keys.Menu] = (byte)((keys & Keys.Alt) != 0 ? 0x80 : 0);
			object[] args = { Message.Create(form.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero), keys };
			if (!(bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args))
			{
				Raise(form, "KeyDown", new KeyEventArgs(keys));
			}
			state[(int)Keys.ShiftKey] = state[(int)Keys.Menu] = 0;
		}

		/// <summary>Calls the control's own On{name}(args), as its window does for that event.</summary>
		public static void Raise(Control control, string name, EventArgs args)
		{
			MethodInfo method = null;
			for (Type type = args.GetType(); method == null; type = type.BaseType)
			{
				method = control.GetType().GetMethod("On" + name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { type }, null);
			}
			method.Invoke(control, new object[] { args });
		}
	}
}
