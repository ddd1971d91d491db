using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PrivaLia.Utility
{
	/// <summary>
	/// XML serialization of objects to and from strings.
	/// </summary>
	public static class XmlUtil
	{
		/// <summary>
		/// Serializes the object with XmlSerializer to a single line of XML (line breaks inside
		/// values are written as character references), so one object fits on one line.
		/// </summary>
		public static string Serialize(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			XmlSerializer serializer = new XmlSerializer(value.GetType());
			XmlWriterSettings settings = new XmlWriterSettings
			{
				Indent = false,
				OmitXmlDeclaration = true,
				Encoding = new UTF8Encoding(false)
			};
			StringBuilder result = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(result, settings))
			{
				serializer.Serialize(writer, value);
			}
			// Unindented output has no line breaks of its own: any left come from text values.
			return result.Replace("\r", "&#xD;").Replace("\n", "&#xA;").ToString();
		}

		/// <summary>
		/// Reads an object of the given type from XML text; null or empty text gives null.
		/// Malformed text throws InvalidOperationException.
		/// </summary>
		public static object Deserialize(string xml, Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (string.IsNullOrEmpty(xml) || xml.Trim().Length == 0)
			{
				return null;
			}
			XmlSerializer serializer = new XmlSerializer(type);
			using (StringReader reader = new StringReader(xml.Trim()))
			{
				return serializer.Deserialize(reader);
			}
		}
	}
}
