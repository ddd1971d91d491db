using System;
using PrivaLia.AppSpec;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// Asked by the rules engine before it changes an application object that must be checked out
	/// first; true lets the change go on (after the object was checked out).
	/// </summary>
	public delegate bool ConfirmObjectCheckedOutHandler(AppObject appObject);
}
