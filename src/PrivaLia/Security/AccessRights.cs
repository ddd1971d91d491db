using System;

namespace PrivaLia.Security
{
	/// <summary>
	/// What a user may do with an application object.
	/// </summary>
	[Serializable]
	public class AccessRights
	{
		private bool canRead;
		private bool canModify;
		private bool undefined;

		/// <summary>
		/// Creates rights that grant nothing.
		/// </summary>
		public AccessRights()
		{
		}

		/// <summary>
		/// Creates rights that grant reading and, optionally, changing.
		/// </summary>
		public AccessRights(bool canRead, bool canModify)
		{
			this.canRead = canRead;
			this.canModify = canModify;
		}

		/// <summary>
		/// Whether the user may see the object.
		/// </summary>
		public bool CanRead
		{
			get { return canRead; }
			set { canRead = value; }
		}

		/// <summary>
		/// Whether the user may change the object.
		/// </summary>
		public bool CanModify
		{
			get { return canModify; }
			set { canModify = value; }
		}

		/// <summary>
		/// True when no rights are recorded for the object (nothing is granted then).
		/// </summary>
		public bool Undefined
		{
			get { return undefined; }
			set { undefined = value; }
		}
	}
}
