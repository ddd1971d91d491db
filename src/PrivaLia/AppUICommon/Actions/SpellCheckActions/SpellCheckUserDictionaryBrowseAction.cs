using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.SpellCheckActions
{
	public class SpellCheckUserDictionaryBrowseAction : BaseAction
	{
	}
}
