using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.UserOptionActions
{
	public class ShowDiagnosticsPanelAction : BaseAction
	{
	}
}
