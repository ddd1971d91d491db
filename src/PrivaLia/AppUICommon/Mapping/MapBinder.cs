using PrivaLia.Application.Binders;
using PrivaLia.AppSpec.Mapping;
using PrivaLia.AppUICommon.Application.Binders;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	/// <summary>
	/// A binder standing for a map reference; its one sheet shows the map.
	/// </summary>
	public class MapBinder : CVBinder
	{
		private readonly MapReferenceSpec mapReference;

		/// <summary>
		/// The binder of the map reference, named after it, with its record id.
		/// </summary>
		public MapBinder(MapReferenceSpec mapReference)
			: base(mapReference.AppSpecification.RecordId, mapReference.AppSpecification.ObjectName, mapReference.AppSpecification.ObjectName)
		{
			this.mapReference = mapReference;
			CVSheet sheet = new CVSheet();
			sheet.RecordId = RecordId;
			sheet.Name = Name;
			sheet.ObjectName = mapReference.AppSpecification.ObjectName;
			sheet.ClassName = ClassName;
			SheetList.Add(sheet);
		}

		/// <summary>
		/// The map reference.
		/// </summary>
		public MapReferenceSpec MapReference
		{
			get { return mapReference; }
		}
	}
}
