using System;
using PrivaLia.AppSpec;

namespace PrivaLia.AppSpec.Mapping
{
	/// <summary>
	/// A map the application can show.
	/// </summary>
	[Serializable]
	public class MapReferenceSpec : AppObject
	{
		/// <summary>An unnamed map reference.</summary>
		public MapReferenceSpec()
			: base(AppSpecCategory.MapReference)
		{
		}

		/// <summary>The map file the reference shows.</summary>
		public string MapFile { get; set; }
	}
}
