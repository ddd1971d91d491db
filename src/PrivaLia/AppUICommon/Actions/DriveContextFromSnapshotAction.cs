using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class DriveContextFromSnapshotAction : BaseAction
	{
	}
}
