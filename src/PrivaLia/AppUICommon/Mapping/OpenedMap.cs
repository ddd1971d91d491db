using PrivaLia.AppSpec.Mapping;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	/// <summary>
	/// A map shown to the user, with the map reference it shows.
	/// </summary>
	public class OpenedMap
	{
		private readonly MapReferenceSpec mapReference;

		/// <summary>
		/// The map of the reference.
		/// </summary>
		public OpenedMap(MapReferenceSpec mapReference)
		{
			this.mapReference = mapReference;
		}

		/// <summary>
		/// The map reference shown.
		/// </summary>
		public MapReferenceSpec MapReference
		{
			get { return mapReference; }
		}
	}
}
