/*
 * Holds display, quality, volume and language settings in one persistent object, stores them in
 * PlayerPrefs and pushes them to the engine. Start keeps the first instance in _i and destroys
 * later ones, then runs Load and Apply if their flags are unset. Load reads the keys in a fixed
 * order, and the first missing or unparsable one wipes PlayerPrefs and writes defaults through
 * ResetAndSave. Every static accessor goes through Instance(), which stays null until some
 * Preferences has run Start, so calls made earlier throw.
 */
using System;
using UnityEngine;

[Serializable]
public class Preferences : MonoBehaviour
{
	/// <summary>
	/// _i is set in Start; _instance copies it on the first Instance() call.
	/// </summary>
	[NonSerialized]
	private static Preferences _instance;

	[NonSerialized]
	private static Preferences _i;

	[NonSerialized]
	protected static bool DEFAULT_FULL_SCREEN = true;

	[NonSerialized]
	protected static bool DEFAULT_VSYNC = true;

	/// <summary>
	/// Volumes use a 0–100 scale; Apply divides music volume by 100 for the audio source, so 100
	/// gives 1.0.
	/// </summary>
	[NonSerialized]
	protected static int DEFAULT_MUSIC_VOLUME = 100;

	[NonSerialized]
	protected static int DEFAULT_FX_VOLUME = 100;

	/// <summary>
	/// Key names under which each setting is stored in PlayerPrefs.
	/// </summary>
	[NonSerialized]
	protected static string FULL_SCREEN = "FullScreen";

	[NonSerialized]
	protected static string VSYNC = "VSync";

	[NonSerialized]
	protected static string RESOLUTION = "Resolution";

	[NonSerialized]
	protected static string QUALITY_LEVEL = "QualityLevel";

	[NonSerialized]
	protected static string MUSIC_VOLUME = "MusicVolume";

	[NonSerialized]
	protected static string FX_VOLUME = "FXVolume";

	[NonSerialized]
	protected static string LANGUAGE = "Language";

	[NonSerialized]
	public static string playerPackPreference;

	/// <summary>
	/// Flags that let Start, Apply and ApplyVolumeSettings skip Load or Apply once they have
	/// already run.
	/// </summary>
	protected bool loaded;

	protected bool applied;

	protected bool fullScreen;

	protected bool vSync;

	protected Resolution resolution;

	protected int qualityLevel;

	protected int musicVolume;

	protected int fxVolume;

	protected Language language;

	public static Preferences Instance()
	{
		if (_instance == null)
		{
			_instance = _i;
		}
		return _instance;
	}

	public virtual void Awake()
	{
		// Keeps the object across scene loads; extra copies from later scenes are removed in
		// Start.
		UnityEngine.Object.DontDestroyOnLoad(transform.gameObject);
	}

	private static void SetLoaded(bool v)
	{
		Instance().loaded = true;
	}

	private static void SetApplied(bool v)
	{
		Instance().applied = true;
	}

	public static void SetFullScreen(bool v)
	{
		Instance().fullScreen = v;
	}

	public static bool GetFullScreen()
	{
		return Instance().fullScreen;
	}

	public static void SetVSync(bool v)
	{
		Instance().vSync = v;
	}

	public static bool GetVSync()
	{
		return Instance().vSync;
	}

	public static void SetResolution(Resolution r)
	{
		Instance().resolution = r;
	}

	public static Resolution GetResolution()
	{
		return Instance().resolution;
	}

	public static void SetQualityLevel(int l)
	{
		Instance().qualityLevel = l;
	}

	public static int GetQualityLevel()
	{
		return Instance().qualityLevel;
	}

	public static void SetMusicVolume(int v)
	{
		Instance().musicVolume = v;
	}

	public static int GetMusicVolume()
	{
		return Instance().musicVolume;
	}

	public static void SetFXVolume(int v)
	{
		Instance().fxVolume = v;
	}

	public static int GetFXVolume()
	{
		return Instance().fxVolume;
	}

	public static void SetLanguage(Language l)
	{
		Instance().language = l;
	}

	public static Language GetLanguage()
	{
		return Instance().language;
	}

	public virtual void Start()
	{
		if (_i == null)
		{
			_i = this;
		}
		else
		{
			// Destroy takes effect after the current frame, so the checks below still run, against
			// the first instance returned by Instance().
			UnityEngine.Object.Destroy(gameObject);
		}
		if (!IsLoaded())
		{
			Load();
		}
		if (!IsApplied())
		{
			Apply();
		}
	}

	public static bool IsLoaded()
	{
		return Instance().loaded;
	}

	public static bool IsApplied()
	{
		return Instance().applied;
	}

	public static Language getDefaultLanguage()
	{
		// Maps the system language to one of six Language values, for example German gives
		// Language.de; any language not listed gives en.
		if (UnityEngine.Application.systemLanguage != SystemLanguage.Spanish)
		{
			if (UnityEngine.Application.systemLanguage != SystemLanguage.French)
			{
				if (UnityEngine.Application.systemLanguage != SystemLanguage.Portuguese)
				{
					if (UnityEngine.Application.systemLanguage != SystemLanguage.German)
					{
						if (UnityEngine.Application.systemLanguage != SystemLanguage.Italian)
						{
							return Language.en;
						}
						return Language.it;
					}
					return Language.de;
				}
				return Language.pt;
			}
			return Language.fr;
		}
		return Language.es;
	}

