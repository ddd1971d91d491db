// Stand-in for the customer application assembly PrivaLia.Application.dll: its one report.
using PrivaLia.Application.Reports;

namespace PrivaLia.Reports
{
	/// <summary>
	/// Lists the people (the Person records).
	/// </summary>
	public class Report_Persons : CVReport
	{
		public Report_Persons()
		{
			Name = "Persons";
			RecordId = 9;
			SheetCategory = 9;
			DataMember = "Person";
		}
	}
}
