using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class SchemaController : BaseController
	{
	}
}
