// Stand-in for the Smart Localization asset's LanguageManager: keeps the language last chosen.
namespace SmartLocalization
{
	public class LanguageManager
	{
		private static LanguageManager instance;

		public static LanguageManager Instance
		{
			get { return instance ?? (instance = new LanguageManager()); }
		}

		public string LoadedLanguage { get; private set; }

		public void ChangeLanguage(string language)
		{
			LoadedLanguage = language;
		}
	}
}
