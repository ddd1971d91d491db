using System;

namespace PrivaLia.Utility
{
	public class PrivaLiaException : System.Exception
	{
	}
}
