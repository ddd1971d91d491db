// Stand-in for the customer expressions assembly PrivaLia.Expressions.dll: the rules expressions its toolbar buttons run.
using System;
using System.Collections.Specialized;
using PrivaLia.AppClient;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.DocumentManagement;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;
using PrivaLia.Utility;

namespace PrivaLia.Expressions
{
	/// <summary>
	/// The application's rules expressions, each working on the current person.
	/// </summary>
	public static class Rules
	{
		private static ICVApplication App
		{
			get { return CVEngine.Instance.Application; }
		}

		private static ICVDocumentManagementHelper Documents
		{
			get { return CVEngine.Instance.DocumentManagementHelper; }
		}

		/// <summary>
		/// Adds a person named "New person" and shows it, unless the user stops it in the data context debugger.
		/// </summary>
		public static object NewPerson(DataViewContext context)
		{
			if (!App.DebugContext(context, "Person", "Adding a person"))
				return null;
			((DataController)App).AddRecord("Person");
			App.GetDataViewContext().DBSet("Person", "Name", "New person");
			return null;
		}

		/// <summary>
		/// Sets each attribute field of the person the user picks to a description of the common codes the user picks.
		/// </summary>
		public static object SetDetails(DataViewContext context)
		{
			foreach (string field in ((DataController)App).PromptForAttributeFields("Person", null, true) ?? new StringCollection())
			{
				object value = App.PromptForValue("String", "GNCommon", "Description", field + " of " + context.DBGetStr("Person", "Name"));
				if (value == null)
					return null;
				context.DBSet("Person", field, value);
			}
			return null;
		}

		/// <summary>
		/// Adds a year to the person's age when the user agrees, under the user's current task (noted when there is one).
		/// </summary>
		public static object Birthday(DataViewContext context)
		{
			string task;
			if (!App.PromptForTaskId(out task) || !App.PromptYesNo("Add a year to the age of " + context.DBGetStr("Person", "Name") + "?", "Birthday"))
				return null;
			context.DBSet("Person", "Age", Convert.ToInt32(context.DBGet("Person", "Age")) + 1);
			if (!string.IsNullOrEmpty(task))
				context.DBSet("Person", "Notes", "Birthday noted under task " + task);
			return null;
		}

		/// <summary>
		/// Finds the people at least as old as the person (the Adults search from the person's age).
		/// </summary>
		public static object Older(DataViewContext context)
		{
			App.InvokeSearch("Adults", new StringCollection { context.DBGetStr("Person", "Age") }, true, true, false);
			return null;
		}

		/// <summary>
		/// Logs a call to the person: the user picks its outcome and writes the comments, both kept in a new Activity row.
		/// </summary>
		public static object LogCall(DataViewContext context)
		{
			Activity call = new Activity { ActivityType = "Call" };
			string outcome = ((DataController)App).PromptForOutcome(call);
			if (outcome.Length == 0)
				return null;
			string comments = PrivaLiaAppClient.AppClientActivityController.GetComments(call, outcome);
			((DataController)App).AddRecord("Activity");
			context.DBSet("Activity", "ActivityType", call.ActivityType);
			context.DBSet("Activity", "Outcome", outcome);
			context.DBSet("Activity", "Comments", comments);
			return null;
		}

		/// <summary>
		/// Keeps the persons report as a PDF document of the person.
		/// </summary>
		public static object ReportPdf(DataViewContext context)
		{
			Documents.GeneratePDFFromReport(context, "Report_Persons", ReportPrintMode.SaveOnly, "Person", "Documents", null, null);
			return null;
		}

		/// <summary>
		/// Keeps the person's letter as a PDF document of the person, then prints its text.
		/// </summary>
		public static object Letter(DataViewContext context)
		{
			string name = "Letter" + context.DBGetStr("Person", "PersonID");
			Documents.GeneratePDFFromRTF(context, name, "Person", "Letter", ReportPrintMode.SaveOnly, "Person", "Documents", null, null);
			Documents.PrintRTFAsText(context, name, "Person", "Letter", null);
			return null;
		}

		/// <summary>
		/// Opens the Word letter the server fills in for the person from its template, kept as a document of the person.
		/// </summary>
		public static object WordLetter(DataViewContext context)
		{
			context.DBSet("Person", "Documents", "PersonLetter.rtf");
			Documents.StreamFile(context, StreamingFileType.WordDoc, "PersonLetter.rtf", "Person", "PersonID = " + context.DBGetStr("Person", "PersonID"));
			return null;
		}

		/// <summary>
		/// Captures the person's signature on the pad; its image is kept as a document of the person.
		/// </summary>
		public static object Sign(DataViewContext context)
		{
			string name = StringUtil.RemoveNonAlphaNumeric(context.DBGetStr("Person", "Name")) + "Signature";
			if (Documents.GetSignature(0, 0, true, name, true, "Please sign for " + context.DBGetStr("Person", "Name")) != null)
				context.DBSet("Person", "Documents", CVEngine.Instance.Cache.GetCacheItemPath(CacheItemType.HelpImage, name + ".jpg"));
			return null;
		}
	}
}
