using System;

namespace PrivaLia.AppUICommon.Actions
{
	public abstract class BaseAction
	{
		public virtual void DoAction()
		{
			throw new NotImplementedException();
		}

		public virtual ActionNameCategory NameOfAction { get; }

		public virtual void DetermineState()
		{
			throw new NotImplementedException();
		}
	}
}
