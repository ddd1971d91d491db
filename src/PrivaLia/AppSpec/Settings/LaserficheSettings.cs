using System;

namespace PrivaLia.AppSpec.Settings
{
	public class LaserficheSettings : DocumentManagementSettings
	{
	}
}
