// Stand-in for the customer application assembly PrivaLia.Application.dll: its one binder.
using PrivaLia.Application.Binders;
using PrivaLia.AppUICommon.Application.Binders;

namespace PrivaLia.AppUICommon.Binders
{
	/// <summary>
	/// The People binder: a person sheet, the common codes sheet and the persons report.
	/// </summary>
	public class Binder_People : CVBinder
	{
		public Binder_People()
			: base(2, "People", "Binder_People")
		{
			ObjectName = "People";
			Description = "People and the common codes";
			SheetList.Add(new CVSheet { RecordId = 3, Name = "Person", ObjectName = "Person", ClassName = "PrivaLia.AppClient.Sheet_Person" });
			SheetList.Add(new CVSheet { RecordId = 4, Name = "Common Codes", ObjectName = "Common", ClassName = "PrivaLia.AppClient.Sheet_Common" });
			SheetList.Add(new CVSheet { RecordId = 9, Name = "Persons", ObjectName = "Persons", ClassName = "PrivaLia.Reports.Report_Persons", IsReport = true });
		}
	}
}
