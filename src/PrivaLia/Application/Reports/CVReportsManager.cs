using System;
using System.Reflection;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.Utility;

namespace PrivaLia.Application.Reports
{
	/// <summary>
	/// Makes and runs the application assembly's reports.
	/// </summary>
	public class CVReportsManager
	{
		/// <summary>
		/// A new report of the application assembly's CVReport class with that full or simple name;
		/// null when there is none.
		/// </summary>
		public virtual CVReport InstantiateReport(string reportClassName)
		{
			Assembly assembly = CVEngine.Instance.GetApplicationAssembly(false);
			if (assembly == null || string.IsNullOrEmpty(reportClassName))
			{
				return null;
			}
			foreach (Type type in assembly.GetTypes())
			{
				if (typeof(CVReport).IsAssignableFrom(type) && !type.IsAbstract &&
					(type.FullName == reportClassName || type.Name == reportClassName))
				{
					return (CVReport)Activator.CreateInstance(type);
				}
			}
			return null;
		}

		/// <summary>Runs the named report on the server and returns its document; extension is the document's file extension.</summary>
		public static SerializableFile RunReport(string reportName, out string extension)
		{
			// Running a report on the server's data needs the server conversation.
			throw new NotImplementedException();
		}
	}
}
