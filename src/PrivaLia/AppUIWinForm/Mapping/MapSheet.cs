using System;
using MapRenderer;
using PrivaLia.AppSpec.Mapping;
using PrivaLia.AppUICommon.Mapping;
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
		/// Shows the map in the map renderer the first time the sheet is shown; it becomes the active map.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			if (mapReference == null || Controls.Count > 0)
			{
				return;
			}
			Controls.Add(new MapControl { Dock = System.Windows.Forms.DockStyle.Fill, MapFile = mapReference.MapFile });
			MappingController mappingController = MappingSession.Instance.GetMapController();
			if (mappingController != null)
			{
				mappingController.ActiveMap = new OpenedMap(mapReference);
			}
		}
	}
}
