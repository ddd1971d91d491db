using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	public enum StreamingFileType
	{
	}
}
