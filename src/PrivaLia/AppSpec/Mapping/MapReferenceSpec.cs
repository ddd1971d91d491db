using PrivaLia.AppSpec;
using System;

namespace PrivaLia.AppSpec.Mapping
{
	public class MapReferenceSpec : AppObject
	{
	}
}
