using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// The diagnostic tracing set-up: filters and triggers, kept per kind of traced object.
	/// </summary>
	[Serializable]
	[XmlRoot("TraceConfiguration")]
	public class TraceConfiguration
	{
		private TraceItemMap<TraceFilterItem> filters = new TraceItemMap<TraceFilterItem>();
		private TraceItemMap<TraceTriggerItem> triggers = new TraceItemMap<TraceTriggerItem>();

		/// <summary>
		/// Filters by TraceObject name: matching events are not reported.
		/// </summary>
		[Browsable(false)]
		public TraceItemMap<TraceFilterItem> Filters
		{
			get { return filters; }
			set { filters = value ?? new TraceItemMap<TraceFilterItem>(); }
		}

		/// <summary>
		/// Triggers by TraceObject name: with any trigger, reporting starts at a matching event.
		/// </summary>
		[Browsable(false)]
		public TraceItemMap<TraceTriggerItem> Triggers
		{
			get { return triggers; }
			set { triggers = value ?? new TraceItemMap<TraceTriggerItem>(); }
		}

		/// <summary>
		/// True when at least one trigger is set.
		/// </summary>
		internal bool HasTriggers
		{
			get
			{
				foreach (List<TraceTriggerItem> items in triggers.Values)
				{
					if (items != null && items.Count > 0)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Adds a filter under its object type.
		/// </summary>
		public void AddFilter(TraceFilterItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			Add(filters, item);
		}

		/// <summary>
		/// Adds a trigger under its object type.
		/// </summary>
		public void AddTrigger(TraceTriggerItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			Add(triggers, item);
		}

		/// <summary>
		/// Removes the filters of the object type with that full name and location.
		/// </summary>
		public void RemoveFilter(TraceEventLocation location, TraceObject objectType, string fullName)
		{
			List<TraceFilterItem> items = filters[objectType.ToString()];
			if (items != null)
			{
				items.RemoveAll(i => i.Location == location && string.Equals(i.FullName, fullName, StringComparison.OrdinalIgnoreCase));
			}
		}

		/// <summary>
		/// Removes the triggers of the object type with that full name.
		/// </summary>
		public void RemoveTrigger(TraceObject objectType, string fullName)
		{
			List<TraceTriggerItem> items = triggers[objectType.ToString()];
			if (items != null)
			{
				items.RemoveAll(i => string.Equals(i.FullName, fullName, StringComparison.OrdinalIgnoreCase));
			}
		}

		/// <summary>
		/// True when a filter matches the event.
		/// </summary>
		internal bool IsFiltered(TraceEventArgs e)
		{
			return AnyMatch(filters[e.ObjectType.ToString()], e);
		}

		/// <summary>
		/// True when a trigger matches the event.
		/// </summary>
		internal bool IsTriggered(TraceEventArgs e)
		{
			return AnyMatch(triggers[e.ObjectType.ToString()], e);
		}

		private static bool AnyMatch<T>(List<T> items, TraceEventArgs e) where T : TraceItem
		{
			if (items != null)
			{
				foreach (T item in items)
				{
					if (item.Matches(e))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static void Add<T>(TraceItemMap<T> map, T item) where T : TraceItem
		{
			string key = item.ObjectType.ToString();
			List<T> items = map[key];
			if (items == null)
			{
				items = new List<T>();
				map[key] = items;
			}
			items.Add(item);
		}
	}
}
