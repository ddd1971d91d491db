using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// An application object the server keeps (spec of a rule, report, view, ...).
	/// </summary>
	[Serializable]
	public class AppObject
	{
		private AppSpecification appSpecification;

		/// <summary>An object of the category.</summary>
		protected AppObject(AppSpecCategory category)
		{
			appSpecification = new AppSpecification(category);
		}

		/// <summary>The object's identification; never null.</summary>
		public AppSpecification AppSpecification
		{
			get { return appSpecification; }
			set { appSpecification = value ?? new AppSpecification(appSpecification.Category); }
		}

		/// <summary>The object's unique name (AppSpecification.ObjectName).</summary>
		public string AppObjectName
		{
			get { return appSpecification.ObjectName; }
			set { appSpecification.ObjectName = value; }
		}

		/// <summary>The object's name.</summary>
		public override string ToString()
		{
			return AppObjectName ?? string.Empty;
		}
	}
}
