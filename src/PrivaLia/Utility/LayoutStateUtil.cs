using System;
using System.ComponentModel;
using System.Reflection;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Converts layout states to and from their display text.
	/// </summary>
	public static class LayoutStateUtil
	{
		/// <summary>
		/// The display text of the state (its Description attribute).
		/// </summary>
		public static string GetDescription(this LayoutState state)
		{
			FieldInfo field = typeof(LayoutState).GetField(state.ToString());
			if (field != null)
			{
				DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
				if (attribute != null)
				{
					return attribute.Description;
				}
			}
			return state.ToString();
		}

		/// <summary>
		/// The state whose display text (or name) is the given text, ignoring case; None when
		/// no state matches.
		/// </summary>
		public static LayoutState GetLayoutState(this string description)
		{
			if (!string.IsNullOrEmpty(description))
			{
				foreach (LayoutState state in Enum.GetValues(typeof(LayoutState)))
				{
					if (string.Equals(state.GetDescription(), description.Trim(), StringComparison.OrdinalIgnoreCase) ||
						string.Equals(state.ToString(), description.Trim(), StringComparison.OrdinalIgnoreCase))
					{
						return state;
					}
				}
			}
			return LayoutState.None;
		}
	}
}
