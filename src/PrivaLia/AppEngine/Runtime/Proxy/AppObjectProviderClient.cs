using System;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppSpec;

namespace PrivaLia.AppEngine.Runtime.Proxy
{
	/// <summary>
	/// The remote application object provider as the engine uses it: every call first gets the
	/// connection ready (reconnect, token renewal, call context) and a lost connection is recorded.
	/// </summary>
	internal class AppObjectProviderClient : IAppObjectProvider
	{
		private readonly CVEngineProxy engine;

		/// <summary>
		/// Creates the provider calling through the given engine's connection.
		/// </summary>
		public AppObjectProviderClient(CVEngineProxy engine)
		{
			this.engine = engine;
		}

		public T Find<T>(string objectName)
		{
			return engine.CallObjectProvider(provider => provider.Find<T>(objectName));
		}

		public T[] FindAll<T>()
		{
			return engine.CallObjectProvider(provider => provider.FindAll<T>()) ?? new T[0];
		}

		public long Save(AppObject appObject, AppSpecChangeInfo changeInfo)
		{
			return engine.CallObjectProvider(provider => provider.Save(appObject, changeInfo));
		}

		public void Delete(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo)
		{
			engine.CallObjectProvider(provider => { provider.Delete(category, objectName, changeInfo); return true; });
		}

		public AppSpecErrorCode CheckOut(AppSpecCategory category, string objectName)
		{
			return engine.CallObjectProvider(provider => provider.CheckOut(category, objectName));
		}

		public AppSpecErrorCode CheckIn(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo)
		{
			return engine.CallObjectProvider(provider => provider.CheckIn(category, objectName, changeInfo));
		}
	}
}
