using PrivaLia.AppSpec;
using System;

namespace PrivaLia.AppSpec.DB
{
	public class ViewSpec : AppObject
	{
	}
}
