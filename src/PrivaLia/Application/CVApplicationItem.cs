using System;

namespace PrivaLia.Application
{
	public class CVApplicationItem
	{
	}
}
