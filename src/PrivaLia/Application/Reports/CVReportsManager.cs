using System;
using System.IO;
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

		/// <summary>
		/// Runs the report of that class on the server's data and returns it as a PDF document
		/// (extension ".pdf"); null when there is no such report or it finds no records.
		/// </summary>
		public static SerializableFile RunReport(string reportName, out string extension)
		{
			extension = ".pdf";
			CVReport report = new CVReportsManager().InstantiateReport(reportName);
			if (report == null || !Run(report, string.Empty))
			{
				return null;
			}
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
			report.OutputAsPDF(path);
			SerializableFile file = new SerializableFile();
			file.Load(path);
			File.Delete(path);
			file.FileName = report.Name + extension;
			return file;
		}

		/// <summary>
		/// Fills the report with the server's records of its table (DataMember) that the filter (a
		/// condition, may be empty) selects, and runs it; false when no record was found.
		/// </summary>
		public static bool Run(CVReport report, string filter)
		{
			report.DataSource = CVEngine.Instance.FillData(report.DataMember, filter).Tables[report.DataMember];
			report.Run();
			return ((System.Data.DataTable)report.DataSource).Rows.Count > 0;
		}
	}
}
