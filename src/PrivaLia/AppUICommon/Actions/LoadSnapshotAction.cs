using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class LoadSnapshotAction : BaseAction
	{
	}
}
