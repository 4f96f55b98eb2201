/*
 * Saves and loads player progress with the ES2 storage library: one best-score record file plus up
 * to three profile slots. Each slot is a file named PROFILE_FILE + number + PROFILE_EXTENSION,
 * holding one tagged entry per field. SavePartida gathers live game state from MainScript, the map
 * and the Misterio component and writes it in a single call. LoadPartida reads a slot back into
 * the shared partida field, and Copy runs LoadPartida and then rewrites that same data into
 * another slot. Load and Copy are coroutines that spread their reads and writes across frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SavingSystem : MonoBehaviour {
	[System.NonSerialized]
	static SavingSystem _i;
	[System.NonSerialized]
	private static SavingSystem _instance;
	public Mapa mapa;
	public static string RECORD_FILE = "record.ibg";
	private static string MAIN_PASSWORD = "MAIN_PASSWORD_PLACEHOLDER";
	public static string PROFILE_FILE = "profile";
	public static string PROFILE_EXTENSION = ".ibg";
	private static string PROFILE1_PASSWORD = "PROFILE1_PASSWORD_PLACEHOLDER";
	private static string PROFILE2_PASSWORD = "PROFILE2_PASSWORD_PLACEHOLDER";
	private static string PROFILE3_PASSWORD = "PROFILE3_PASSWORD_PLACEHOLDER";
	/// <summary>
	/// Score returned by LoadRecord when no record file exists yet.
	/// </summary>
	private static int DEFAULT_RECORD = 10000;
	/// <summary>
	/// The tag strings are the keys inside each profile file, so changing one leaves existing saves
	/// unreadable under that field.
	/// </summary>
	private static string VIDAS_TAG = "vidas";
	private static string TIME_TAG = "dayIndex";
	private static string SOLES_TAG = "soles";
	private static string LEVEL_TAG = "level";
	private static string PUNTOS_TAG = "puntos";
	private static string MISTERIOS_TAG = "misterios";
	private static string CASILLA_TAG = "casillaActual";
	private static string LUNAS_TAG = "lunas";
	private static string VERSION_TAG = "version";
	private static string CASILLAS_COMPLETADAS_TAG = "casillascompletadas";
	private static string CASILLAS_ACTIVADAS_TAG = "casillasactivadas";
	
	[System.Serializable]
	public struct Partida {
		public int vidas;
		public int dayIndex;
		public List<bool> soles;
		public int level;
		public List<int> misRecords;
		public List<bool> misterios;
		public int casillaActual;
		public List<bool> lunas;
		public string version;
		public List<bool> casillasCompletadas;
		public List<bool> casillasActivadas;
	}
	
	/// <summary>
	/// Filled only by LoadPartida; Copy reads it right after loading.
	/// </summary>
	private Partida partida;
	public virtual void Awake() {
		// Only the first instance to wake registers itself. Later instances never replace it.
		if(_i==null)
			_i = this;
	}
	
	public static SavingSystem Instance() {
		if(_instance == null)
			_instance = _i;		
		return _instance;
	}
	
	public virtual void Start () {
		
	}
	
	public virtual void SaveRecord(int record) {
		ES2.Save(record, RECORD_FILE + "?encrypt=true&password=" + MAIN_PASSWORD);
	}
	
	public virtual int LoadRecord() {
		int record = DEFAULT_RECORD;
		if(ES2.Exists(RECORD_FILE)) {
			// The existence check uses the bare file name, while the load passes the same
			// encryption password that SaveRecord used.
			record = ES2.Load<int>(RECORD_FILE + "?encrypt=true&password=" + MAIN_PASSWORD);
			Debug.Log("Record cargado #####################");
		}
		return record;
	}
	
	public virtual bool IsProfileUsed(int profileNumber) {
		// True whenever the slot file exists, whatever tags it holds.
		return ES2.Exists(PROFILE_FILE + profileNumber + PROFILE_EXTENSION);
	}
	
	public virtual Partida GetPartida() {
		return partida;
	}
	
	public virtual IEnumerator DeletePartida(int profileNumber) {
		ES2.Delete(PROFILE_FILE + profileNumber + PROFILE_EXTENSION);
		// Deletion happens right away; the coroutine ends on its first step.
		yield break;
	}
	
	public virtual IEnumerator Copy(int origen, int destino) {
		Debug.Log("--------------------------------------");
		Debug.Log ("Empezando copia...");
		// Waits until every field of the source slot is in partida before any write starts.
		yield return StartCoroutine(LoadPartida(origen));
		Debug.Log("partida cargada con soles = " + GetPartida().soles.Count());
		string pass = null;
		string file = null;
		// The destination password must be chosen the same way as in LoadPartida and SavePartida,
		// or the copied slot cannot be read back.
		switch(destino) {
		case 1:
			pass = PROFILE1_PASSWORD;
			break;
		case 2:
			pass = PROFILE2_PASSWORD;
			break;
		case 3:
			pass = PROFILE3_PASSWORD;
			break;
		}
		file = PROFILE_FILE + destino + PROFILE_EXTENSION;
		// Each tag is encrypted with the slot password followed by MAIN_PASSWORD. For destino 2
		// this writes profile2.ibg with PROFILE2_PASSWORD + MAIN_PASSWORD.
		ES2.Save(GetPartida().vidas, file + "?tag=" + VIDAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().dayIndex, file + "?tag=" + TIME_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().soles, file + "?tag=" + SOLES_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().level, file + "?tag=" + LEVEL_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().misRecords, file + "?tag=" + PUNTOS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().misterios, file + "?tag=" + MISTERIOS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().casillaActual, file + "?tag=" + CASILLA_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().lunas, file + "?tag=" + LUNAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		// Version is stored without encryption, matching how LoadPartida reads it.
		ES2.Save(GetPartida().version, file + "?tag=" + VERSION_TAG);
		yield return null;
		ES2.Save(GetPartida().casillasCompletadas, file + "?tag=" + CASILLAS_COMPLETADAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		ES2.Save(GetPartida().casillasActivadas, file + "?tag=" + CASILLAS_ACTIVADAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		Debug.Log("Partida " + origen + " copiada en casilla " + destino);
		Debug.Log("--------------------------------------");
	}
	
	public virtual IEnumerator LoadPartida(int profileNumber) {
		string pass = null;
		string file = null;
		// Slot 4 is never loaded, so partida keeps whatever it held before.
		if(profileNumber == 4) yield break;
		// For a number outside 1–3, pass stays null. String concatenation treats null as empty, so
		// the password becomes MAIN_PASSWORD alone.
		switch(profileNumber) {
		case 1:
			pass = PROFILE1_PASSWORD;
			break;
		case 2:
			pass = PROFILE2_PASSWORD;
			break;
		case 3:
			pass = PROFILE3_PASSWORD;
			break;
		}
		file = PROFILE_FILE + profileNumber + PROFILE_EXTENSION;
		// Each read yields a frame before the next. The tags and passwords must match the strings
		// SavePartida builds.
		partida.vidas = ES2.Load<int>(file + "?tag=" + VIDAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.dayIndex = ES2.Load<int>(file + "?tag=" + TIME_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.soles = ES2.LoadList<bool>(file + "?tag=" + SOLES_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.level = ES2.Load<int>(file + "?tag=" + LEVEL_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.misRecords = ES2.LoadList<int>(file + "?tag=" + PUNTOS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.misterios = ES2.LoadList<bool>(file + "?tag=" + MISTERIOS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.casillaActual = ES2.Load<int>(file + "?tag=" + CASILLA_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.lunas = ES2.LoadList<bool>(file + "?tag=" + LUNAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		// Read without a password because the version tag is written unencrypted.
		partida.version = ES2.Load<string>(file + "?tag=" + VERSION_TAG);
		yield return null;
		partida.casillasCompletadas = ES2.LoadList<bool>(file + "?tag=" + CASILLAS_COMPLETADAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		yield return null;
		partida.casillasActivadas = ES2.LoadList<bool>(file + "?tag=" + CASILLAS_ACTIVADAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
	}
	
	public virtual void SavePartida(int profileNumber) {
		// Slot 4 is never written, mirroring LoadPartida.
		if(profileNumber == 4) return;
		string pass = null;
		string file = null;		
		MainScript mainScript = MainScript.Instance();
		int vidas = mainScript.vidas;
		int dayIndex = mainScript.dayIndex;
		int level = mainScript.level;
		int casillaActual = mapa.idCasillaActual;
		// Always stores a one-element list holding false, not any game value.
		List<bool> lunas = new List<bool>(new bool[1]);
		string version = mainScript.version;
		
		List<bool> casillasCompletadas = new List<bool>();
		List<bool> casillasActivadas = new List<bool>();
		// Both lists follow the enumeration order of mapa.Casillas, so index i refers to the same
		// casilla in each list. Loading them back depends on that order staying the same.
		foreach(Casilla item in mapa.Casillas) {
			casillasCompletadas.Add(item.completada);
			casillasActivadas.Add(item.activa);
		}
		// Looks up the component on the root-level GameObject named "Misterios".
		Misterio misterio = (Misterio)GameObject.Find("/Misterios").GetComponent(typeof(Misterio));
		switch(profileNumber) {
		case 1:
			pass = PROFILE1_PASSWORD;
			break;
		case 2:
			pass = PROFILE2_PASSWORD;
			break;
		case 3:
			pass = PROFILE3_PASSWORD;
			break;
		}
		file = PROFILE_FILE + profileNumber + PROFILE_EXTENSION;
		// Unlike Copy and LoadPartida, every write here happens in the same frame.
		ES2.Save(vidas, file + "?tag=" + VIDAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(dayIndex, file + "?tag=" + TIME_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(mainScript.solCogido, file + "?tag=" + SOLES_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(level, file + "?tag=" + LEVEL_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(mainScript.misRecords, file + "?tag=" + PUNTOS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(misterio.GetMisterios(), file + "?tag=" + MISTERIOS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(casillaActual, file + "?tag=" + CASILLA_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(lunas, file + "?tag=" + LUNAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(version, file + "?tag=" + VERSION_TAG);
		ES2.Save(casillasCompletadas, file + "?tag=" + CASILLAS_COMPLETADAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		ES2.Save(casillasActivadas, file + "?tag=" + CASILLAS_ACTIVADAS_TAG + "&encrypt=true&password=" + pass + MAIN_PASSWORD);
		Debug.Log("Game Saved");
	}
}
