// Stand-in for the customer application assembly PrivaLia.Application.dll: its second binder.
using PrivaLia.Application.Binders;
using PrivaLia.AppUICommon.Application.Binders;

namespace PrivaLia.AppUICommon.Binders
{
	/// <summary>
	/// The Codes binder: the common codes sheet on its own.
	/// </summary>
	public class Binder_Codes : CVBinder
	{
		public Binder_Codes()
			: base(7, "Codes", "Binder_Codes")
		{
			ObjectName = "Codes";
			Description = "The common codes";
			SheetList.Add(new CVSheet { RecordId = 4, Name = "Common Codes", ObjectName = "Common", ClassName = "PrivaLia.AppClient.Sheet_Common" });
		}
	}
}
