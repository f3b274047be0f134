using System;
using System.Linq;

namespace ValviNia.Languages
{
	/// <summary>
	/// Texts of the current language. It follows the language setting and raises Changed when the
	/// language changes.
	/// </summary>
	public class Localization : IDisposable
	{
		private static Settings _settings;
		private static LocalizationTable _table;

		public Localization(Settings settings, LocalizationTable table)
		{
			_settings = settings;
			_table = table;

			CurrentLanguage = _settings.Language;
			_settings.Changed += SettingsOnChanged;
		}

		public static Language CurrentLanguage { get; private set; }

		public static event Action<Language> Changed;

		/// <summary>
		/// Placeholders such as {0} are left in for the caller to format. None reads as English.
		/// </summary>
		public static string GetText(LocalizationItem item)
		{
			var row = _table.Rows.First(r => r.Item == item);

			switch (CurrentLanguage)
			{
				case Language.Ru:
					return row.Ru;
				case Language.Jp:
					return row.Jp;
				default:
					return row.En;
			}
		}

		public void Dispose()
		{
			_settings.Changed -= SettingsOnChanged;
		}

		/// <summary>
		/// Settings raises Changed for sound and music too, so only a new language is passed on.
		/// </summary>
		private static void SettingsOnChanged()
		{
			if (_settings.Language == CurrentLanguage)
				return;

			CurrentLanguage = _settings.Language;
			Changed?.Invoke(CurrentLanguage);
		}
	}
}
