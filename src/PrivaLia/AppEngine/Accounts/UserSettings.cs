using System;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// Everything the desktop keeps for a user: desktop settings, per-action settings, automatic
	/// commit and spell checking preferences.
	/// </summary>
	[Serializable]
	public class UserSettings
	{
		private UISettings uiSettings = new UISettings();
		private SerializableDictionary<string, ActionUserSetting> actionUserSettings = new SerializableDictionary<string, ActionUserSetting>();
		private AutoCommitSettings autoCommitSettings = new AutoCommitSettings();
		private SpellCheckSettings spellCheckSettings = new SpellCheckSettings();

		/// <summary>
		/// The desktop settings.
		/// </summary>
		public UISettings UISettings
		{
			get { return uiSettings; }
			set { uiSettings = value ?? new UISettings(); }
		}

		/// <summary>
		/// The per-action settings by action id.
		/// </summary>
		public SerializableDictionary<string, ActionUserSetting> ActionUserSettings
		{
			get { return actionUserSettings; }
			set { actionUserSettings = value ?? new SerializableDictionary<string, ActionUserSetting>(); }
		}

		/// <summary>
		/// The automatic commit preferences.
		/// </summary>
		public AutoCommitSettings AutoCommitSettings
		{
			get { return autoCommitSettings; }
			set { autoCommitSettings = value ?? new AutoCommitSettings(); }
		}

		/// <summary>
		/// The spell checking preferences.
		/// </summary>
		public SpellCheckSettings SpellCheckSettings
		{
			get { return spellCheckSettings; }
			set { spellCheckSettings = value ?? new SpellCheckSettings(); }
		}
	}
}
