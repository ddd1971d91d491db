using PrivaLia.AppEngine.Accounts;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	/// <summary>
	/// The user's mapping session: available when the user's map mode allows maps; it holds the
	/// mapping controller.
	/// </summary>
	public class MappingSession
	{
		private static readonly MappingSession instance = new MappingSession();
		private readonly object sessionLock = new object();
		private MappingController mapController;

		private MappingSession()
		{
		}

		/// <summary>
		/// The session.
		/// </summary>
		public static MappingSession Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Starts mapping for the user's map mode; with MapMode.None mapping stays unavailable.
		/// </summary>
		public void InitializeMapping(MapMode mapMode)
		{
			lock (sessionLock)
			{
				mapController = null;
				if (mapMode != MapMode.None)
				{
					MappingController controller = new MappingController(mapMode);
					controller.InitializeActions();
					mapController = controller;
				}
			}
		}

		/// <summary>
		/// Whether mapping is available to the user.
		/// </summary>
		public bool IsMappingAvailable()
		{
			lock (sessionLock)
			{
				return mapController != null;
			}
		}

		/// <summary>
		/// The mapping controller, null when mapping is not available.
		/// </summary>
		public MappingController GetMapController()
		{
			lock (sessionLock)
			{
				return mapController;
			}
		}

		/// <summary>
		/// Ends mapping.
		/// </summary>
		public void TerminateMapping()
		{
			lock (sessionLock)
			{
				mapController = null;
			}
		}
	}
}
