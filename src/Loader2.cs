/*
 * Boots the game in stages once the player preferences are ready. Start waits for Preferences,
 * applies them, sets frame rate and time scale, then runs LoadAll, which loads the menu level and
 * the first level additively, each after loading its asset bundle. LoadAll then may start the
 * animal preload coroutines and moves this object along x over 15 frames. The shared field i is
 * read by those coroutines and written by that loop.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Loader2 : MonoBehaviour
{
    [NonSerialized]
    static MainScript mainScript;
    /// <summary>
    /// Loop counter of LoadAll, also passed to the MainScript load calls; it ends at 16 after the
    /// loop.
    /// </summary>
    private int i;
    [NonSerialized]
    static Loader2 _i;
    [NonSerialized]
    static Loader2 _instance;

    /// <summary>
    /// Caches _i on the first call that finds it set, so this returns null until some Start has
    /// run, and later calls keep the first cached object.
    /// </summary>
    public static Loader2 Instance()
    {
        if (_instance == null)
        {
            _instance = _i;
        }
        return _instance;
    }

    private float startTime;
    public GameObject movieObject;

    public IEnumerator Start()
    {
        if (_i == null)
        {
            _i = this;
        }
        startTime = UnityEngine.Time.time;
        // Polls once per frame; nothing below runs until Preferences reports loaded.
        while (!Preferences.IsLoaded())
        {
            yield return null;
        }
        if (!Preferences.IsApplied())
        {
            Preferences.Apply();
            // Waits one frame after applying so the new settings take effect before loading
            // starts.
            yield return null;
        }
        if (UnityEngine.Screen.fullScreen)
        {
            UnityEngine.Screen.showCursor = false;
        }
        UnityEngine.Application.targetFrameRate = 60;
        UnityEngine.Vector3 position = transform.localPosition;
        position.x = 50000;
        transform.localPosition = position;
        // Resets time scale before loading, so the timed waits in LoadAll advance even if an
        // earlier scene paused time.
        UnityEngine.Time.timeScale = 1F;
        UnityEngine.Debug.Log("Pronto empezamos a cargar (TimeScale=" + UnityEngine.Time.timeScale + ")");
        StartCoroutine_Auto(LoadAll());
    }

    public IEnumerator LoadAll()
    {
        AsyncOperation loadasy;
        AsyncOperation loadup;
        float tinincarga;
        float tinmidcarga;
        float tmidcarga;
        tinincarga = UnityEngine.Time.realtimeSinceStartup;
        UnityEngine.Debug.Log(("*****************Tiempo antes de carga:" + tinincarga));
        // Each level's bundle is loaded before its additive level load is started.
        AssetBundle asset = AssetBundleSmartLoader.Instance().LoadBundle(AppConstants.NONE_BUNDLE, AppConstants.MENUMAIN_LEVEL);
        loadasy = Application.LoadLevelAdditiveAsync(AppConstants.MENUMAIN_LEVEL);
        yield return loadasy;
        Debug.Log(("LOADED: " + AppConstants.MENUMAIN_LEVEL));
        tinmidcarga = UnityEngine.Time.realtimeSinceStartup;
        AssetBundleSmartLoader.Instance().CleanDictionary(false);
        Debug.Log("LIBERAMOS MEMORIA CON UNLOAD");
        asset = AssetBundleSmartLoader.Instance().LoadBundle(AppConstants.NONE_BUNDLE, AppConstants.LEVEL1_LEVEL);
        loadup = Application.LoadLevelAdditiveAsync(AppConstants.LEVEL1_LEVEL);
        yield return loadup;
        Debug.Log(("LOADED: " + AppConstants.LEVEL1_LEVEL));
        tmidcarga = UnityEngine.Time.realtimeSinceStartup;
        asset = AssetBundleSmartLoader.Instance().LoadBundle(AppConstants.ONLYBOMBS_BUNDLE, AppConstants.ONLYBOMBS_LEVEL);
        Debug.Log("mainScript = GameObject.Find(CommonVars.PLATFORM CONTROLLER)");
        // Must follow the level loads above, since the preload coroutines below call into this
        // MainScript.
        mainScript = Manager.Instance().MainScript;
        Debug.Log(("Comprobando Preferences.playerPackPreference " + Preferences.playerPackPreference));
        switch (Preferences.playerPackPreference)
        {
            // Only this preference triggers preloading. Each coroutine runs its load call at once
            // with i, still 0 on a first run because the loop below has not set it yet.
            case "L1Entrenado":
                StartCoroutine_Auto(loadBomb());
                StartCoroutine_Auto(loadRabbit());
                StartCoroutine_Auto(loadPenguin());
                StartCoroutine_Auto(loadTurtle());
                break;
            case "L2Entrenado":
                break;
            case "L3Entrenado":
                break;
            case "L4Entrenado":
                break;
            case "L5Entrenado":
                break;
            default:
                Debug.Log("No hay precarga de animales en preferences");
                break;
        }

        for (i=1;(i <= 15);++i)
        {
            // A float yield only waits one frame, so this loop spans 15 frames.
            yield return 1F;
            UnityEngine.Vector3 position = transform.localPosition;
            // Steps x in multiples of 50000, for example i = 3 gives 150000.
            position.x = Mathf.Round(50000 * i);
            transform.localPosition = position;
            asset = AssetBundleSmartLoader.Instance().LoadBundle(AppConstants.ONLYBOMBS_BUNDLE, AppConstants.ONLYBOMBS_LEVEL);
        }
    }

    public void Update()
    {
        // Checked every frame, so holding the key repeats the deletes.
        if (Input.GetKey("r"))
        {
            ES2.Delete(SavingSystem.RECORD_FILE);
            ES2.Delete(SavingSystem.PROFILE_FILE + "1" + SavingSystem.PROFILE_EXTENSION);
            ES2.Delete(SavingSystem.PROFILE_FILE + "2" + SavingSystem.PROFILE_EXTENSION);
            ES2.Delete(SavingSystem.PROFILE_FILE + "3" + SavingSystem.PROFILE_EXTENSION);
        }
    }

    public IEnumerator loadBomb()
    {
        // Passes the current value of the shared counter rather than a value of its own.
        mainScript.LoadBomb(i);
        yield return null;
    }

    public IEnumerator loadPenguin()
    {
        mainScript.LoadPenguin(i);
        yield return null;
    }

    public IEnumerator loadRabbit()
    {
        mainScript.LoadRabbit(i);
        yield return null;
    }

    public IEnumerator loadTurtle()
    {
        mainScript.LoadTurtle(i);
        yield return null;
    }
}
