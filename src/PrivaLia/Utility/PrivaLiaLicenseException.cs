using System;

namespace PrivaLia.Utility
{
	public class PrivaLiaLicenseException : System.Exception
	{
	}
}
