using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	public class DocumentCV
	{
	}
}
