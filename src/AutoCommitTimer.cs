using PrivaLia.AppUICommon;
using PrivaLia.EventArguments;
using PrivaLia.Utility;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// Executes the autocommit event every frequency seconds.
	/// To use, call add the eventHandler to autoCommitEvent, then call Start and it will fire the event ever
	/// frequency seconds.
	/// The handler can call the stop method. 
	/// </summary>
	public class AutoCommitTimer : TimerCV
	{
		private AutoCommitEventHandler autoCommitEvent;
		private int frequency;

		public AutoCommitTimer(AutoCommitEventHandler handler, int frequency)
		{
			this.autoCommitEvent += handler;
			this.frequency = frequency;
		}

		protected override System.TimeSpan NextRunTimeSpan()
		{
			// frequency is read as whole seconds; 30 gives a 30-second span.
			return new System.TimeSpan(0, 0, frequency);
		}

		private void OnTimerCallBack()
		{
			// maybe somene added a listener in this frenquency timeframe.
			if (autoCommitEvent != null)
			{
				autoCommitEvent(this, new CommitDataEventArgs());
			}
		}

		public void Start()
		{
			TimerCallbackDelegate timerCallBack = new TimerCallbackDelegate(OnTimerCallBack);
			this.Start(timerCallBack);
		}
	}
}
