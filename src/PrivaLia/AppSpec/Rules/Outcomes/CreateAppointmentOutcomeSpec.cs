using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Creates an appointment.
	/// </summary>
	[Serializable]
	public class CreateAppointmentOutcomeSpec : RuleOutcomeSpec
	{
	}
}
