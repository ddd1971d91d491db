// The application server stand-in: the IAppObjectProvider singleton the desktop reaches at
// tcp://127.0.0.1:PORT/AppObjectProvider. It finds, saves, deletes, checks out and checks in the
// application objects (specs and rules) kept in AppObjects.xml and Rules.xml.
using System;
using System.Collections.Generic;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppSpec;
using PrivaLia.DB.Core;
using PrivaLia.Security;
using PrivaLia.Utility;

namespace PrivaLia.AppServer
{
	/// <summary>
	/// The application object store, answering from the store. A user sees the objects whose record
	/// id the user's rights let him read; a new object's record id is assigned here and its creator may
	/// read and change it.
	/// </summary>
	public class AppObjectProvider : MarshalByRefObject, IAppObjectProvider
	{
		private readonly Store store;

		/// <summary>
		/// Creates the provider over the store.
		/// </summary>
		public AppObjectProvider(Store store)
		{
			this.store = store;
		}

		/// <summary>
		/// The singleton lives as long as the server.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// The readable object of type T with that name (case ignored), or null.
		/// </summary>
		public T Find<T>(string objectName)
		{
			return AppServerClientAPI.Call(store, "Find<" + typeof(T).Name + "> " + objectName, true, user =>
			{
				foreach (Store.StoredObject stored in store.AppObjects)
				{
					if (stored.Object is T && CanRead(user, stored.Object) &&
						string.Equals(stored.Object.AppObjectName, objectName, StringComparison.OrdinalIgnoreCase))
						return (T)(object)stored.Object;
				}
				return default(T);
			});
		}

		/// <summary>
		/// Every readable object of type T.
		/// </summary>
		public T[] FindAll<T>()
		{
			return AppServerClientAPI.Call(store, "FindAll<" + typeof(T).Name + ">", true, user =>
			{
				List<T> found = new List<T>();
				foreach (Store.StoredObject stored in store.AppObjects)
				{
					if (stored.Object is T && CanRead(user, stored.Object))
						found.Add((T)(object)stored.Object);
				}
				return found.ToArray();
			});
		}

		/// <summary>
		/// Stores a new object (RecordId 0: a record id is assigned and the caller gets the right to
		/// read and change it) or replaces the stored object with its record id. Names are unique per
		/// category; an object checked out by another user, or a rule not checked out to the caller when
		/// rules must be checked out, is refused. Returns the object's record id.
		/// </summary>
		public long Save(AppObject appObject, AppSpecChangeInfo changeInfo)
		{
			string name = appObject == null ? null : appObject.AppObjectName;
			return AppServerClientAPI.Call(store, "Save " + name + Comment(changeInfo), true, user =>
			{
				if (string.IsNullOrEmpty(name))
					throw new PrivaLiaException("An application object needs a name.");
				PrivaLia.AppSpec.AppSpecification spec = appObject.AppSpecification;
				Store.StoredObject stored = null;
				foreach (Store.StoredObject candidate in store.AppObjects)
				{
					if (spec.RecordId != 0 && candidate.Object.AppSpecification.RecordId == spec.RecordId)
						stored = candidate;
				}
				Store.StoredObject sameName = store.FindObject(spec.Category, name);
				if (sameName != null && sameName != stored)
					throw new PrivaLiaException(string.Format("There is already a {0} named {1}.", spec.Category, name));

				if (stored == null)
				{
					long recordId = 0;
					foreach (Store.StoredObject candidate in store.AppObjects)
						recordId = Math.Max(recordId, candidate.Object.AppSpecification.RecordId);
					foreach (DBNavItem item in store.Searches)
						recordId = Math.Max(recordId, item.AppSpecId);
					spec.RecordId = recordId + 1;
					stored = new Store.StoredObject();
					store.AppObjects.Add(stored);
					user.EffectiveObjectRights[spec.RecordId] = new AccessRights(true, true);
					store.SaveUser(user);
				}
				else
				{
					CheckMayChange(user, stored);
				}
				string oldFile = stored.Object == null ? null : Store.ObjectFile(stored.Object.AppSpecification.Category);
				stored.Object = appObject;
				// A shared report becomes readable for every user.
				if (appObject is PrivaLia.AppSpec.Reports.ReportSpec && ((PrivaLia.AppSpec.Reports.ReportSpec)appObject).IsShared)
				{
					foreach (EffectiveUser other in store.Users)
					{
						if (!CanRead(other, appObject))
						{
							other.EffectiveObjectRights[spec.RecordId] = new AccessRights(true, false);
							store.SaveUser(other);
						}
					}
				}
				store.SaveObjects(Store.ObjectFile(spec.Category));
				if (oldFile != null && oldFile != Store.ObjectFile(spec.Category))
					store.SaveObjects(oldFile);
				return spec.RecordId;
			});
		}

