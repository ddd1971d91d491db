using System;

namespace PrivaLia.Security
{
	public class AccessRights
	{
	}
}
