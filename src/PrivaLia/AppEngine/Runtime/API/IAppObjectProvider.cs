using System;
using PrivaLia.AppSpec;

namespace PrivaLia.AppEngine.Runtime.API
{
	/// <summary>
	/// The application object store: specifications (ViewSpec, ReportSpec, TaskInfoSpec,
	/// LoggingSpec, rule specs, ...) found by type. The server registers one singleton implementing
	/// it (a MarshalByRefObject) at tcp://HOST:PORT/AppObjectProvider; the client reaches it through
	/// ConnectionManager.AppObjectProviderAPI. Every call needs the session token carried by the
	/// CVCallContext; the objects crossing the wire are [Serializable].
	/// </summary>
	public interface IAppObjectProvider
	{
		/// <summary>
		/// The object of type T with the given object name, or null when there is none.
		/// </summary>
		T Find<T>(string objectName);

		/// <summary>
		/// Every object of type T the caller may see (an empty array when there is none).
		/// </summary>
		T[] FindAll<T>();

		/// <summary>
		/// Stores a new or changed object; changeInfo says who changed it and why. Returns the object's
		/// record id (assigned by the server for a new object).
		/// </summary>
		long Save(AppObject appObject, AppSpecChangeInfo changeInfo);

		/// <summary>
		/// Deletes the object of the given category and object name.
		/// </summary>
		void Delete(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo);

		/// <summary>
		/// Checks the object out to the caller, so that only the caller may change it.
		/// </summary>
		AppSpecErrorCode CheckOut(AppSpecCategory category, string objectName);

		/// <summary>
		/// Checks the object back in, ending the caller's check-out.
		/// </summary>
		AppSpecErrorCode CheckIn(AppSpecCategory category, string objectName, AppSpecChangeInfo changeInfo);
	}
}
