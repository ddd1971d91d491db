using System;
using PrivaLia.AppEngine.Runtime.API;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// The client's access to the server's application objects; tells listeners of objects created
	/// and deleted through it.
	/// </summary>
	public class AppObjectRepository : IAppObjectProvider
	{
		private readonly IAppObjectProvider provider;

		/// <summary>A repository over the server's object provider.</summary>
		public AppObjectRepository(IAppObjectProvider provider)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}
			this.provider = provider;
		}

		/// <summary>Raised after a new object (RecordId 0) was saved.</summary>
		public event EventHandler<AppObjectCreatedEventArgs> AppObjectCreatedEvent;

		/// <summary>Raised after an object was deleted.</summary>
		public event EventHandler<AppObjectEventArgs> AppObjectDeletedEvent;

		/// <summary>The object of type T with that name; null when none.</summary>
		public T Find<T>(string objectName)
		{
			return provider.Find<T>(objectName);
		}

		/// <summary>Every object of type T the user may see.</summary>
		public AppObjectCollection<T> FindAll<T>()
		{
			return new AppObjectCollection<T>(provider.FindAll<T>());
		}

		T[] IAppObjectProvider.FindAll<T>()
		{
			return provider.FindAll<T>();
		}

		/// <summary>Stores the object; a new one gets its record id and rights (as the server gave them) and is announced with AppObjectCreatedEvent.</summary>
		public long Save(AppObject appObject, AppSpecChangeInfo changeInfo)
		{
			bool isNew = appObject.AppSpecification.RecordId == 0;
			long recordId = appObject.AppSpecification.RecordId = provider.Save(appObject, changeInfo);
			if (isNew)
			{
				PrivaLia.AppEngine.Runtime.CVEngine.Instance.CurrentUser.EffectiveObjectRights[recordId] = new PrivaLia.Security.AccessRights(true, true);
			}
			EventHandler<AppObjectCreatedEventArgs> handler = AppObjectCreatedEvent;
			if (isNew && handler != null)
			{
				handler(this, new AppObjectCreatedEventArgs(appObject));
			}
			return recordId;
		}

		/// <summary>Deletes the object and announces it with AppObjectDeletedEvent.</summary>
		public void Delete(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo)
		{
			provider.Delete(category, objectName, changeInfo);
			EventHandler<AppObjectEventArgs> handler = AppObjectDeletedEvent;
			if (handler != null)
			{
				handler(this, new AppObjectEventArgs(category, objectName));
			}
		}

		/// <summary>Checks the object out to the user.</summary>
		public AppSpecErrorCode CheckOut(AppSpecCategory category, string objectName)
		{
			return provider.CheckOut(category, objectName);
		}

		/// <summary>Checks the object back in.</summary>
		public AppSpecErrorCode CheckIn(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo)
		{
			return provider.CheckIn(category, objectName, changeInfo);
		}
	}
}