	public static Resolution getDefaultResolution()
	{
		Resolution resolution = default(Resolution);
		// Takes the last entry of Screen.resolutions; an empty array throws here.
		Resolution largest = Screen.resolutions[Screen.resolutions.Length - 1];
		if (UnityEngine.Application.platform == RuntimePlatform.OSXPlayer || UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
		{
			// On macOS, an aspect ratio below 1.7 halves both sides: 2880x1800 (1.6) becomes
			// 1440x900, while 1920x1080 (about 1.78) is kept.
			if ((float)largest.width / largest.height < 1.7f)
			{
				resolution.width = largest.width / 2;
				resolution.height = largest.height / 2;
			}
			else
			{
				resolution = largest;
			}
		}
		else
		{
			resolution = largest;
		}
		return resolution;
	}

	public static void Load()
	{
		UnityEngine.Debug.Log("##### Idioma antes de empezar = " + LoadString(LANGUAGE));
		// Keys are read in order, and the first missing one resets everything and returns; later
		// keys need no reading because ResetAndSave writes defaults for all of them.
		if (PlayerPrefs.HasKey(FULL_SCREEN))
		{
			SetFullScreen(LoadBool(FULL_SCREEN));
		}
		else
		{
			ResetAndSave();
			return;
		}
		if (PlayerPrefs.HasKey(VSYNC))
		{
			SetVSync(LoadBool(VSYNC));
		}
		else
		{
			ResetAndSave();
			return;
		}
		if (PlayerPrefs.HasKey(RESOLUTION))
		{
			// Stored as "WIDTHxHEIGHT", for example "1920x1080" splits into 1920 and 1080. A value
			// with no "x" leaves parts[1] out of range, and that is caught below.
			string[] parts = LoadString(RESOLUTION).Split('x');
			try
			{
				// Convert.ToInt32 throws on non-numeric text, for example "abc", and that is
				// caught below.
				int width = Convert.ToInt32(parts[0]);
				int height = Convert.ToInt32(parts[1]);
				Resolution resolution = default(Resolution);
				resolution.width = width;
				resolution.height = height;
				SetResolution(resolution);
			}
			catch (Exception)
			{
				UnityEngine.Debug.Log("Problema al parsear la resolución almacenada en preferencias");
				ResetAndSave();
				return;
			}
		}
		else
		{
			ResetAndSave();
			return;
		}
		if (PlayerPrefs.HasKey(QUALITY_LEVEL))
		{
			// Integers are stored as floats by Save and rounded back here, for example 99.6
			// becomes 100.
			SetQualityLevel((int)Mathf.Round(LoadFloat(QUALITY_LEVEL)));
		}
		else
		{
			ResetAndSave();
			return;
		}
		if (PlayerPrefs.HasKey(MUSIC_VOLUME))
		{
			SetMusicVolume((int)Mathf.Round(LoadFloat(MUSIC_VOLUME)));
		}
		else
		{
			ResetAndSave();
			return;
		}
		if (PlayerPrefs.HasKey(FX_VOLUME))
		{
			SetFXVolume((int)Mathf.Round(LoadFloat(FX_VOLUME)));
		}
		else
		{
			ResetAndSave();
			return;
		}
		if (PlayerPrefs.HasKey(LANGUAGE))
		{
			try
			{
				SetLanguage(ParseLanguage(LoadString(LANGUAGE)));
			}
			catch (Exception)
			{
				UnityEngine.Debug.Log("Problema al parsear el idioma almacenado en preferencias");
				ResetAndSave();
				return;
			}
		}
		else
		{
			ResetAndSave();
			return;
		}
		// loaded is set here only when every key was read successfully.
		SetLoaded(true);
	}

	public static Language ParseLanguage(string s)
	{
		Language result;
		// The codes match what Save writes through Convert.ToString of the enum, so Language.de
		// stored as "de" reads back as de; any other text, including an empty string, gives en.
		if (s == "es")
		{
			UnityEngine.Debug.Log("****** Idioma parseado = " + s);
			result = Language.es;
		}
		else if (s == "fr")
		{
			UnityEngine.Debug.Log("****** Idioma parseado = " + s);
			result = Language.fr;
		}
		else if (s == "it")
		{
			UnityEngine.Debug.Log("****** Idioma parseado = " + s);
			result = Language.it;
		}
		else if (s == "de")
		{
			UnityEngine.Debug.Log("****** Idioma parseado = " + s);
			result = Language.de;
		}
		else if (s == "pt")
		{
			UnityEngine.Debug.Log("****** Idioma parseado = " + s);
			result = Language.pt;
		}
		else
		{
			UnityEngine.Debug.Log("****** Idioma parseado = " + s);
			result = Language.en;
		}
		return result;
	}

	public static void ResetAndSave()
	{
		// DeleteAll clears every PlayerPrefs key, not only the seven used here.
		PlayerPrefs.DeleteAll();
		Reset();
		Save();
		// Marking loaded stops Start and Apply from calling Load again.
		SetLoaded(true);
	}

	public static void Reset()
	{
		SetFullScreen(DEFAULT_FULL_SCREEN);
		SetVSync(DEFAULT_VSYNC);
		SetResolution(getDefaultResolution());
		// Picks the second-to-last quality level, for example index 4 when six levels are defined.
		SetQualityLevel(QualitySettings.names.Length - 2);
		SetMusicVolume(DEFAULT_MUSIC_VOLUME);
		SetFXVolume(DEFAULT_FX_VOLUME);
		SetLanguage(getDefaultLanguage());
	}

	public static void Save()
	{
		SaveBool(FULL_SCREEN, GetFullScreen());
		SaveBool(VSYNC, GetVSync());
		// Written as "WIDTHxHEIGHT", the format Load splits on 'x'.
		SaveString(RESOLUTION, GetResolution().width + "x" + GetResolution().height);
		SaveFloat(QUALITY_LEVEL, GetQualityLevel());
		SaveFloat(MUSIC_VOLUME, GetMusicVolume());
		SaveFloat(FX_VOLUME, GetFXVolume());
		SaveString(LANGUAGE, Convert.ToString(GetLanguage()));
	}

	public static void Apply()
	{
		// Load fills every field, or sets defaults through ResetAndSave, before anything is pushed
		// to the engine.
		if (!IsLoaded())
		{
			Load();
		}
		Screen.SetResolution(GetResolution().width, GetResolution().height, GetFullScreen());
		UnityEngine.Debug.Log("Resolution = " + GetResolution().width + ", " + GetResolution().height);
		UnityEngine.Debug.Log("Full Screen = " + GetFullScreen());
		// A vSyncCount of 1 waits for every vertical blank, and 0 turns syncing off.
		QualitySettings.vSyncCount = ((!GetVSync()) ? 0 : 1);
		UnityEngine.Debug.Log("VSync = " + GetVSync());
		QualitySettings.SetQualityLevel(GetQualityLevel());
		string[] names = QualitySettings.names;
		for (int i = 0; i < names.Length; i++)
		{
			UnityEngine.Debug.Log(names[i]);
		}
		UnityEngine.Debug.Log(GetQualityLevel());
		// The stored level is used as an index into QualitySettings.names, so a level outside 0 to
		// names.Length-1 throws here.
		UnityEngine.Debug.Log("Calidad = " + QualitySettings.names[GetQualityLevel()]);
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(Convert.ToString(GetLanguage()));
		// Music volume and language are copied to MainScript only when one exists; for example, 75
		// becomes a volume of 0.75.
		if (MainScript.Instance() != null)
		{
			MainScript.Instance().audio.volume = GetMusicVolume() / 100f;
			MainScript.Instance().language = GetLanguage();
		}
		// applied is set last, so if any step above throws it stays false and a later Start tries
		// again.
		SetApplied(true);
	}

	/// <summary>
	/// Applies the volume only and leaves the applied flag unchanged.
	/// </summary>
	public static void ApplyVolumeSettings()
	{
		if (!IsLoaded())
		{
			Load();
		}
		if (MainScript.Instance() != null)
		{
			MainScript.Instance().audio.volume = GetMusicVolume() / 100f;
		}
	}

	public static void ApplyLanguageSettings()
	{
		// Unlike ApplyVolumeSettings, this neither loads first nor checks for MainScript, so
		// settings must already be loaded and a MainScript must exist.
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(Convert.ToString(GetLanguage()));
		MainScript.Instance().language = GetLanguage();
	}

	public static void ApplyQualitySettings()
	{
		// SendMessage calls AplicarEfectos on each component of this GameObject that defines it;
		// with no receiver, Unity logs an error by default.
		Instance().gameObject.SendMessage("AplicarEfectos");
	}

	public static void SaveFloat(string _name, float _value)
	{
		PlayerPrefs.SetFloat(_name, _value);
	}

	public static float LoadFloat(string _name)
	{
		return PlayerPrefs.GetFloat(_name);
	}

	public static void SaveString(string _name, string _value)
	{
		PlayerPrefs.SetString(_name, _value);
	}

	public static string LoadString(string _name)
	{
		return PlayerPrefs.GetString(_name);
	}

	public static void SaveBool(string _name, bool _value)
	{
		// Booleans are stored as the integers 1 and 0.
		if (_value)
		{
			PlayerPrefs.SetInt(_name, 1);
		}
		else
		{
			PlayerPrefs.SetInt(_name, 0);
		}
	}

	public static bool LoadBool(string _name)
	{
		// Any value other than 1 reads as false, including the 0 that GetInt returns for a missing
		// key.
		return PlayerPrefs.GetInt(_name) == 1;
	}
}
