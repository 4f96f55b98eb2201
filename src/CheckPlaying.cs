/*
 * Drives one of two HUD panels from the game state held by MainScript, with the same component
 * serving both. A panel named "PanelIzq" shows lives and one marker per playable character. Any
 * other panel shows the sun count, the record and three sun slots. Awake creates the bomb-overlap
 * flag lists that SetBombOverLeft and SetBombOverRight write to, and Start then finds MainScript
 * on "/Camera" and captures base positions. Each Update in play mode either moves the panel to the
 * origin or parks it at y 1200, then compares cached values with MainScript and refreshes labels,
 * animations and layout only when something differs. While MainScript.cargandoPartida is 1 or 2,
 * both panels copy values without animating and advance that shared counter.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class CheckPlaying : MonoBehaviour {

	/// <summary>
	/// Set in Start from the "/Camera" object, and Update reads it with no null check, so a scene
	/// without it fails after the log message.
	/// </summary>
	private MainScript mainScript;
	public GameObject puntos;

	/// <summary>
	/// True only when the GameObject is named exactly "PanelIzq". It chooses which half of Update
	/// runs and which start positions Start records.
	/// </summary>
	private bool panelIzq;
	public GameObject botonPenguin;
	public GameObject botonRabbit;
	public GameObject botonTurtle;
	public GameObject botonEva;
	public GameObject labelVidas;
	public GameObject labelSoles;
	public GameObject labelRecord;
	public GameObject labelPuntos;
	
	public GameObject sol;
	public GameObject sol1;
	public GameObject sol2;
	public GameObject sol3;
	
	public Material materialConSol;
	public Material materialSinSol;

	/// <summary>
	/// The right panel's fields that start with "start" hold the local Y positions it restores when
	/// the map camera is showing.
	/// </summary>
	private float startRecordYPos;
	
	/// <summary>
	/// The last colour sent to labelRecord. It begins as an all-zero vector, so the first colour
	/// chosen always differs and is sent.
	/// </summary>
	private Vector4 color;
	private float startLabelSolYPos;
	private float startSolYPos;
	private float startYSoles;
	
	/// <summary>
	/// These hold the values last shown, and Update compares them with MainScript to decide when to
	/// redraw.
	/// </summary>
	int vidas;
	int soles;
	int record;
	/// <summary>
	/// Left-panel base positions, captured in Start. The character buttons are laid out from
	/// startXPos in steps of 90.
	/// </summary>
	float startYPos;
	float startXPos;
	float startVidasXPos;
	
	/// <summary>
	/// A private copy of the last player list, compared element by element with the current list
	/// each frame.
	/// </summary>
	private List<GameObject> _characters;
	
	public GameObject cameraM;
	public Mapa mapa;

	/// <summary>
	/// Each list has four slots, filled by Awake. A panel treats a bomb as over it when any slot of
	/// its own list is true.
	/// </summary>
	List<bool> listBombIndicatorsLeft;
	List<bool> listBombIndicatorsRight;
	/// <summary>
	/// The character buttons placed by the last layout, shown or hidden as one group.
	/// </summary>
	List<GameObject> listaMarcadores;

	/// <summary>
	/// localPosition is a struct, so the value has to be copied, changed and assigned back.
	/// </summary>
	private static void SetLocalX(Transform t, float x){
		Vector3 pos = t.localPosition;
		pos.x = x;
		t.localPosition = pos;
	}

	private static void SetLocalY(Transform t, float y){
		Vector3 pos = t.localPosition;
		pos.y = y;
		t.localPosition = pos;
	}

	public void Awake(){

		panelIzq = gameObject.name == "PanelIzq";

		listBombIndicatorsLeft = new List<bool>();
		listBombIndicatorsRight = new List<bool>();
		listaMarcadores = new List<GameObject>();

		for(int i=0; i<4; i++) 
			listBombIndicatorsLeft.Add(false);
		for(int i=0; i<4; i++) 
			listBombIndicatorsRight.Add(false);
	}

	/// <summary>
	/// The index must be 0 to 3, because the list has only the four slots Awake added.
	/// </summary>
	public void SetBombOverLeft(int index, bool val){
		listBombIndicatorsLeft[index] = val;
	}

	public void SetBombOverRight(int index, bool val){
		listBombIndicatorsRight[index] = val;
	}
	
	public void Start () {
		GameObject camera = GameObject.Find("/Camera");
		if(!camera){
			Debug.Log("No Camera found");
		}
		else{
			mainScript = (MainScript) camera.GetComponent(typeof(MainScript));
			if(!mainScript){
				Debug.Log ("No MainScript found");
			}
		}
		
		if(panelIzq)
		{
			startYPos = botonRabbit.transform.localPosition.y;
			startXPos = botonRabbit.transform.localPosition.x;
			startVidasXPos = labelVidas.transform.localPosition.x;
		}
		
		_characters = new List<GameObject>();
		
		vidas = mainScript.vidas;
		// Starting at -1 makes any non-negative count from MainScript differ, so the label is
		// written on the first normal frame.
		soles = -1;
		
		// Only the right panel records these. On the left panel they stay zero.
		if(!panelIzq){
			record = mainScript.record;
			startRecordYPos = labelRecord.transform.localPosition.y;
			startYSoles = sol1.transform.localPosition.y;
			startSolYPos = sol.transform.localPosition.y;
			startLabelSolYPos = labelSoles.transform.localPosition.y;
		}
	}
	
	/// <summary>
	/// Copies the elements so that _characters stays a separate list from whatever list GetPlayers
	/// hands back.
	/// </summary>
	public void SetCharacters(List<GameObject>	characters){
		_characters.Clear();
		foreach(GameObject character in characters){
			_characters.Add(character);
		}
	}

	public void Update () {

		// ExecuteInEditMode also runs Update in the editor, and this guard keeps all HUD logic to
		// play mode.
		if(Application.isPlaying){

			List<GameObject> players;
			
			// Shows the panel at the origin while the player has control and play is not paused.
			// The left panel also needs no victory for this branch. The map camera being active
			// with Options hidden shows the panel as well.
			if ( (mainScript.GetControl() && !mainScript.paused && (!panelIzq || !mainScript.GetVictoria())) 
			    || (cameraM.activeSelf && Options.Instance().isVisible == false)  ){
				SetLocalX(transform, 0);
				SetLocalY(transform, 0);
			}
			else if (panelIzq){
				// Otherwise the left panel is parked off-screen during the intro unless there is a
				// victory. After the intro it stays where it is only on a defeat with lives at
				// zero or above.
				if(mainScript.introRunning){
					if( !mainScript.GetVictoria()){
    					SetLocalY(transform, 1200);
    				}
				}
				else if(!mainScript.GetDerrota() || mainScript.vidas < 0){
					SetLocalY(transform, 1200);
				}
			}
			else{
				SetLocalY(transform, 1200);
			}
			
			
			
			if(panelIzq){
				// While a saved game is loading, lives are copied straight across with no
				// animation.
				if(mainScript.cargandoPartida > 0 && mainScript.cargandoPartida < 3){
					vidas = mainScript.vidas;
					mainScript.cargandoPartida = mainScript.cargandoPartida + 1;
					labelVidas.SendMessage("SetText", "x"+vidas);
				}
				else{
					if(vidas != mainScript.vidas){
						if(mainScript.vidas > vidas){
							labelVidas.animation.Play("subeVidas");
							// Divides the FX volume by 100, so 80 becomes 0.8.
							labelVidas.audio.volume = Preferences.GetFXVolume() / 100f;
							labelVidas.audio.Play();
						}
						else{
							labelVidas.animation.Play("bajaVidas");
						}
						vidas = mainScript.vidas;
						labelVidas.SendMessage("SetText", "x"+vidas);
				    }
					
					// On the map view, players come from the map's Mapa component, not from
					// MainScript.
					if(cameraM.activeSelf){
						players = ((Mapa)IslaBombaScript.mapa.GetComponent(typeof(Mapa))).GetPlayers();
					}
					else{
						players = mainScript.GetPlayers();
					}
		
					// An empty player list returns before marker visibility and layout are
					// touched.
					if(players.Count == 0)
						return;
	
	
					bool bombOver = false;
					foreach(bool indicador in listBombIndicatorsLeft){
						if(indicador){
							bombOver = true;
							break;
						}
					}
					// Marker visibility changes only while MainScript grants control; otherwise
					// the markers keep their last state.
					if( mainScript.GetControl() ){
						if(bombOver){
							foreach(GameObject marcador in listaMarcadores){
								((MarcadorPersonaje)marcador.GetComponent(typeof(MarcadorPersonaje))).Ocultar();
							}
							((MarcadorPersonaje)labelVidas.GetComponent(typeof(MarcadorPersonaje))).Ocultar();
						}
						else{
							foreach(GameObject marcador in listaMarcadores){
								((MarcadorPersonaje)marcador.GetComponent(typeof(MarcadorPersonaje))).Mostrar();
							}
							((MarcadorPersonaje)labelVidas.GetComponent(typeof(MarcadorPersonaje))).Mostrar();
						}
					}
					
	
					// The comparison is by position, so the same players in a different order also
					// count as a change and trigger a relayout.
					bool needsToUpdate = false;
					if(_characters.Count == players.Count){
						for(int i=0; i<players.Count; i++){
							if(players[i] != _characters[i]){
								SetCharacters(players);
								needsToUpdate = true;
								break;
							}
						}
					}
					else{
						SetCharacters(players);
						needsToUpdate = true;
					}
					
					if(!needsToUpdate)
						return;
	
					Debug.Log("The player list has changed");
						
					
					bool rabbit = false;
					bool penguin = false;
					bool turtle = false;
					bool eva = false;
					int personajes = 0;
					
					listaMarcadores.Clear();
					
					// Each recognised name takes the next slot, 90 units apart. A first "c" name
					// is the rabbit and a later one is eva. For example, players "p…", "c…", "t…"
					// put penguin at startXPos, rabbit at +90 and turtle at +180. Other names are
					// skipped.
					foreach(GameObject player in players){
						if(player.name.StartsWith("c")){
							if(!rabbit){
								rabbit = true;
								SetLocalX(botonRabbit.transform, startXPos + (personajes * 90));
								personajes++;
								listaMarcadores.Add(botonRabbit);
							}
							else{
								eva = true;
								SetLocalX(botonEva.transform, startXPos + (personajes * 90));
								personajes++;
								listaMarcadores.Add(botonEva);
							}
						}
						else if(player.name.StartsWith("p")){
							penguin = true;
							SetLocalX(botonPenguin.transform, startXPos + (personajes * 90));
							personajes++;
							listaMarcadores.Add(botonPenguin);
						}
						else if(player.name.StartsWith("t")){
							turtle = true;
							SetLocalX(botonTurtle.transform, startXPos + (personajes * 90));
							personajes++;
							listaMarcadores.Add(botonTurtle);
						}
					}
					
					// Puts the lives label after the last marker. With three characters it lands
					// at startVidasXPos + 180. With no recognised name it sits 90 units left of
					// its start.
					SetLocalX(labelVidas.transform, startVidasXPos + ( (personajes-1) * 90));
					
					// Buttons not used by any player are lifted 300 units above the row.
					if(rabbit){
						SetLocalY(botonRabbit.transform, startYPos);
					}
					else{
						SetLocalY(botonRabbit.transform, startYPos + 300);
					}
					
					if(penguin){
						SetLocalY(botonPenguin.transform, startYPos);
					}
					else{
						SetLocalY(botonPenguin.transform, startYPos + 300);
					}

					if(turtle){
						SetLocalY(botonTurtle.transform, startYPos);
					}
					else{
						SetLocalY(botonTurtle.transform, startYPos + 300);
					}
					
					if(eva){
						SetLocalY(botonEva.transform, startYPos);
					}
					else{
						SetLocalY(botonEva.transform, startYPos + 300);
					}
				}
			}
			else{
				
				if(mainScript.cargandoPartida > 0 && mainScript.cargandoPartida < 3){
					soles = mainScript.soles;
					labelSoles.SendMessage("SetText", "x"+soles);
					
					record = mainScript.record;
					Debug.Log("*************************");
					Debug.Log("*************************");
					Debug.Log("RECORD = " + record);
					Debug.Log("*************************");
					Debug.Log("*************************");
					// The format "0000000" pads to seven digits, so 4520 shows as "HI 0004520".
					labelRecord.SendMessage("SetText", "HI "+record.ToString("0000000"));
					mainScript.cargandoPartida = mainScript.cargandoPartida + 1;
				}
				else{
				
					if(mainScript.soles != soles){
					soles = mainScript.soles;
					labelSoles.SendMessage("SetText", "x"+soles);
					labelSoles.animation.Play();
					}

					bool bombOver = false;
					foreach(bool indicador in listBombIndicatorsRight){
						if(indicador){
							bombOver = true;
							break;
						}
					}
					// As on the left panel, marker visibility follows the bomb flags only while
					// control is granted.
					if( mainScript.GetControl() ){
						if(bombOver){
							sol1.GetComponent<MarcadorPersonaje>().Ocultar();
							sol2.GetComponent<MarcadorPersonaje>().Ocultar();
							sol3.GetComponent<MarcadorPersonaje>().Ocultar();
							labelPuntos.GetComponent<MarcadorPersonaje>().Ocultar();
						}
						else{
							sol1.GetComponent<MarcadorPersonaje>().Mostrar();
							sol2.GetComponent<MarcadorPersonaje>().Mostrar();
							sol3.GetComponent<MarcadorPersonaje>().Mostrar();
							labelPuntos.GetComponent<MarcadorPersonaje>().Mostrar();
						}
					}

					
					// The map view shows the record and sun counter and hides the three slots.
					// Gameplay does the opposite.
					if (cameraM.activeSelf && Options.Instance().isVisible == false){
						SetLocalY(labelRecord.transform, startRecordYPos);
						SetLocalY(sol.transform, startSolYPos);
						SetLocalY(labelSoles.transform, startLabelSolYPos);
						SetLocalY(sol1.transform, 1200);
						SetLocalY(sol2.transform, 1200);
						SetLocalY(sol3.transform, 1200);
					}
					else{
						SetLocalY(labelRecord.transform, 1200);
						SetLocalY(sol.transform, 1200);
						SetLocalY(labelSoles.transform, 1200);
						// On level 25 the three sun slots stay hidden as well.
						if(mainScript.level != 25){
							SetLocalY(sol1.transform, startYSoles);
							SetLocalY(sol2.transform, startYSoles);
							SetLocalY(sol3.transform, startYSoles);
							
							// Each component of the vector stands for one sun. A value below 0.5
							// shows the empty texture, and 0.5 or above shows the collected one.
							Vector3 ptSoles = mainScript.GetSoles();
							if(ptSoles.x < 0.5){
								sol1.renderer.material.mainTexture = materialSinSol.mainTexture;
							}
							else{
								sol1.renderer.material.mainTexture = materialConSol.mainTexture;
							}

							if(ptSoles.y < 0.5){
								sol2.renderer.material.mainTexture = materialSinSol.mainTexture;
							}
							else{
								sol2.renderer.material.mainTexture = materialConSol.mainTexture;
							}

							if(ptSoles.z < 0.5){
								sol3.renderer.material.mainTexture = materialSinSol.mainTexture;
							}
							else{
								sol3.renderer.material.mainTexture = materialConSol.mainTexture;
							}
						}
						else{
							SetLocalY(sol1.transform, 1200);
							SetLocalY(sol2.transform, 1200);
							SetLocalY(sol3.transform, 1200);
						}
						// Returning here means the record label and its colour are only updated
						// while the map view is showing.
						return;
					}

					// A new record is shown and handed to SavingSystem at once, so it is saved the
					// first frame it changes.
					if(mainScript.record != record){
						record = mainScript.record;
						labelRecord.SendMessage("SetText", "HI "+record.ToString("0000000"));
						SavingSystem.Instance().SaveRecord(record);
					}

					// Casts mainScript to IslaBombaScript. The record turns red when total points
					// equal it and grey otherwise.
					if(mainScript.versionFeria && ((IslaBombaScript)mainScript).GetPuntosTotales() == record){
						Vector4 col = new Vector4(1, 0, 0, 1);
						// Sends SetColor only when the colour changes, not on every frame.
						if(!col.Equals(color)){
							color = col;
							labelRecord.SendMessage("SetColor", color);
							Debug.Log ("Cambio Color Record, puntos totales = " + ((IslaBombaScript)mainScript).GetPuntosTotales() + ", record = " + record);
						}
					}
					else{
						Vector4 col = new Vector4(0.6f, 0.6f, 0.6f, 1);
						if(!col.Equals(color)){
							color = col;
							labelRecord.SendMessage("SetColor", color);
							Debug.Log ("Cambio Color Record, puntos totales = " + ((IslaBombaScript)mainScript).GetPuntosTotales() + ", record = " + record);
						}
					}
				}
			}
		}
	}
}
