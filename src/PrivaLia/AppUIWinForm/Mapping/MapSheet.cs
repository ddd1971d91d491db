using System;
using PrivaLia.AppSpec.Mapping;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.Mapping
{
	/// <summary>
	/// Sheet of a map binder, showing one map.
	/// </summary>
	public class MapSheet : Sheet
	{
		private MapReferenceSpec mapReference;

		/// <summary>
		/// The map shown.
		/// </summary>
		public MapReferenceSpec MapReference
		{
			get { return mapReference; }
			set { mapReference = value; }
		}

		/// <summary>
		/// Draws the map the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			if (mapReference == null)
			{
				return;
			}
			// Drawing the map is the map renderer's work (later pass).
			throw new NotImplementedException();
		}
	}
}
