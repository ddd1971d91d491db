using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon
{
	public class ChangeLayoutStateAction : BaseAction
	{
	}
}
