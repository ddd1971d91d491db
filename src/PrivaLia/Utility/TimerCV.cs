using System;
using System.Threading;

namespace PrivaLia.Utility
{
	/// <summary>
	/// A timer that calls back repeatedly; the time to each next run comes from
	/// NextRunTimeSpan(), asked again after every run. Started on a thread with a
	/// synchronization context (the UI thread), the callback runs on that thread.
	/// </summary>
	public class TimerCV : IDisposable
	{
		private readonly object syncRoot = new object();
		private System.Threading.Timer timer;
		private TimerCallbackDelegate callback;
		private SynchronizationContext context;
		private bool running;
		private bool disposed;

		/// <summary>
		/// Starts (or restarts) the timer: callback runs after each NextRunTimeSpan().
		/// </summary>
		public void Start(TimerCallbackDelegate callback)
		{
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}
			lock (syncRoot)
			{
				if (disposed)
				{
					throw new ObjectDisposedException(GetType().Name);
				}
				StopTimer();
				this.callback = callback;
				this.context = SynchronizationContext.Current;
				this.running = true;
				this.timer = new System.Threading.Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
				ScheduleNext();
			}
		}

		/// <summary>
		/// Stops the timer; a run already under way finishes, no further run starts.
		/// </summary>
		public void Stop()
		{
			lock (syncRoot)
			{
				StopTimer();
			}
		}

		/// <summary>
		/// Stops the timer and releases it.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Stops the timer when disposing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			lock (syncRoot)
			{
				if (disposing)
				{
					StopTimer();
				}
				disposed = true;
			}
		}

		/// <summary>
		/// The time from now (or from the end of the last run) to the next run. A span of zero or
		/// less, or Timeout.InfiniteTimeSpan, means no further run. The base timer never runs;
		/// subclasses give their period.
		/// </summary>
		protected virtual TimeSpan NextRunTimeSpan()
		{
			return Timeout.InfiniteTimeSpan;
		}

		private void StopTimer()
		{
			running = false;
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
		}

		private void ScheduleNext()
		{
			if (!running || timer == null)
			{
				return;
			}
			TimeSpan next = NextRunTimeSpan();
			if (next <= TimeSpan.Zero)
			{
				return;
			}
			timer.Change(next, Timeout.InfiniteTimeSpan);
		}

		private void OnTimer(object state)
		{
			SynchronizationContext target;
			lock (syncRoot)
			{
				if (!running)
				{
					return;
				}
				target = context;
			}
			if (target != null)
			{
				target.Post(delegate { Run(); }, null);
			}
			else
			{
				Run();
			}
		}

		private void Run()
		{
			TimerCallbackDelegate toCall;
			lock (syncRoot)
			{
				if (!running)
				{
					return;
				}
				toCall = callback;
			}
			try
			{
				toCall();
			}
			finally
			{
				lock (syncRoot)
				{
					ScheduleNext();
				}
			}
		}
	}
}
