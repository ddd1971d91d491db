using System;
using System.Collections;
using System.Collections.Generic;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// The actions of a controller, in the order they were added, looked up by their ID.
	/// </summary>
	public class ActionCollection : IEnumerable<BaseAction>
	{
		private readonly List<BaseAction> actions = new List<BaseAction>();

		/// <summary>
		/// The first action with the given ID, null when there is none.
		/// </summary>
		public BaseAction this[string id]
		{
			get
			{
				foreach (BaseAction action in actions)
				{
					if (action.ID == id)
					{
						return action;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Number of actions.
		/// </summary>
		public int Count
		{
			get { return actions.Count; }
		}

		/// <summary>
		/// The actions.
		/// </summary>
		public IList<BaseAction> Values
		{
			get { return actions.AsReadOnly(); }
		}

		/// <summary>
		/// Adds an action; a null action is ignored.
		/// </summary>
		public void Add(BaseAction action)
		{
			if (action != null)
			{
				actions.Add(action);
			}
		}

		/// <summary>
		/// Adds the actions; null entries are ignored.
		/// </summary>
		public void AddRange(IEnumerable<BaseAction> range)
		{
			foreach (BaseAction action in range)
			{
				Add(action);
			}
		}

		/// <summary>
		/// Enumerates the actions.
		/// </summary>
		public IEnumerator<BaseAction> GetEnumerator()
		{
			return actions.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
