using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.DataActions
{
	public class CopyRecordWithChildrenToListAction : BaseAction
	{
	}
}
