using System;
using System.Drawing.Drawing2D;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// Drawing helpers shared by the framework's controls.
	/// </summary>
	public static class GraphicsUtil
	{
		/// <summary>
		/// The blend used for caption gradients: the start colour holds over the first part, then runs into the end colour.
		/// A new instance each time, because a Blend is mutable.
		/// </summary>
		public static Blend DefaultBlend
		{
			get
			{
				Blend blend = new Blend(4);
				blend.Positions = new float[] { 0.0f, 0.4f, 0.8f, 1.0f };
				blend.Factors = new float[] { 0.0f, 0.2f, 0.7f, 1.0f };
				return blend;
			}
		}
	}
}
