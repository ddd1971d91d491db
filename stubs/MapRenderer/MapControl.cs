// Stand-in for the map renderer (a third-party map control the desktop hosts): it shows which map file it holds.
using System.Windows.Forms;

namespace MapRenderer
{
	/// <summary>
	/// The map view. This stand-in shows the name of the map file it is given instead of drawing the map.
	/// </summary>
	public class MapControl : Label
	{
		private string mapFile;

		/// <summary>The map file shown.</summary>
		public string MapFile
		{
			get { return mapFile; }
			set
			{
				mapFile = value;
				Text = "Map: " + value;
			}
		}
	}
}
