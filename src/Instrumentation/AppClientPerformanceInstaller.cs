using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using PrivaLia.AppSpec.Instrumentation;
using PrivaLia.AppSpec;
using PrivaLia.Utility;
using PrivaLia.Utility.Instrumentation;

namespace PrivaLia.AppClient.Instrumentation
{
	/// <summary>
	/// RunInstaller makes installer tools such as installutil pick this class up and run the event
	/// log installers added below.
	/// </summary>
	[RunInstaller(true)]
	public sealed class AppClientPerformanceInstaller : Installer
	{
		/// <summary>
		/// Name of the Desktop performance category.
		/// </summary>
		public const string PerfDesktopCategoryName = "PrivaLia.Desktop";
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public AppClientPerformanceInstaller()
		{
			try
			{					
				// Any exception while building the installers is caught and written to the
				// console, so construction always succeeds. A failure leaves fewer or no sources
				// registered. A null list registers nothing.
				string[] sourceNames = LoggingFactory.GetDesktopSourceNames();

				if ( sourceNames != null )
				{
					for( int i = 0; i < sourceNames.Length; i++)
					{		
						//
						// Create an EventLogInstaller object. 
						EventLogInstaller eventLogInstaller = new EventLogInstaller();									
	
						//
						// Set the source name of the event log, where entries
						// will be written to.
						eventLogInstaller.Source = InstrumentationUtil.FormatObjectName(sourceNames[i]);
								
						//
						// The event log name.
						eventLogInstaller.Log = "Application";
							
						//
						// Finally, add the EventLogInstaller object to
						// the Installers collection.
						Installers.Add(eventLogInstaller);
					}
				}
			}
			catch( Exception eX )
			{
				System.Console.WriteLine("Error occurred :"+eX.Message);
			}
		}

        /// <summary>
		/// Install Event
		/// </summary>
		public override void Install( IDictionary stateSaver)
		{
			base.Install( stateSaver );
		}
	
		/// <summary>
		/// Commit Event
		/// </summary>
		public override void Commit(IDictionary savedState) 
		{
			base.Commit (savedState);
		}

		private void ShowContext( InstallContext context )
		{
			if ( context != null && context.Parameters != null )
			{
				foreach( DictionaryEntry de in context.Parameters )
				{
				}
			}			
		}
	}
}
