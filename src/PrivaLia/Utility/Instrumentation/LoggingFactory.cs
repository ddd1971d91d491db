using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// Builds the logging sources EventManager writes to.
	/// </summary>
	public static class LoggingFactory
	{
		/// <summary>
		/// The product's source as the program's configuration file sets it up
		/// (system.diagnostics, source "PrivaLia.&lt;product&gt;"); without such an entry the source
		/// passes warnings and errors to the default listener.
		/// </summary>
		public static Collection<TraceSource> LoadInitialConfiguration(PrivaLiaProduct product)
		{
			return new Collection<TraceSource>
			{
				new TraceSource(InstrumentationUtil.FormatObjectName(product.ToString()), SourceLevels.Warning)
			};
		}

		/// <summary>
		/// One source per settings entry (null entries skipped), with exactly the listeners the
		/// entry names. An entry without a name is named after the product. With no usable entry
		/// the product's source comes from the configuration file, as at start.
		/// </summary>
		public static Collection<TraceSource> CreateSources(Collection<TraceSourceSettings> settings, string productName)
		{
			Collection<TraceSource> result = new Collection<TraceSource>();
			if (settings != null)
			{
				foreach (TraceSourceSettings sourceSettings in settings)
				{
					if (sourceSettings == null)
					{
						continue;
					}
					string name = StringEval.HasValue(sourceSettings.Name) ? sourceSettings.Name : productName;
					TraceSource source = new TraceSource(InstrumentationUtil.FormatObjectName(name), sourceSettings.Level);
					source.Switch.Level = sourceSettings.Level;
					source.Listeners.Clear();
					foreach (TraceListenerSettings listenerSettings in sourceSettings.Listeners)
					{
						TraceListener listener = CreateListener(listenerSettings);
						if (listener != null)
						{
							source.Listeners.Add(listener);
						}
					}
					result.Add(source);
				}
			}
			if (result.Count == 0)
			{
				result.Add(new TraceSource(InstrumentationUtil.FormatObjectName(productName), SourceLevels.Warning));
			}
			return result;
		}

		/// <summary>
		/// The names of the desktop's logging sources (registered as event log sources at install).
		/// </summary>
		public static string[] GetDesktopSourceNames()
		{
			return new[] { PrivaLiaProduct.Desktop.ToString(), PrivaLiaProduct.DesktopClient.ToString() };
		}

		/// <summary>
		/// Creates the listener the settings describe; null (and a trace line) when its type is
		/// unknown or cannot be created.
		/// </summary>
		private static TraceListener CreateListener(TraceListenerSettings settings)
		{
			if (settings == null)
			{
				return null;
			}
			try
			{
				Type type = typeof(DefaultTraceListener);
				if (StringEval.HasValue(settings.TypeName))
				{
					type = Type.GetType(settings.TypeName, false) ?? typeof(TraceListener).Assembly.GetType(settings.TypeName, false);
				}
				if (type == null || !typeof(TraceListener).IsAssignableFrom(type))
				{
					Trace.WriteLine(string.Format("Unknown trace listener type '{0}' for listener '{1}'.", settings.TypeName, settings.Name));
					return null;
				}
				TraceListener listener;
				if (StringEval.HasValue(settings.InitializeData) && type.GetConstructor(new[] { typeof(string) }) != null)
				{
					listener = (TraceListener)Activator.CreateInstance(type, settings.InitializeData);
				}
				else
				{
					listener = (TraceListener)Activator.CreateInstance(type);
				}
				if (StringEval.HasValue(settings.Name))
				{
					listener.Name = settings.Name;
				}
				listener.TraceOutputOptions = settings.TraceOutputOptions;
				return listener;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(string.Format("Trace listener '{0}' could not be created: {1}", settings.Name, ex.Message));
				return null;
			}
		}
	}
}
