using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// Writes a component's events to the logging sources and reports errors through
	/// NotifyErrorEvent.
	/// </summary>
	public class EventManager
	{
		private const int ErrorId = 1;
		private const int WarningId = 2;
		private const int InformationId = 3;
		private const int AdministrativeId = 4;
		private const int VerboseId = 5;

		private static readonly object syncRoot = new object();
		private static Collection<TraceSource> sources = new Collection<TraceSource>();

		private readonly string name;
		private readonly string description;

		/// <summary>
		/// Raised for every error logged with EventNotifyFlags.Log or DisplayMessageBox (the
		/// plain Error overloads use DisplayMessageBox).
		/// </summary>
		public static event EventHandler<NotifyErrorEventArgs> NotifyErrorEvent;

		/// <summary>
		/// Creates the event manager of a component.
		/// </summary>
		public EventManager(string name, string description)
		{
			this.name = name;
			this.description = description;
		}

		/// <summary>
		/// The component's name, written with each event.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// What the component's events are about.
		/// </summary>
		public string Description
		{
			get { return description; }
		}

		/// <summary>
		/// Sets the sources all event managers write to. Listeners of the previous sources that
		/// the new ones do not use are flushed and closed.
		/// </summary>
		public static void Initialize(Collection<TraceSource> newSources)
		{
			Collection<TraceSource> oldSources;
			lock (syncRoot)
			{
				oldSources = sources;
				sources = newSources ?? new Collection<TraceSource>();
			}

			HashSet<TraceListener> kept = new HashSet<TraceListener>();
			foreach (TraceSource source in newSources ?? new Collection<TraceSource>())
			{
				foreach (TraceListener listener in source.Listeners)
				{
					kept.Add(listener);
				}
			}
			foreach (TraceSource source in oldSources)
			{
				source.Flush();
				foreach (TraceListener listener in source.Listeners)
				{
					if (!kept.Contains(listener))
					{
						listener.Close();
					}
				}
			}
		}

		/// <summary>
		/// Logs an error and tells the user (as the user's error option says).
		/// </summary>
		public void Error(string message)
		{
			Error(null, message, EventNotifyFlags.DisplayMessageBox);
		}

		/// <summary>
		/// Logs an exception and tells the user (as the user's error option says).
		/// </summary>
		public void Error(Exception exception)
		{
			Error(exception, exception == null ? null : exception.Message, EventNotifyFlags.DisplayMessageBox);
		}

		/// <summary>
		/// Logs an error with the exception behind it (may be null) and tells the user.
		/// </summary>
		public void Error(Exception exception, string message)
		{
			Error(exception, message, EventNotifyFlags.DisplayMessageBox);
		}

		/// <summary>
		/// Logs an error with the exception behind it (may be null); flags say whether
		/// NotifyErrorEvent is raised and whether it asks to tell the user.
		/// </summary>
		public void Error(Exception exception, string message, EventNotifyFlags flags)
		{
			if (message == null && exception != null)
			{
				message = exception.Message;
			}
			string text = exception == null ? message : string.Format("{0}{1}{2}", message, Environment.NewLine, exception);
			Write(TraceEventType.Error, ErrorId, text);

			if ((flags & (EventNotifyFlags.Log | EventNotifyFlags.DisplayMessageBox)) != 0)
			{
				string callStack = exception != null ? (exception.StackTrace ?? exception.ToString()) : Environment.StackTrace;
				bool notifyUser = (flags & EventNotifyFlags.DisplayMessageBox) != 0;
				OnNotifyError(new NotifyErrorEventArgs(new NotifyEventInfo(name, message, callStack, notifyUser)));
			}
		}

		/// <summary>
		/// Logs a warning.
		/// </summary>
		public void Warning(string message)
		{
			Write(TraceEventType.Warning, WarningId, message);
		}

		/// <summary>
		/// Logs an information event.
		/// </summary>
		public void Information(string message)
		{
			Write(TraceEventType.Information, InformationId, message);
		}

		/// <summary>
		/// Logs an administrative event (logons, updates, settings changes).
		/// </summary>
		public void Administrative(string message)
		{
			Write(TraceEventType.Information, AdministrativeId, message);
		}

		/// <summary>
		/// Logs a detail event.
		/// </summary>
		public void Verbose(string message)
		{
			Write(TraceEventType.Verbose, VerboseId, message);
		}

		private void Write(TraceEventType eventType, int id, string message)
		{
			string program = InstrumentationUtil.InstrumentationName;
			string text = StringEval.HasValue(program)
				? string.Format("[{0}/{1}] {2}", program, name, message)
				: string.Format("[{0}] {1}", name, message);
			TraceSource[] current;
			lock (syncRoot)
			{
				current = new TraceSource[sources.Count];
				sources.CopyTo(current, 0);
			}
			foreach (TraceSource source in current)
			{
				try
				{
					source.TraceEvent(eventType, id, text);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(string.Format("Logging to {0} failed: {1}", source.Name, ex.Message));
				}
			}
		}

		private void OnNotifyError(NotifyErrorEventArgs args)
		{
			EventHandler<NotifyErrorEventArgs> handler = NotifyErrorEvent;
			if (handler == null)
			{
				return;
			}
			try
			{
				handler(this, args);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(string.Format("An error notification handler failed: {0}", ex));
			}
		}
	}
}
