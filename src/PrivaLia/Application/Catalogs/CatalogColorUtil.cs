using System;
using System.Drawing;

namespace PrivaLia.Application.Catalogs
{
	/// <summary>
	/// Colors of catalog groups.
	/// </summary>
	public static class CatalogColorUtil
	{
		/// <summary>
		/// The named (known, non-system) color nearest to the color in RGB space; Color.Empty stays empty.
		/// </summary>
		public static Color GetClosestKnownColor(this Color color)
		{
			if (color.IsEmpty)
			{
				return color;
			}
			Color closest = color;
			int bestDistance = int.MaxValue;
			foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
			{
				Color candidate = Color.FromKnownColor(known);
				if (candidate.IsSystemColor || candidate.A != 255)
				{
					continue;
				}
				int dr = candidate.R - color.R;
				int dg = candidate.G - color.G;
				int db = candidate.B - color.B;
				int distance = dr * dr + dg * dg + db * db;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					closest = candidate;
				}
			}
			return closest;
		}
	}
}
