using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// When a rule runs.
	/// </summary>
	public enum RuleType
	{
		/// <summary>A field is entered.</summary>
		OnEntry,
		/// <summary>Before data is committed.</summary>
		BeforeCommit,
		/// <summary>Before a record is committed.</summary>
		BeforeRecordCommit,
		/// <summary>After data is committed.</summary>
		AfterCommit,
		/// <summary>A record is created.</summary>
		OnRecordCreation,
		/// <summary>A sheet control is loaded.</summary>
		OnPageLoad,
		/// <summary>A sheet control moves to another record.</summary>
		AfterSubformRecordNavigate,
		/// <summary>A sheet's required fields are checked.</summary>
		ValidateRequiredFields,
		/// <summary>A sheet's attribute field groups are set up.</summary>
		AttributeFieldGroup,
		/// <summary>After a table's records are saved.</summary>
		AfterSave,
		/// <summary>A document of a table is uploaded.</summary>
		UploadDocument
	}
}
