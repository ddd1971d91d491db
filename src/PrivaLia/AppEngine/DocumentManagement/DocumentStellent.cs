using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	public class DocumentStellent : DocumentCV
	{
	}
}
