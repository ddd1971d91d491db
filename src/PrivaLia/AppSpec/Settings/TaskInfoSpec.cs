using System;

namespace PrivaLia.AppSpec.Settings
{
	public class TaskInfoSpec
	{
	}
}
