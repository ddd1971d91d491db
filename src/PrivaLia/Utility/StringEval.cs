using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Null-safe string tests.
	/// </summary>
	public static class StringEval
	{
		/// <summary>
		/// True when the string is neither null nor empty.
		/// </summary>
		public static bool HasValue(string value)
		{
			return !string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// True when the string is null or empty.
		/// </summary>
		public static bool IsEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// True when both strings are equal ignoring case (two nulls are equal).
		/// </summary>
		public static bool IsEqualNoCase(string first, string second)
		{
			return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True when value starts with prefix, ignoring case; false when either is null.
		/// </summary>
		public static bool StartsWithNoCase(string value, string prefix)
		{
			if (value == null || prefix == null)
			{
				return false;
			}
			return value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True when value contains part, ignoring case; false when either is null.
		/// </summary>
		public static bool ContainsNoCase(string value, string part)
		{
			if (value == null || part == null)
			{
				return false;
			}
			return value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
