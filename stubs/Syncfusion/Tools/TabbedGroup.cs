// Stand-in for Syncfusion.Windows.Forms.Tools.TabbedGroup, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A group of MDI child forms shown as the tabs of one tab strip of a
	/// <see cref="TabbedGroupedMDIManager"/>. Forms added to a group that belongs to an attached
	/// manager become MDI children of its container and are shown.
	/// </summary>
	public class TabbedGroup
	{
		private readonly string name;
		private readonly List<Form> forms = new List<Form>();

		/// <summary>
		/// Creates an empty group with a name.
		/// </summary>
		public TabbedGroup(string name)
		{
			this.name = name ?? string.Empty;
		}

		/// <summary>
		/// The group's name.
		/// </summary>
		internal string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The forms of the group, in tab order.
		/// </summary>
		public Form[] MdiChildren
		{
			get { return forms.ToArray(); }
		}

		/// <summary>
		/// The manager the group was added to, or null.
		/// </summary>
		internal TabbedGroupedMDIManager Manager { get; set; }

		/// <summary>
		/// The tab strip showing the group while its manager is attached.
		/// </summary>
		internal TabHost Host { get; set; }

		/// <summary>
		/// Adds a form as the group's last tab (taking it out of any other group of the same
		/// manager); when the manager is attached the form is shown as a maximized MDI child.
		/// </summary>
		public void AddForm(Form form)
		{
			if (form == null)
			{
				throw new ArgumentNullException("form");
			}
			if (forms.Contains(form))
			{
				return;
			}
			if (Manager != null)
			{
				TabbedGroup other = Manager.GetGroupOfForm(form);
				if (other != null)
				{
					other.RemoveForm(form);
				}
			}
			forms.Add(form);
			if (Manager != null)
			{
				Manager.OnFormAdded(this, form);
			}
		}

		/// <summary>
		/// Takes a form out of the group and removes its tab; the form itself is left open.
		/// Nothing happens if the form is not in the group.
		/// </summary>
		public void RemoveForm(Form form)
		{
			if (form == null || !forms.Remove(form))
			{
				return;
			}
			if (Manager != null)
			{
				Manager.OnFormRemoved(this, form);
			}
		}

		internal bool Contains(Form form)
		{
			return forms.Contains(form);
		}
	}
}
