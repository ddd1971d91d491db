// Part of the stand-in for DataDynamics.ActiveReports: gives PDFsharp the fonts that ship inside its own package, so PDF output needs no system fonts.
using System;
using PdfSharp.Fonts;
using PdfSharp.WPFonts;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Resolves every family to Segoe WP (regular or bold) from PdfSharp.WPFonts.
	/// </summary>
	internal class ReportFontResolver : IFontResolver
	{
		internal const string FamilyName = "Segoe WP";
		private const string RegularFace = "SegoeWP";
		private const string BoldFace = "SegoeWP-Bold";

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			// Italic is simulated by PDFsharp, as the package carries no italic face.
			return new FontResolverInfo(isBold ? BoldFace : RegularFace, false, isItalic);
		}

		public byte[] GetFont(string faceName)
		{
			return faceName == BoldFace ? FontDataHelper.SegoeWPBold : FontDataHelper.SegoeWP;
		}
	}
}
