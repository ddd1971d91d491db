using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// Names the traced objects a filter or trigger applies to.
	/// </summary>
	[Serializable]
	public class TraceItem
	{
		/// <summary>
		/// Creates an item for every Misc object at both locations.
		/// </summary>
		public TraceItem()
		{
			ObjectType = TraceObject.Misc;
			Location = TraceEventLocation.Both;
		}

		/// <summary>
		/// The kind of object.
		/// </summary>
		public TraceObject ObjectType { get; set; }

		/// <summary>
		/// The object's full name; empty matches every object of the kind.
		/// </summary>
		public string FullName { get; set; }

		/// <summary>
		/// The locations the item matches.
		/// </summary>
		public TraceEventLocation Location { get; set; }

		/// <summary>
		/// True when the event is about an object this item names, at a location it matches.
		/// </summary>
		internal bool Matches(TraceEventArgs e)
		{
			if (e == null || e.ObjectType != ObjectType || (e.EventType & Location) == 0)
			{
				return false;
			}
			return StringEval.IsEmpty(FullName) || StringEval.IsEqualNoCase(FullName, e.Name);
		}

		/// <summary>
		/// The full name, or the kind when there is none.
		/// </summary>
		public override string ToString()
		{
			return StringEval.HasValue(FullName) ? FullName : ObjectType.ToString();
		}
	}
}
