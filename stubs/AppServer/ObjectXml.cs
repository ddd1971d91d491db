// The application server stand-in: writes and reads the store's objects (users, settings, searches,
// specs) as readable XML, field by field, without BinaryFormatter. Simple fields are attributes,
// objects are child elements, lists and dictionaries hold <item> elements. Reading starts from the
// object's own constructor, so a field the file leaves out keeps its default and unknown elements
// are ignored; a value whose type differs from the field's type names it in "clr-type".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace PrivaLia.AppServer
{
	/// <summary>
	/// Object graphs to and from XML elements, field by field.
	/// </summary>
	public static class ObjectXml
	{
		private const string TypeAttribute = "clr-type";
		private const string NullAttribute = "clr-null";
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		#region Writing

		/// <summary>
		/// The element named name holding value, whose declared type is declaredType.
		/// </summary>
		public static XElement ToElement(string name, object value, Type declaredType)
		{
			XElement element = new XElement(name);
			if (value == null)
			{
				element.SetAttributeValue(NullAttribute, "true");
				return element;
			}

			Type type = value.GetType();
			if (type != declaredType && Nullable.GetUnderlyingType(declaredType) != type)
				element.SetAttributeValue(TypeAttribute, TypeName(type));

			if (IsSimple(type))
			{
				element.Value = ToText(value);
			}
			else if (value is DataSet)
			{
				StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
				((DataSet)value).WriteXml(text, XmlWriteMode.WriteSchema);
				element.Add(XElement.Parse(text.ToString()));
			}
			else if (value is IDictionary)
			{
				Type[] kv = DictionaryTypes(type);
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					XElement item = new XElement("item");
					AddMember(item, "key", entry.Key, kv[0]);
					AddMember(item, "value", entry.Value, kv[1]);
					element.Add(item);
				}
			}
			else if (value is IList)
			{
				Type itemType = ItemType(type);
				foreach (object item in (IList)value)
					element.Add(ToElement("item", item, itemType));
			}
			else
			{
				// Fields are written for any type, [Serializable] or not, and ISerializable's
				// GetObjectData is never called, unlike BinaryFormatter, which throws for a type
				// not marked [Serializable] and lets an ISerializable type write its own data.
				foreach (FieldInfo field in StoredFields(type))
					AddMember(element, MemberName(field), field.GetValue(value), field.FieldType);
			}
			return element;
		}

		private static void AddMember(XElement parent, string name, object value, Type declaredType)
		{
			if (value != null && IsSimple(value.GetType()) && (value.GetType() == declaredType || Nullable.GetUnderlyingType(declaredType) == value.GetType()))
				parent.SetAttributeValue(name, ToText(value));
			else if (value != null || !IsSimple(declaredType))
				parent.Add(ToElement(name, value, declaredType));
		}

		#endregion

		#region Reading

		/// <summary>
		/// The object the element holds, of declaredType (or the type it names). existing, when given,
		/// is filled in instead of a new object (lists and dictionaries are emptied first).
		/// </summary>
		public static object FromElement(XElement element, Type declaredType, object existing)
		{
			if ((string)element.Attribute(NullAttribute) == "true")
				return null;

			Type type = declaredType;
			string typeName = (string)element.Attribute(TypeAttribute);
			if (typeName != null)
				type = Type.GetType(typeName, true);
			if (existing != null && existing.GetType() != type)
				existing = null;

			if (IsSimple(type))
				return FromText(element.Value, type);

			if (typeof(DataSet).IsAssignableFrom(type))
			{
				DataSet dataSet = (DataSet)Create(type);
				XElement content = FirstElement(element);
				if (content != null)
					dataSet.ReadXml(content.CreateReader(), XmlReadMode.ReadSchema);
				return dataSet;
			}

			if (type.IsArray)
			{
				List<object> items = new List<object>();
				foreach (XElement item in element.Elements("item"))
					items.Add(FromElement(item, type.GetElementType(), null));
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(items[i], i);
				return array;
			}

			object value = existing ?? Create(type);
			if (value is IDictionary)
			{
				IDictionary dictionary = (IDictionary)value;
				Type[] kv = DictionaryTypes(type);
				dictionary.Clear();
				foreach (XElement item in element.Elements("item"))
					dictionary[ReadMember(item, "key", kv[0], null)] = ReadMember(item, "value", kv[1], null);
			}
			else if (value is IList)
			{
				IList list = (IList)value;
				Type itemType = ItemType(type);
				list.Clear();
				foreach (XElement item in element.Elements("item"))
					list.Add(FromElement(item, itemType, null));
			}
			else
			{
				foreach (FieldInfo field in StoredFields(type))
				{
					string name = MemberName(field);
					if (element.Attribute(name) != null || element.Element(name) != null)
						field.SetValue(value, ReadMember(element, name, field.FieldType, field.GetValue(value)));
				}
			}
			// No [OnDeserializing] or [OnDeserialized] methods and no IDeserializationCallback run
			// on the object read, unlike BinaryFormatter, which calls them.
			return value;
		}

		private static object ReadMember(XElement parent, string name, Type declaredType, object existing)
		{
			XAttribute attribute = parent.Attribute(name);
			if (attribute != null)
				return FromText(attribute.Value, Nullable.GetUnderlyingType(declaredType) ?? declaredType);
			XElement element = parent.Element(name);
			return element == null ? null : FromElement(element, declaredType, existing);
		}

		private static object Create(Type type)
		{
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			// The parameterless constructor runs when the type has one, so its field initializers
			// apply before the file's values; BinaryFormatter never runs that constructor and
			// starts from an uninitialized object.
			return constructor != null ? constructor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
		}

		private static XElement FirstElement(XElement element)
		{
			foreach (XElement child in element.Elements())
				return child;
			return null;
		}

		#endregion

		#region Types and values

		/// <summary>
		/// The instance fields of the type and its bases that are stored: not [NonSerialized], no events.
		/// </summary>
		private static IEnumerable<FieldInfo> StoredFields(Type type)
		{
			List<Type> hierarchy = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				hierarchy.Insert(0, t);
			foreach (Type t in hierarchy)
			{
				foreach (FieldInfo field in t.GetFields(InstanceFields))
				{
					// Fields of delegate type, event backing fields included, are skipped, whereas
					// BinaryFormatter stores delegate fields with their targets unless they are
					// marked [NonSerialized].
					if (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType))
						yield return field;
				}
			}
		}

		/// <summary>
		/// The field's name in the file: an auto-property's backing field goes by the property name.
		/// </summary>
		private static string MemberName(FieldInfo field)
		{
			string name = field.Name;
			int end = name.IndexOf(">k__BackingField", StringComparison.Ordinal);
			return name.StartsWith("<", StringComparison.Ordinal) && end > 0 ? name.Substring(1, end - 1) : name;
		}

		private static bool IsSimple(Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
				type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]);
		}

		private static string ToText(object value)
		{
			if (value is DateTime)
				return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is byte[])
				return Convert.ToBase64String((byte[])value);
			if (value is TimeSpan || value is Guid || value is Enum)
				return value.ToString();
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static object FromText(string text, Type type)
		{
			if (type == typeof(string))
				return text;
			if (type == typeof(DateTime))
				return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
			if (type == typeof(byte[]))
				return Convert.FromBase64String(text);
			if (type == typeof(TimeSpan))
				return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
			if (type == typeof(Guid))
				return new Guid(text);
			if (type.IsEnum)
				return Enum.Parse(type, text);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		private static Type ItemType(Type listType)
		{
			Type generic = FindGeneric(listType, typeof(IList<>));
			return generic != null ? generic.GetGenericArguments()[0] : typeof(object);
		}

		private static Type[] DictionaryTypes(Type dictionaryType)
		{
			Type generic = FindGeneric(dictionaryType, typeof(IDictionary<,>));
			return generic != null ? generic.GetGenericArguments() : new[] { typeof(object), typeof(object) };
		}

		private static Type FindGeneric(Type type, Type genericInterface)
		{
			foreach (Type candidate in type.GetInterfaces())
			{
				if (candidate.IsGenericType && candidate.GetGenericTypeDefinition() == genericInterface)
					return candidate;
			}
			return null;
		}

		private static string TypeName(Type type)
		{
			return type.Assembly == typeof(object).Assembly ? type.FullName : type.FullName + ", " + type.Assembly.GetName().Name;
		}

		#endregion
	}
}
