using System;

namespace PrivaLia.AppUICommon.Mapping
{
	public class MappingSession
	{
	}
}
