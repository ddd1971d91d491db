using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// A name with the text shown for it.
	/// </summary>
	[Serializable]
	public class NameAndDescription
	{
		/// <summary>An empty pair.</summary>
		public NameAndDescription()
		{
		}

		/// <summary>The name and its description.</summary>
		public NameAndDescription(string name, string description)
		{
			Name = name;
			Description = description;
		}

		/// <summary>The name (e.g. a field name).</summary>
		public string Name { get; set; }

		/// <summary>The text shown for the name.</summary>
		public string Description { get; set; }

		/// <summary>The description, or the name when there is none.</summary>
		public override string ToString()
		{
			return string.IsNullOrEmpty(Description) ? (Name ?? string.Empty) : Description;
		}
	}
}
