using System;
using System.Reflection;
using System.Windows.Forms;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Finds the desktop's forms and their parts; used inside Desktop.Ui delegates.
	/// </summary>
	public static class Find
	{
		/// <summary>The first open form of type T, or null.</summary>
		public static T Form<T>() where T : Form
		{
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
			{
				if (form is T)
				{
					return (T)form;
				}
			}
			return null;
		}

		/// <summary>The value of a (private) field of the object, or of a static field when target is a Type.</summary>
		public static T Field<T>(object target, string name)
		{
			Type type = target as Type ?? target.GetType();
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			for (; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, flags);
				if (field != null)
				{
					return (T)field.GetValue(target is Type ? null : target);
				}
			}
			throw new MissingFieldException(name);
		}
	}
}
