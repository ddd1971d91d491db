using System;

namespace PrivaLia.AppEngine.BusinessDomain
{
	public class Activity
	{
	}
}
