using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public partial class Mapa : MonoBehaviour
{
	/// <summary>
	/// Index into Casillas; CambiarCasilla and Teletransport keep it in step with casillaActual.
	/// </summary>
	public int idCasillaActual;

	Casilla casillaActual;

	GroundScript.TimeOfDay timeOfDay;

	public GameObject Aro;

	public ParticleSystem EfectoAro;

	public List<Casilla> Casillas;

	public List<Camino> Caminos;

	bool listo;

	bool pulsado;

	public AudioClip moveMenuSound;
	public AudioClip selectMenuSound;
	public AudioClip errorSound;
	public AudioClip lvlCompleted;

	MainScript mainScript;

	public PlayerMap conejoMapa;

	public PlayerMap tortugaMapa;

	public PlayerMap penguinMapa;

	List<PlayerMap> personajes;

	/// <summary>
	/// Per-animal weight matrices indexed by Casilla.id; float.MaxValue marks no direct path for
	/// that animal.
	/// </summary>
	List<List<float>> matrizPenguin;
	List<List<float>> matrizTurtle;
	List<List<float>> matrizRabbit;

	/// <summary>
	/// Symmetric Camino lookup by pair of Casilla ids; null where no Camino joins the two.
	/// </summary>
	List<List<Camino>> matrizCaminos;

	public GameObject cartel; //El cartel que aviso que es DEMO

	public Light luz;

	bool sinPulsar;

	float tiempoListo;
			
	public Mapa ()
	{
		timeOfDay = GroundScript.TimeOfDay.none;
		listo = true;
	}

	public virtual void CheckDemo ()
	{
		cartel.SendMessage ("CheckDemo");
	}

	/// <summary>
	/// Activation runs over every square before any completion, so every square is active by the
	/// time completaInmediata is called.
	/// </summary>
	public virtual void PartidaCargada ()
	{
		for (int i=0; i< Casillas.Count; i++) {
			if (Casillas [i].activa)
				Casillas [i].activaInmediata ();
		}

		for (int i=0; i< Casillas.Count; i++) {
			if (Casillas [i].completada)
				Casillas [i].completaInmediata ();
		}
	}

	/// <summary>
	/// Each Casilla.id is used as an index into Casillas and the matrices, so ids must equal list
	/// positions.
	/// </summary>
	public virtual void Start ()
	{	
		//Buscamos el mainscript
		GameObject camara = GameObject.Find ("/Camera");
		if (!camara)
			Debug.Log ("No Camera found");
		else {
			mainScript = (MainScript)camara.GetComponent (typeof(MainScript));
			if (!mainScript)
				Debug.Log ("No MainScript found");
		}
				
		personajes = new List<PlayerMap> ();
		personajes.Add (conejoMapa);
		personajes.Add (penguinMapa);
		personajes.Add (tortugaMapa);
	
		// Characters start on the first three squares in list order: rabbit on 0, penguin on 1,
		// turtle on 2. Needs at least three Casillas.
		for (int i=0; i<personajes.Count; i++) {
			personajes [i].transform.parent = null;
			personajes [i].SetCasilla (Casillas [i]);
			personajes [i].SetMapa ((Mapa)gameObject.GetComponent (typeof(Mapa)));
		}

		// Runs before the weight matrices exist; a path query made from here would see a null
		// matriz and get float.MaxValue.
		CambiarCasilla (idCasillaActual);

		//Creamos una matriz de pesos cada personaje y las iniciamos a max value
		matrizPenguin = crearMatriz ();
		matrizRabbit = crearMatriz ();
		matrizTurtle = crearMatriz ();

		iniciarPesos ();

		//Creamos la lista de caminos de las casillas seleccionadas
		iniciarCaminos ();
	}

	/// <summary>
	/// Builds an N x N matrix for N Casillas, every cell float.MaxValue, diagonal included.
	/// </summary>
	public virtual List<List<float>> crearMatriz ()
	{
		List<List<float>> m = new List<List<float>> ();
		for (int i=0; i<Casillas.Count; i++) {
			List<float> l = new List<float> ();
			for (int j=0; j<Casillas.Count; j++) {
				l.Add (float.MaxValue);
			}
			m.Add (l);
		}	
		return m;
	}

	public virtual void iniciarCaminos ()
	{
		//Iniciamos la matriz de caminos
		matrizCaminos = new List<List<Camino>> ();
		for (int i=0; i<Casillas.Count; i++) {
			List<Camino> l = new List<Camino> ();
			for (int j=0; j<Casillas.Count; j++) {
				l.Add (null);
			}
			matrizCaminos.Add (l);
		}

		// Writes both directions, so the path from A to B is found whichever end is listed first.
		foreach (Camino c in Caminos) {
			matrizCaminos [c.casillas [0].id] [c.casillas [1].id] = c;
			matrizCaminos [c.casillas [1].id] [c.casillas [0].id] = c;
		}
	}

	//Creamos los pesos para cada animal
	public virtual void iniciarPesos ()
	{
		iniciarPesos (PlayerMap.PlayerMapAnimal.Penguin, matrizPenguin);	
		iniciarPesos (PlayerMap.PlayerMapAnimal.Rabbit, matrizRabbit);	
		iniciarPesos (PlayerMap.PlayerMapAnimal.Turtle, matrizTurtle);	
	}

	//Creamos los pesos para el animal pasado como argumento
	public virtual void iniciarPesos (PlayerMap.PlayerMapAnimal animal, List<List<float>> matriz)
	{
		for (int i =0; i<matriz.Count; i++) {
			for (int j=0; j<matriz[i].Count; j++) {
				if (i != j) {
					if ((i == 7 && j == 9) || (i == 9 && j == 7))
						Debug.Log ("Hay camino de casilla 8 a casilla 10 = " + Casillas [i].HayCaminoACasilla (Casillas [j], animal));
					if (Casillas [i].HayCaminoACasilla (Casillas [j], animal)) {
						float peso = Camino.GetCamino (Casillas [i], Casillas [j]).Length ();
						if ((i == 7 && j == 9) || (i == 9 && j == 7))
							Debug.Log ("Peso del camino" + Camino.GetCamino (Casillas [i], Casillas [j]) + " = " + peso);
						matriz [i] [j] = peso;
						matriz [j] [i] = peso;
					}
				}
			}
		}				
	}

	//Solo si la casilla esta completada y todos los animales están quietos está listo
	public virtual bool GetListo ()
	{
		return listo && !pulsado;
	}

	

	public virtual void Listo ()
	{
		listo = true;
		pulsado = false;
		// A square just completed keeps the map waiting while it shows its completion.
		if (casillaActual.completada)
			tiempoListo = Time.time + casillaActual.esperaAlCompletar;
	}

	public virtual void NoListo ()
	{
		listo = false;
	}

	public virtual void Reset ()
	{
		pulsado = false;
		foreach (Casilla c in Casillas) {
			c.Reset ();
		}
		// The animals are shown again on their first squares and the ring goes to the first one.
		for (int i=0; i<personajes.Count; i++) {
			personajes [i].gameObject.SetActive (true);
			personajes [i].SetCasilla (Casillas [i]);
			personajes [i].Reset ();
			personajes [i].SetMapa (this);
		}
		Teletransport (0);
		Listo ();
	}

	public virtual void Update ()
	{
		// The light follows the time of day of the next level, dimmer on the boss square.
		timeOfDay = mainScript.GetDayArray () [mainScript.dayIndex % mainScript.GetDayArray ().Count];
		luz.intensity = (casillaActual.casillaBoss || timeOfDay == GroundScript.TimeOfDay.night) ? 0.3f : (timeOfDay == GroundScript.TimeOfDay.day) ? 1f : 0.6f;

		if (!GetListo () || mainScript.paused || Time.time < tiempoListo || !mainScript.cameraM.activeSelf)
			return;

		float h = IBInput.Instance ().GetHorizontal (1);
		float v = IBInput.Instance ().GetVertical (1);
		bool accion = IBInput.Instance ().GetAction (1);
		// One move or one press each time the controls are let go.
		if (!sinPulsar) {
			sinPulsar = Mathf.Abs (h) < 0.1f && Mathf.Abs (v) < 0.1f && !accion;
			return;
		}

		Casilla destino = null;
		if (h > 0.1f)
			destino = Elegir (casillaActual.right, casillaActual.rightAlternativo);
		else if (h < -0.1f)
			destino = Elegir (casillaActual.left, casillaActual.leftAlternativo);
		else if (v > 0.1f)
			destino = Elegir (casillaActual.up, casillaActual.upAlternativo);
		else if (v < -0.1f)
			destino = Elegir (casillaActual.down, casillaActual.downAlternativo);

		if (destino != null) {
			sinPulsar = false;
			if (destino.activa && mainScript.soles >= SolesNecesarios (destino)) {
				Sonido (moveMenuSound);
				CambiarCasilla (destino.id);
			} else
				Sonido (errorSound);
		} else if (accion) {
			sinPulsar = false;
			List<int> niveles = mainScript.fullVersion ? casillaActual.levels : (mainScript.versionFeria && mainScript.numeroJugadores == 1) ? casillaActual.levelsRapida : casillaActual.levelsDemo;
			if (niveles.Count == 0) {
				Sonido (errorSound);
				return;
			}
			pulsado = true;
			Sonido (selectMenuSound);
			mainScript.SetLevels (niveles);
			StartCoroutine (PlayFromMap ());
		}
	}

	// The square in that direction, or its alternative when that one is not open yet.
	public virtual Casilla Elegir (Casilla casilla, Casilla alternativo)
	{
		if ((casilla == null || !casilla.activa) && alternativo != null)
			return alternativo;
		return casilla;
	}

	public virtual int SolesNecesarios (Casilla casilla)
	{
		return (mainScript.versionFeria && mainScript.numeroJugadores == 1) ? casilla.solesNecesariosRapida : casilla.solesNecesarios;
	}

	public virtual void Sonido (AudioClip clip)
	{
		audio.clip = clip;
		audio.volume = Preferences.GetFXVolume () / 100f;
		audio.Play ();
	}

	public virtual Casilla GetCasillaActual ()
	{
		return casillaActual;
	}

	//Pasa las casillas
	public virtual float Dijkstra (Casilla c1, Casilla c2, PlayerMap.PlayerMapAnimal animal, List<Casilla> colaCamino)
	{
		float peso = float.MaxValue;
		switch (animal) {
		case PlayerMap.PlayerMapAnimal.Penguin:
			peso = Dijkstra (c1, c2, matrizPenguin, colaCamino);
			break;
		case PlayerMap.PlayerMapAnimal.Rabbit:
			peso = Dijkstra (c1, c2, matrizRabbit, colaCamino);
			break;
		case PlayerMap.PlayerMapAnimal.Turtle:
			peso = Dijkstra (c1, c2, matrizTurtle, colaCamino);
			break;
		}
		return peso;
	}

	public virtual void GetCamino (Casilla c1, Casilla c2, PlayerMap.PlayerMapAnimal animal, List<Casilla> colaCamino)
	{	
		Dijkstra (c1, c2, animal, colaCamino);
	}

	/// <summary>
	/// Used from a point on a Camino: searches from both ends and keeps the cheaper route; on a tie
	/// the second end wins.
	/// </summary>
	public virtual void GetCamino (Camino camino, Casilla c2, PlayerMap.PlayerMapAnimal animal, List<Casilla> colaCamino)
	{
		List<Casilla> caminoA = new List<Casilla> ();
		List<Casilla> caminoB = new List<Casilla> ();
		float pesoA = Dijkstra (camino.casillas [0], c2, animal, caminoA);
		float pesoB = Dijkstra (camino.casillas [1], c2, animal, caminoB);
		// Cleared after both searches, so passing caminoA or caminoB as colaCamino is not an
		// issue.
		colaCamino.Clear ();
		if (pesoA < pesoB) {
			foreach (Casilla c in caminoA) {
				colaCamino.Add (c);	
			}
		} else {
			foreach (Casilla c in caminoB) {
				colaCamino.Add (c);
			}	
		}
	}

	//Algoritmo Dijkstra
	public virtual float Dijkstra (Casilla c, Casilla c2, List<List<float>> matriz, List<Casilla> colaCamino)
	{
		// Weights above 1000 count as unreachable, so real path lengths must stay under 1000.
		if (matriz == null) {
			return float.MaxValue;
		}
		//Vector de peso de las casillas
		List<float> peso = new List<float> ();
		for (int i=0; i<Casillas.Count; i++) {
			peso.Add (float.MaxValue);
		}
		peso [c.id] = 0;
		//vector de casillas visitadas
		List<bool> visitado = new List<bool> ();
		for (int i=0; i<Casillas.Count; i++) {
			visitado.Add (false);
		}
		//Vector de camino
		List<int> previo = new List<int> ();
		for (int i=0; i<Casillas.Count; i++) {
			previo.Add (-1);
		}
		//Numero de pasos dados
		int pasos = 0;
		//Miramos las casillas disponibles
		for (int i = 0; i<matriz[c.id].Count; i++) {
			// Seeds only direct neighbours joined by an active Camino; other squares stay at
			// float.MaxValue.
			if (i != c.id && matrizCaminos [i] [c.id] != null && matrizCaminos [i] [c.id].activo) {
				peso [i] = matriz [c.id] [i];
			}
		}	
		visitado [c.id] = true;
		pasos++;
		while (pasos < visitado.Count) {
			float min = float.MaxValue;
			int indice = -1;
			for (int i=0; i<peso.Count; i++) {
				if (!visitado [i] && peso [i] < min) {
					indice = i;
					min = peso [i];
				}
			}
			//Recorremos el resto de casillas
			if (indice < 0) {
				colaCamino.Clear ();
				colaCamino.Add (c);
				//No hay camino posible, buscamos la casilla donde acaba el camino mas cerca de la casilla del objetivo
				if (peso [c2.id] < 1000)
					calcularCamino (c2.id, previo, colaCamino);
				else { 
					//Hay que buscar el camino mas cercano hasta la c2
					float minDistancia = float.MaxValue;
					int index = -1;
					for (int i=0; i<Casillas.Count; i++) {
						if (Casillas [i] != c2) {
							float distancia = Vector3.Distance (c2.transform.localPosition, Casillas [i].transform.localPosition);
							// Unreachable target: head for the reachable square nearest to it in
							// local space. Example: target at distance 5 but unreachable,
							// neighbour at 3 with weight 2 → route to the neighbour, returns 2.
							if (distancia < minDistancia && peso [i] < 1000) {
								minDistancia = distancia;
								index = i;
							}
						}
					}
					if (index >= 0) {
						calcularCamino (index, previo, colaCamino);
						return peso [index];
					}
				}
				return peso [c2.id];
			}
			visitado [indice] = true;
			foreach (Camino conexion in Casillas[indice].conexiones) {
				// The far end of the Camino seen from the square just settled.
				Casilla vecina = (conexion.casillas [0] != Casillas [indice]) ? conexion.casillas [0] : conexion.casillas [1];
				// Assumes every Camino in conexiones is also in Caminos; otherwise the lookup is
				// null.
				if (matrizCaminos [vecina.id] [indice].activo && peso [vecina.id] > peso [indice] + matriz [vecina.id] [indice]) {
					peso [vecina.id] = peso [indice] + matriz [vecina.id] [indice];
					previo [vecina.id] = indice;
				}
			}
		}		

		colaCamino.Clear ();
		colaCamino.Add (c);
		//No hay camino posible, buscamos la casilla donde acaba el camino mas cerca de la casilla del objetivo
		if (peso [c2.id] < 1000)
			calcularCamino (c2.id, previo, colaCamino);
		else { 
			//Hay que buscar el camino mas cercano hasta la c2
			float minDistancia = float.MaxValue;
			int index = -1;
			for (int i=0; i<Casillas.Count; i++) {
				if (Casillas [i] != c2) {
					float distancia = Vector3.Distance (c2.transform.localPosition, Casillas [i].transform.localPosition);
					if (distancia < minDistancia && peso [i] < 1000) {
						minDistancia = distancia;
						index = i;
					}
				}
			}
			if (index >= 0) {
				calcularCamino (index, previo, colaCamino);
				return peso [index];
			}
		}
		return peso [c2.id];
	}

	//Calcula el camino de las casillas recursivamente
	public virtual void calcularCamino (int idDestino, List<int> previo, List<Casilla> cola)
	{
		// Compares against -0.5 to test for the -1 sentinel.
		if (previo [idDestino] > -0.5f) {
			calcularCamino (previo [idDestino], previo, cola);
		}
		cola.Add (Casillas [idDestino]);
	}
	
	/// <summary>
	/// Stop and Clear before moving the ring so the old particles don't trail to the new square.
	/// </summary>
	public virtual void Teletransport (int id)
	{
		//El aro se reproduce con un playon o playonawake, se le lleva a la nueva casilla, se para y se le hace play
		EfectoAro.Stop ();
		EfectoAro.Clear ();
		idCasillaActual = id;
		casillaActual = Casillas [idCasillaActual];
		Aro.transform.localPosition = casillaActual.transform.localPosition;
		EfectoAro.Play ();
		//Los personajes se desplazan a la nueva casilla
		foreach (PlayerMap p in personajes) {
			p.Teletransport (casillaActual);		
		}

		//Si la casilla esta completada mostramos los soles, si no esta completada no los mostramos
		if (casillaActual.completada)
			mainScript.ShowSoles (casillaActual.levels [0], casillaActual.levels [1], casillaActual.levels [2]);
		else
			mainScript.HideSoles ();
	}

	public virtual void CambiarCasilla (int id)
	{
		EfectoAro.Stop ();
		EfectoAro.Clear ();
		idCasillaActual = id;
		casillaActual = Casillas [idCasillaActual];
		Aro.transform.localPosition = casillaActual.transform.localPosition;
		EfectoAro.Play ();

		foreach (PlayerMap p in personajes) {
			p.CambiarCasilla (casillaActual);
		}

		if (casillaActual.completada)
			mainScript.ShowSoles (casillaActual.levels [0], casillaActual.levels [1], casillaActual.levels [2]);
		else
			mainScript.HideSoles ();
	}

	/// <summary>
	/// Medals are shown only when the square has exactly three level values; the completada flag is
	/// set at the end, after the wait choice.
	/// </summary>
	public virtual void CasillaCompleted ()
	{
		//Comprueba si mostrar medallas
		//Muestra medallas
		if (casillaActual.levels.Count() == 3)
			mainScript.ShowSoles (casillaActual.levels [0], casillaActual.levels [1], casillaActual.levels [2]);		


		//Le marca como casilla completada siempre y cuando no lo este
		if (!casillaActual.completada) {
			Debug.Log (casillaActual + " va a ser marcada como completada");

			//Hay que comprobar si esta completada alguna de las rutas siguientes, por que si no esta habria que dar feedback de que no esta hecho del todo
			//Miramos la lista de las casillas que necesitan de esta
			bool cumpleRequisitos = false;
			// Waits if completing this square finishes every requirement of some other square,
			// because that square will animate open.
			foreach (Casilla c in Casillas) {
				if (c != casillaActual && c.casillasRequeridas.Contains(casillaActual)) {
					cumpleRequisitos = true;
					//miramos si se cumplen los requisitos
					foreach (Casilla c2 in c.casillasRequeridas) {
						// Non-short-circuit & is used, but both operands are plain bools with no
						// side effects.
						if (c2 != casillaActual & !c2.completada)
							cumpleRequisitos = false;
					}
					if (cumpleRequisitos)
						break;
				}
			}

			// Squares with id 3 and index 8 are hard-wired; this lookup assumes a /Misterios
			// object with a Misterio component.
			if (casillaActual.id == 3) { //casilla 4
				if (!Casillas [8].activa) { //la casilla 9 no está activa		
					Misterio m = (Misterio)GameObject.Find ("/Misterios").GetComponent (typeof(Misterio));
					if (m.GetMisterio (Casillas [8].idMisterio)) {
						cumpleRequisitos = true;	
					}
				}
			}

			//Si hemos entrado en algunos de los ifs anteriores hay que esperar hasta que se animen las cosas, si no, ponerse en listo
			if (cumpleRequisitos) {
				Debug.Log (casillaActual + " completada, toca esperar...");
				NoListo ();
				// The 2.5 s delay leaves time for the unlock animations before input is accepted
				// again.
				Invoke ("Listo", 2.5f);
			} else {
				Debug.Log (casillaActual + " completada, no toca esperar...");
				Listo ();	
			}
			casillaActual.Completada ();
			
		} else
			Listo ();
	}

	public virtual void SonidoCompletada ()
	{
		audio.clip = lvlCompleted;
		audio.volume = Preferences.GetFXVolume () / 100f;
		audio.Play ();
	}

	public virtual List<GameObject> GetPlayers ()
	{
		// With no animal combination listed, only the first character found on the square is
		// returned, checked penguin, turtle, rabbit.
		Camino.Animales animales = Camino.CheckAnimales (casillaActual);

		List<GameObject> res = new List<GameObject> ();
		switch (animales) {
		case Camino.Animales.T:
			res.Add (tortugaMapa.gameObject);
			break;
		case Camino.Animales.P:
			res.Add (penguinMapa.gameObject);
			break;
		case Camino.Animales.PT:
			res.Add (tortugaMapa.gameObject);
			res.Add (penguinMapa.gameObject);
			break;
		case Camino.Animales.C:
			res.Add (conejoMapa.gameObject);
			break;
		case Camino.Animales.CT:
			res.Add (conejoMapa.gameObject);
			res.Add (tortugaMapa.gameObject);
			break;
		case Camino.Animales.CP:
			res.Add (conejoMapa.gameObject);
			res.Add (penguinMapa.gameObject);
			break;
		case Camino.Animales.CPT:
			res.Add (conejoMapa.gameObject);
			res.Add (penguinMapa.gameObject);
			res.Add (tortugaMapa.gameObject);
			break;
		default:
			if (penguinMapa.GetCasilla () == casillaActual)
				res.Add (penguinMapa.gameObject);
			else if (tortugaMapa.GetCasilla () == casillaActual)
				res.Add (tortugaMapa.gameObject);
			else if (conejoMapa.GetCasilla () == casillaActual)
				res.Add (conejoMapa.gameObject);
			break;
		}

		return res;
	}

	public virtual IEnumerator PlayFromMap ()
	{
		// Waits until all three characters stop before starting a level.
		while (!conejoMapa.IsIdle () || !tortugaMapa.IsIdle () || !penguinMapa.IsIdle())
			yield return null;

		// Square 6 and level value 4 are fixed checks that pick the argument to PlayFromMap.
		if (casillaActual.levels.Contains (4) && Casillas [6].completada) {
			mainScript.PlayFromMap (true);
		} else {
			mainScript.PlayFromMap (false);
		}
	}
}
