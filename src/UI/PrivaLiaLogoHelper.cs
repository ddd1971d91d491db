/*
 * Loads the splash-screen image from an embedded resource in the calling assembly, giving null
 * when that resource is absent.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace PrivaLia.AppClient.UI
{
	/// <summary>
	/// Summary description for PrivaLiaLogoHelper.
	/// </summary>
	public class PrivaLiaLogoHelper
	{
		public static Image GetXpressSplashScreenImage()
		{
			// The resource is looked up in the assembly that called this method, which need not be
			// this one.
			Assembly assembly = Assembly.GetCallingAssembly();
            Stream myStream = assembly.GetManifestResourceStream(string.Format("PrivaLia.AppClient.Images.XpressSplash.jpg"));
			if( myStream != null )
			{
				return Image.FromStream(myStream);
			}
			return null;
		}

	}
}
