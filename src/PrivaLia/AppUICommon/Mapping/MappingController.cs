using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	public class MappingController : BaseController
	{
	}
}