		/// <summary>
		/// Deletes the object of the category with that name (unless another user has it checked out).
		/// </summary>
		public void Delete(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo)
		{
			AppServerClientAPI.Call(store, "Delete " + category + " " + objectName + Comment(changeInfo), true, user =>
			{
				Store.StoredObject stored = store.FindObject(category, objectName);
				if (stored == null)
					throw new PrivaLiaException(string.Format("There is no {0} named {1}.", category, objectName));
				CheckMayChange(user, stored);
				store.AppObjects.Remove(stored);
				store.SaveObjects(Store.ObjectFile(category));
				return true;
			});
		}

		/// <summary>
		/// Checks the object out to the caller (again, when the caller has it already).
		/// </summary>
		public AppSpecErrorCode CheckOut(AppSpecCategory category, string objectName)
		{
			return AppServerClientAPI.Call(store, "CheckOut " + category + " " + objectName, true, user =>
			{
				Store.StoredObject stored = store.FindObject(category, objectName);
				if (stored == null)
					return AppSpecErrorCode.ObjectNotFound;
				if (stored.CheckedOutBy != null && !string.Equals(stored.CheckedOutBy, user.Name, StringComparison.OrdinalIgnoreCase))
					return AppSpecErrorCode.CheckedOutByAnotherUser;
				stored.CheckedOutBy = user.Name;
				store.SaveObjects(Store.ObjectFile(category));
				return AppSpecErrorCode.NoError;
			});
		}

		/// <summary>
		/// Ends the caller's check-out of the object.
		/// </summary>
		public AppSpecErrorCode CheckIn(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo)
		{
			return AppServerClientAPI.Call(store, "CheckIn " + category + " " + objectName + Comment(changeInfo), true, user =>
			{
				Store.StoredObject stored = store.FindObject(category, objectName);
				if (stored == null)
					return AppSpecErrorCode.ObjectNotFound;
				if (stored.CheckedOutBy == null)
					return AppSpecErrorCode.NotCheckedOut;
				if (!string.Equals(stored.CheckedOutBy, user.Name, StringComparison.OrdinalIgnoreCase))
					return AppSpecErrorCode.CheckedOutByAnotherUser;
				stored.CheckedOutBy = null;
				store.SaveObjects(Store.ObjectFile(category));
				return AppSpecErrorCode.NoError;
			});
		}

		private static bool CanRead(EffectiveUser user, AppObject appObject)
		{
			return user.EffectiveObjectRights.GetRights(appObject.AppSpecification.RecordId).CanRead;
		}

		private void CheckMayChange(EffectiveUser user, Store.StoredObject stored)
		{
			PrivaLia.AppSpec.AppSpecification spec = stored.Object.AppSpecification;
			if (stored.CheckedOutBy != null && !string.Equals(stored.CheckedOutBy, user.Name, StringComparison.OrdinalIgnoreCase))
				throw new PrivaLiaException(string.Format("{0} is checked out by {1}.", spec.ObjectName, stored.CheckedOutBy));
			if (stored.CheckedOutBy == null && store.CheckOutRules && Store.ObjectFile(spec.Category) == "Rules.xml")
				throw new PrivaLiaException(string.Format("Check {0} out before you change it.", spec.ObjectName));
		}

		private static string Comment(AppSpecChangeInfo changeInfo)
		{
			return changeInfo == null || string.IsNullOrEmpty(changeInfo.Comment) ? string.Empty : " (" + changeInfo.Comment + ")";
		}
	}
}
