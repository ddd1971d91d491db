using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Application.Navigation
{
	/// <summary>
	/// A bookmark (snapshot) as an application item.
	/// </summary>
	[Serializable]
	public class CVSnapshot : CVApplicationItem
	{
		private readonly SnapshotSetting snapshotSetting;

		/// <summary>The application item of the bookmark.</summary>
		public CVSnapshot(SnapshotSetting snapshotSetting)
		{
			if (snapshotSetting == null)
			{
				throw new ArgumentNullException("snapshotSetting");
			}
			this.snapshotSetting = snapshotSetting;
			ClassName = snapshotSetting.ClassName;
		}

		/// <summary>The bookmark.</summary>
		public SnapshotSetting SnapshotSetting
		{
			get { return snapshotSetting; }
		}

		/// <summary>The bookmark's name.</summary>
		public override string Name
		{
			get { return snapshotSetting.Name; }
			set { snapshotSetting.Name = value; }
		}

		/// <summary>The record id of the bookmarked sheet.</summary>
		public override long RecordId
		{
			get { return snapshotSetting.RecordId; }
			set { snapshotSetting.RecordId = value; }
		}

		/// <summary>True when both are the same bookmark: same name (case ignored) of the same sheet.</summary>
		public bool Matches(CVSnapshot other)
		{
			return other != null && other.RecordId == RecordId &&
				string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
