using System;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Kinds of rule outcomes.
	/// </summary>
	public enum OutcomeType
	{
		/// <summary>Add adjusted calendar days to a date field.</summary>
		AddAdjustedCalendarDays,
		/// <summary>Add business days to a date field.</summary>
		AddBusinessDays,
		/// <summary>Add calendar days to a date field.</summary>
		AddCalendarDays,
		/// <summary>Add a record.</summary>
		AddRecord,
		/// <summary>Add a record unless a matching one exists in the context.</summary>
		AddRecordConditionalDupe,
		/// <summary>Add a record unless a matching one exists.</summary>
		AddRecordNoDupes,
		/// <summary>Decrement a number field.</summary>
		DecrementNumber,
		/// <summary>Delete a record.</summary>
		DeleteRecord,
		/// <summary>Increment a number field.</summary>
		IncrementNumber,
		/// <summary>Show a message.</summary>
		MessageBox,
		/// <summary>Make fields read-only.</summary>
		MakeReadOnly,
		/// <summary>Make fields writable.</summary>
		MakeWritable,
		/// <summary>Make a field required.</summary>
		RequiredField,
		/// <summary>Send an e-mail.</summary>
		SendEmail,
		/// <summary>Set a field's value.</summary>
		SetValue,
		/// <summary>Add to a field's value.</summary>
		AddToValue,
		/// <summary>Set the fields of a document template.</summary>
		SetDocumentFields,
		/// <summary>Create an appointment.</summary>
		CreateAppointment,
		/// <summary>Apply an attribute field group.</summary>
		AttributeFieldGroup,
		/// <summary>Open a web page.</summary>
		WebNavigation,
		/// <summary>Run an expression.</summary>
		Expression,
		/// <summary>Run an expression that sets the context.</summary>
		EstablishContext
	}
}
