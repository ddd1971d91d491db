using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Text;

namespace PrivaLia.Utility
{
	/// <summary>
	/// String conversion helpers.
	/// </summary>
	public static class StringUtil
	{
		/// <summary>
		/// Joins the items' string forms with the delimiter, e.g. [a, b] and ',' give "a,b".
		/// </summary>
		public static string ConvertToDelimitedString<T>(IEnumerable<T> items, char delimiter)
		{
			if (items == null)
			{
				return string.Empty;
			}
			StringBuilder result = new StringBuilder();
			foreach (T item in items)
			{
				if (result.Length > 0)
				{
					result.Append(delimiter);
				}
				result.Append(item == null ? string.Empty : item.ToString());
			}
			return result.ToString();
		}

		/// <summary>
		/// Splits value on the separator into a new collection; each piece is trimmed.
		/// </summary>
		public static void SplitString(out StringCollection result, string value, string separator)
		{
			result = new StringCollection();
			if (value == null)
			{
				return;
			}
			string[] pieces = string.IsNullOrEmpty(separator)
				? new[] { value }
				: value.Split(new[] { separator }, StringSplitOptions.None);
			foreach (string piece in pieces)
			{
				result.Add(piece.Trim());
			}
		}

		/// <summary>
		/// Returns the string, or an empty string for null.
		/// </summary>
		public static string EnsureNotNull(string value)
		{
			return value ?? string.Empty;
		}

		/// <summary>
		/// Returns the part of value before the last occurrence of separator, or value itself when
		/// the separator does not occur. "1.2.3.4" and "." give "1.2.3".
		/// </summary>
		public static string GetStringBeforeLast(string value, string separator)
		{
			if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(separator))
			{
				return value;
			}
			int index = value.LastIndexOf(separator, StringComparison.Ordinal);
			return index < 0 ? value : value.Substring(0, index);
		}

		/// <summary>
		/// Escapes the HTML special characters (&amp;, &lt;, &gt;, quotes) of value.
		/// </summary>
		public static string EncodeHtmlEscapeCharacters(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			return WebUtility.HtmlEncode(value);
		}

		/// <summary>
		/// Keeps only the letters and digits of value: "a/b c" gives "abc".
		/// </summary>
		public static string RemoveNonAlphaNumeric(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			StringBuilder result = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (char.IsLetterOrDigit(c))
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Increments the number that ends value, keeping its width ("Name 009" gives "Name 010"),
		/// or appends "1" when value does not end with a digit ("Name" gives "Name1").
		/// </summary>
		public static string IncrementStr4(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "1";
			}
			int start = value.Length;
			while (start > 0 && char.IsDigit(value[start - 1]))
			{
				start--;
			}
			if (start == value.Length)
			{
				return value + "1";
			}
			string digits = value.Substring(start);
			decimal number;
			if (!decimal.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out number))
			{
				return value + "1";
			}
			string incremented = (number + 1).ToString(CultureInfo.InvariantCulture).PadLeft(digits.Length, '0');
			return value.Substring(0, start) + incremented;
		}

		/// <summary>
		/// Converts text to the given type with the current culture. An empty text gives null
		/// (true) when allowEmpty is set, and fails otherwise. Nullable types convert to their
		/// underlying type.
		/// </summary>
		public static bool TryParseToType(string value, Type type, out object result, bool allowEmpty)
		{
			result = null;
			if (type == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
			{
				return allowEmpty;
			}
			Type targetType = Nullable.GetUnderlyingType(type) ?? type;
			if (targetType == typeof(string))
			{
				result = value;
				return true;
			}
			try
			{
				if (targetType.IsEnum)
				{
					result = Enum.Parse(targetType, value.Trim(), true);
					return true;
				}
				TypeConverter converter = TypeDescriptor.GetConverter(targetType);
				if (converter == null || !converter.CanConvertFrom(typeof(string)))
				{
					result = Convert.ChangeType(value.Trim(), targetType, CultureInfo.CurrentCulture);
					return true;
				}
				result = converter.ConvertFromString(null, CultureInfo.CurrentCulture, value.Trim());
				return result != null;
			}
			catch (Exception)
			{
				result = null;
				return false;
			}
		}
	}
}
