using System;

namespace PrivaLia.Utility
{
	public class FileID
	{
	}
}
