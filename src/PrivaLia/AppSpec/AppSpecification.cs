using System;

namespace PrivaLia.AppSpec
{
	public class AppSpecification
	{
	}
}
