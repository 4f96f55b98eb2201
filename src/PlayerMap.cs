/*
 * Moves one animal token across a map of tiles (Casilla) joined by paths (Camino), using a
 * per-frame state machine. CambiarCasilla or Teletransport asks Mapa.GetCamino to fill colaCamino
 * with the tiles to visit. Update then walks each Camino segment by moving delta toward one end,
 * and takes the next pair from the queue until nothing is left and the state returns to Idle.
 * Turns are animated before walking, trigger hits start an animal-specific jump, and SetCasilla
 * sets the resting height. Awake must run first, then SetMapa, because Update does nothing in the
 * None state.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMap : MonoBehaviour 
{
	//Componentes
	Mapa mapa;

	//Comportamiento
	[System.Serializable]
	public enum PlayerMapAnimal
	{
		Rabbit,
		Penguin,
		Turtle
	}

	[System.Serializable]
	private enum PlayerMapState
	{
		None,
		Idle,
		AndandoCamino,
		Saltando
	}

	PlayerMapState state;
	PlayerMapAnimal animal;
	
	/// <summary>
	/// casilla is the tile the token stands on or last reached; casillaSeleccionada is the last
	/// tile asked for, which the token faces once its queue runs out.
	/// </summary>
	Casilla casilla, casillaSeleccionada;

	Quaternion rotationTarget;
	float rotationTargetF;
	float rotationStartTime;
	/// <summary>
	/// rotationLength is an angle in degrees from Quaternion.Angle and divides elapsed time in
	/// Update, so a zero angle only happens when no turn is running.
	/// </summary>
	float rotationLength;

	Vector2 pos2Target;
	/// <summary>
	/// A pos2Length of -1 means "don't slide"; Idle only moves toward pos2Target (world x,z) while
	/// it is positive.
	/// </summary>
	float pos2Length;

	public AnimationClip idle;
	public AnimationClip walk;
	public AnimationClip jump;
	public float speed = 0.5f;

	Casilla casillaOrigen;
	Casilla casillaDestino;
	Camino camino;
	float walkStartTime;
	/// <summary>
	/// distance is the Camino length, and delta is the position along it from 0 to 1. deltaOffset
	/// is the step sign taken from the z of GetCaminoCoords, so a negative value walks from 1
	/// toward 0.
	/// </summary>
	float distance;
	float delta;
	float deltaOffset = 1.0f;
	/// <summary>
	/// While girando is true, Update only turns the token and does not advance along the path.
	/// </summary>
	bool girando = false;
	/// <summary>
	/// After a step starts, colaCamino[0] is the current destination and colaCamino[1] the next
	/// one.
	/// </summary>
	public System.Collections.Generic.List<Casilla> colaCamino;
	

	Quaternion rotInicial;

	float timeStartJump;
	/// <summary>
	/// startYPos is the ground height that the jump arcs are measured from.
	/// </summary>
	float startYPos;

	/// <summary>
	/// Puts the token back on casilla's x and z with its starting rotation and no path. The state
	/// is left as None, so SetMapa must be called again before Update acts. colaCamino must already
	/// exist, which means Awake has run.
	/// </summary>
	public virtual void Reset()
	{
		state = PlayerMapState.None;
		transform.rotation = rotInicial;
		rotationTarget = rotInicial;
		rotationTargetF = 0.0f;
		casillaOrigen = null;
		casillaDestino = null;
		camino = null;
		distance = 0.0f;
		delta = 0.0f;
		deltaOffset = 1.0f;
		girando = false;
		colaCamino.Clear();
		
		//Cambiamos posición en objeto
		transform.position = new Vector3(casilla.transform.position.x, transform.position.y, transform.position.z);
		transform.position = new Vector3(transform.position.x, transform.position.y, casilla.transform.position.z);
	}

	public virtual void Teletransport(Casilla c)
	{
		casillaSeleccionada = c;
		mapa.GetCamino(casilla, c, this.animal, this.colaCamino);	
		state = PlayerMapState.Idle;
		
		// A real move needs at least two entries whose first step is neither a repeat nor the
		// current tile. Otherwise the token is placed straight on c.
		if(colaCamino.Count > 1 && colaCamino[0] != colaCamino[1] && colaCamino[1] != casilla)
		{
			casillaOrigen = colaCamino[colaCamino.Count-2];
			casillaDestino = colaCamino[colaCamino.Count-1];
			camino = Camino.GetCamino(casillaOrigen, casillaDestino);
			
			Debug.Log("Teletransportando a " + this.gameObject.name + ", últimas 2 casilas = (" + casillaOrigen.gameObject.name + ", " + casillaDestino.gameObject.name + ")");
			
			//Situamos al jugador en el punto del camino donde se encuentre
			Vector3 nuevaPos = camino.GetCaminoCoords(colaCamino[colaCamino.Count - 2], colaCamino[colaCamino.Count - 1], 1.0f, this.animal);
			ChangePos2(new Vector2(nuevaPos.x, nuevaPos.y));
			if(nuevaPos.z > 0)
				this.delta = 1.0f;
			else
				this.delta = 0.0f;
			nuevaPos = camino.GetCaminoCoords(casillaOrigen, casillaDestino, this.delta, this.animal);
			transform.position = new Vector3(nuevaPos.x, transform.position.y, transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y, nuevaPos.y);
			SetCasilla(casillaDestino);
		}
		else
		{
			SetCasilla(c);
		}
		// The queue is cleared so that Update does not go on walking the path that was just
		// skipped.
		colaCamino.Clear();
		if(this.casilla == c)
			MirarAlFrente();
		else
			MirarACasilla(c);
	}
	
	//Funciones básicas	
	public virtual void Awake () 
	{
		// The animal is fixed here from the object name, and the starting rotation and height are
		// recorded for Reset and for the jumps.
		animal = GetAnimal();
		state = PlayerMapState.None;
		rotInicial = transform.rotation;
		rotationTarget = rotInicial;
		colaCamino = new System.Collections.Generic.List<Casilla>();
		startYPos = transform.position.y;

	}
	
	public virtual void SetMapa(Mapa m)
	{
		mapa = m;
		state = PlayerMapState.Idle;
	}
	
	public virtual bool IsIdle()
	{
		return this.state == PlayerMapState.Idle;
	}

	/// <summary>
	/// Starts a turn from the current rotation; Idle in Update uses rotationStartTime and
	/// rotationLength to ease toward the target.
	/// </summary>
	public virtual void ChangeRotation(Quaternion rot)
	{
		this.rotationTarget = rot;
		this.rotationLength = Quaternion.Angle(transform.rotation, this.rotationTarget);
		this.rotationStartTime = Time.time;
	}

	/// <summary>
	/// Starts walking from c1 to c2 on the path that fits this animal. A jump already running keeps
	/// its state, and Update switches it back to walking when the jump ends.
	/// </summary>
	public virtual void AndarACasilla(Casilla c1, Casilla c2)
	{
		casillaOrigen = c1;
		casillaDestino = c2;
		
		camino = Camino.GetCamino(casillaOrigen, casillaDestino, animal);		
		
		if(state != PlayerMapState.Saltando)
			state = PlayerMapState.AndandoCamino;
	}		

	/// <summary>
	/// Changes direction in the middle of the current Camino without resetting delta: whichever end
	/// is not c becomes the origin.
	/// </summary>
	public virtual void AndarACasilla(Casilla c)
	{
		if(this.camino.casillas[0] != c)
			this.casillaOrigen = this.camino.casillas[0];
		else
			this.casillaOrigen = this.camino.casillas[1];
		
		this.casillaDestino = c;
		
		if(state != PlayerMapState.Saltando)
			state = PlayerMapState.AndandoCamino;		
	}		
	/// <summary>
	/// In Idle a new path is planned from the current tile. While walking or jumping it is planned
	/// from the current Camino, so the token can turn around mid-segment.
	/// </summary>
	public virtual void CambiarCasilla(Casilla c)
	{
		casillaSeleccionada = c;
		switch(state)
		{
		case PlayerMapState.Idle:
			this.mapa.GetCamino(casilla, c, animal, colaCamino);
			if(colaCamino.Count > 1 && colaCamino[0] != colaCamino[1] && colaCamino[1] != casilla)
			{
				
				AndarACasilla(colaCamino[0], colaCamino[1]);
				// The first entry is dropped, which leaves the segment's destination at index 0.
				colaCamino.RemoveAt(0);
				this.distance = this.camino.Length();
				// Start just inside the end the walk leaves from: delta 0.005 going forward or
				// 0.995 going backward. These stay within the 0.002/0.998 stop margins that Update
				// checks.
				if(this.camino.GetCaminoCoords(casillaOrigen, casillaDestino, 0.0f, animal).z > 0)
				{
					this.delta = 0.005f;
					this.deltaOffset = 1.0f;
				}
				else
				{
					this.delta = 0.995f;
					this.deltaOffset = -1.0f;
				}
			}
			else
			{
				if(this.casilla == c)
					MirarAlFrente();
				else
					MirarACasilla(c);
			}
			break;
		case PlayerMapState.AndandoCamino:
		case PlayerMapState.Saltando:
			this.mapa.GetCamino(camino, c, this.animal, colaCamino);
			if(colaCamino.Count > 0)
			{
				Debug.Log("Hay camino del camino " + camino.name + " a la casilla " + c.name + " para un " + this.animal);
				// delta is kept, so only the direction and the distance are updated for the
				// segment being redirected.
				AndarACasilla(this.colaCamino[0]);
				this.distance = this.camino.Length();
				if(this.camino.GetCaminoCoords(casillaOrigen, casillaDestino, 0.0f, animal).z > 0)
					this.deltaOffset = 1.0f;
				else
					this.deltaOffset = -1.0f;

				Debug.Log("Distancia a " + casillaDestino + " = "+distance);
			}
			else
				Debug.Log("No Hay camino de la casilla " + camino.name + " a la casilla " + c.name + " para un " + this.animal);

			break;
		}
	}
	
	public virtual void Update () 
	{
		float t;
		switch (state) 
		{
		case PlayerMapState.Idle:
			// Turning in Idle eases from the present rotation each frame. t grows at 15 per second
			// and is divided by the remaining angle and the slide distance, so the token also
			// slides toward pos2Target while it turns.
			if(Quaternion.Angle(transform.rotation, rotationTarget) > 3.0f) //si estamos muy girados
			{
				t = (Time.time - rotationStartTime) * 15;
				float tAngle = t / rotationLength;
				float tMov = t / pos2Length;			//nos movemos mientras giramos

				//Giramos al personaje
				transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, tAngle);

				//Nos movemos
				if(pos2Length > 0)
				{
					Vector2 pos2 = Vector2.Lerp(new Vector2(transform.position.x, transform.position.z), pos2Target, tMov);
					transform.position = new Vector3(pos2.x, transform.position.y, pos2.y);
				}
				//Ponemos animación de idle
				this.animation.CrossFade(idle.name);
				if(this.animal == PlayerMapAnimal.Penguin)
					this.animation[walk.name].speed = 1.0f;
			}
			else	//Si estamos bien girados
			{
				// Once the token faces within 3 degrees, the slide stops by setting pos2Length to
				// -1, even if the target was not reached.
				pos2Length = -1;
				
				//Ponemos animación de idle
				this.animation.CrossFade(idle.name);
			}
			break;
		case PlayerMapState.AndandoCamino:
		case PlayerMapState.Saltando:
			if(this.state == PlayerMapState.Saltando)
				switch(this.animal)
			{
			case PlayerMapAnimal.Rabbit:
				this.animation.CrossFade(jump.name);
				
				float time = Time.time - timeStartJump;
				
				if(time <= 1.0f)
				{
					// The rabbit arc rises to 2 units at 0.5 s. The curve is positive only for
					// |time-0.5| below about 0.42, so the token is off the ground from about 0.08
					// s to 0.92 s. After 1 s it goes back to walking at startYPos.
					transform.position = new Vector3(transform.position.x, startYPos + Mathf.Clamp(-Mathf.Pow((time - 0.5f)*3.33f,2) + 2, 0, 2), transform.position.z);
				}
				else
				{
					this.state = PlayerMapState.AndandoCamino;
					transform.position = new Vector3(transform.position.x, startYPos, transform.position.z);
				}
				break;
			case PlayerMapAnimal.Penguin:
				this.animation.CrossFade(jump.name);

				time = Time.time - timeStartJump;

				// The penguin stops moving for the first half second of its jump, because the
				// return skips the rest of Update.
				if(time <= 0.5f)
				{
					return;
				}
				else
				{
					this.state = PlayerMapState.AndandoCamino;
				}
				break;
			case PlayerMapAnimal.Turtle:
				this.animation.CrossFade(jump.name);
				
				time = Time.time - timeStartJump;
				
				if(time <= 1.0f)
				{
					// The turtle dips below the ground instead of rising, reaching 0.5 units down
					// at 0.5 s. For example, at time 0 the dip is 0.5 - 0.49 = 0.01.
					transform.position = new Vector3(transform.position.x, startYPos - Mathf.Clamp(-Mathf.Pow((time - 0.5f)*1.4f,2) + 0.5f, 0, 0.5f), transform.position.z);
				}
				else
				{
					this.state = PlayerMapState.AndandoCamino;
					transform.position = new Vector3(transform.position.x, startYPos, transform.position.z);
				}
				break;
			}
			else
				this.animation.CrossFade(walk.name);
			
			
			if(this.girando)
			{
				t = Time.time - rotationStartTime;
				//Si dejamos de querer girar después de un tiempo dejamos de andar
				if(Quaternion.Angle(transform.rotation, rotationTarget) > 3.0f * t)
				{
					t *= 250;

					float tAngle = t / rotationLength;

					//Giramos al personaje
					transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, tAngle);
					if(this.animal == PlayerMapAnimal.Penguin)
						this.animation[walk.name].speed = 1.0f;

					//DESTINO X SEGUNDOS
					if(Time.time - rotationStartTime > 5.0f)
					{
						this.transform.rotation = rotationTarget;
						this.girando = false;
					}
					return;
				}
				else
					this.girando = false;
			}
			
			//Si estamos muy cerca del final o del principio estamos los moveremos a la siguiente casilla
			if((deltaOffset > 0 && delta < 0.998f) || (deltaOffset < 0 && delta > 0.002f))
			{
				
				// Walking only happens while delta is inside the 0.002–0.998 margin in the
				// direction of travel; the penguin walk animation plays faster here.
				if(this.animal == PlayerMapAnimal.Penguin)
					this.animation[walk.name].speed = 2.5f;


				//Sacamos la rotación
				
				//Guardamos la rotación actual
				Quaternion rotActual = transform.rotation;
				//Hacemos que el personaje mire a x 
				Vector3 puntoObjetivo = camino.GetCaminoCoords(casillaOrigen, casillaDestino, delta, this.animal);
				//Actualizamos el delta offset
				this.deltaOffset = puntoObjetivo.z;
				// The target rotation comes from LookAt and is then undone, so the turn can either
				// be animated or applied at once. The penguin model is turned 180 degrees, as it
				// is in MirarAlFrente and MirarACasilla.
				transform.LookAt(new Vector3(puntoObjetivo.x, transform.position.y, puntoObjetivo.y));
				
				//Esto es para mirar hacia x y no hacia (0, 0, 0)
				if(this.animal == PlayerMapAnimal.Penguin)
					transform.Rotate(Vector3.up, 180);
				
				//Sacamos el target de rotación
				this.rotationTarget = transform.rotation;
				//Volvemos a la rotación original
				transform.rotation = rotActual;
				//Y miramos si estamos muy desviados
				this.rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
				// A change of more than 15 degrees starts an animated turn, and the token does not
				// move that frame.
				if(this.rotationLength > 15.0f)
				{
					this.rotationStartTime = Time.time;
					this.girando = true;
				}
				else
				{
					// The token is placed at the point for the current delta, and then delta moves
					// by deltaOffset·dt/distance·speed. For example, with distance 4, speed 0.5
					// and dt 0.02, each frame adds 0.0025, so a full segment takes about
					// distance/speed = 8 s.
					transform.rotation = rotationTarget;	//Evitamos que se mueva hacia el target sin querer
					//LO MOVEMOS
					transform.position = new Vector3(puntoObjetivo.x, transform.position.y, transform.position.z);
					transform.position = new Vector3(transform.position.x, transform.position.y, puntoObjetivo.y);
					
					//Aumentamos delta
					delta += deltaOffset * Time.deltaTime / distance * speed;
				}
			}
			else
			{
				// The end of the segment has been reached: the token settles on its destination,
				// and the next queue pair is started the same way as in CambiarCasilla.
				SetCasilla(casillaDestino);
				if(colaCamino.Count > 1 && colaCamino[0] != colaCamino[1] && colaCamino[1] != casilla)
				{
					AndarACasilla(colaCamino[0], colaCamino[1]);
					colaCamino.RemoveAt(0);
					this.distance = this.camino.Length();
					Debug.Log("Distancia del " + this.camino + " = "+distance);
					Vector3 puntoObjetivo = camino.GetCaminoCoords(casillaOrigen, casillaDestino, 0.0f, this.animal);
					if(puntoObjetivo.z > 0)
					{
						this.delta = 0.005f;
						this.deltaOffset = 1.0f;
					}
					else
					{
						this.delta = 0.995f;
						this.deltaOffset = -1.0f;
					}
				}
				else
				{
					// With no step left, the token goes Idle and faces either forward or the
					// selected tile.
					this.colaCamino.Clear();
					SetCasilla(casillaDestino);
					state = PlayerMapState.Idle;
					if(this.casillaSeleccionada == casilla)
						MirarAlFrente();
					else
						MirarACasilla(casillaSeleccionada);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// The check uses a case-sensitive first letter of the object name: "c" gives Rabbit, "p" gives
	/// Penguin, and anything else gives Turtle.
	/// </summary>
	PlayerMapAnimal GetAnimal()
	{
		if(this.gameObject.name.StartsWith("c"))
		{
			return PlayerMapAnimal.Rabbit;
		}
		if(this.gameObject.name.StartsWith("p"))
		{
			return PlayerMapAnimal.Penguin;
		}
		return PlayerMapAnimal.Turtle;
	}
	
	Vector2 GetPos2()
	{
		Vector3 pos3 = transform.position;
		return new Vector2(pos3.x, pos3.z);
	}
	
	void ChangePos2(Vector2 pos2)
	{
		this.pos2Target = pos2;
	}

	/// <summary>
	/// Turns the token toward the world forward direction (turned 180 degrees unless it is a
	/// penguin). It also sets a slide target at the current point on the path, which Idle moves to
	/// only if it is more than 0.1 units away.
	/// </summary>
	public virtual void MirarAlFrente()
	{
		Quaternion rotActual = this.transform.rotation;
		this.transform.rotation = Quaternion.identity;
		//Miramos a la casilla actual, desde un camino cualquiera
		if(this.animal != PlayerMapAnimal.Penguin)
			this.transform.Rotate(Vector3.up, 180);
		Quaternion objetivo = this.transform.rotation;
		this.transform.rotation = rotActual;
		ChangeRotation(objetivo);
		
		float d = 0.0f;
		
		//Comprobación de seguridad x si acaso
		if(camino == null)
		{
			// Without a path, the tile's first connection is used, with the tile as destination. d
			// is set to the end of that Camino where the tile lies, and alReves swaps which end
			// that is.
			camino = this.casilla.conexiones[0];
			
			//Sacamos la casilla de origen
			if(casilla != camino.casillas[0])
				this.casillaOrigen = camino.casillas[0];
			else
				this.casillaOrigen = camino.casillas[1];
			
			this.casillaDestino = this.casilla;
			
			if(this.casillaOrigen == camino.casillas[0])
				if(camino.alReves)
					d = 0;
				else
					d = 1;
			else
				if(camino.alReves)
					d = 1;
				else
					d = 0;
		}
		else
		{
			d = this.delta;
		}
		
		//Calculamos a qué distancia estamos del centro
		Vector3 puntoObjetivo = camino.GetCaminoCoords(casillaOrigen, casillaDestino, d, this.animal);
		Vector2 pos2Targ = new Vector2(puntoObjetivo.x, puntoObjetivo.y);
		float pos2Len = Vector2.Distance(pos2Targ, GetPos2());
		if(pos2Len > 0.1f)
		{
			pos2Length = pos2Len;
			ChangePos2(pos2Targ);
		}
		else
			pos2Length = -1.0f;
		
	}
	
	/// <summary>
	/// Works the same way as MirarAlFrente, except the target rotation looks at tile c.
	/// </summary>
	public virtual void MirarACasilla(Casilla c)
	{
		Quaternion rotActual = this.transform.rotation;
		//Miramos a la casilla actual, desde un camino cualquiera
		this.transform.LookAt(c.transform);
		if(this.animal == PlayerMapAnimal.Penguin)
			this.transform.Rotate(Vector3.up, 180);
		Quaternion objetivo = this.transform.rotation;
		this.transform.rotation = rotActual;
		ChangeRotation(objetivo);
		
		float d = 0.0f;

		//Comprobación de seguridad x si acaso
		if(camino == null)
		{
			camino = this.casilla.conexiones[0];
			
			//Sacamos la casilla de origen
			if(casilla != camino.casillas[0])
				this.casillaOrigen = camino.casillas[0];
			else
				this.casillaOrigen = camino.casillas[1];
			
			this.casillaDestino = this.casilla;
			
			if(this.casillaOrigen == camino.casillas[0])
				if(camino.alReves)
					d = 0;
				else
					d = 1;
			else
				if(camino.alReves)
					d = 1;
				else
					d = 0;
		}
		else
		{
			d = this.delta;
		}
		
		//Calculamos a qué distancia estamos del centro
		Vector3 puntoObjetivo = camino.GetCaminoCoords(casillaOrigen, casillaDestino, d, this.animal);
		Vector2 pos2Targ = new Vector2(puntoObjetivo.x, puntoObjetivo.y);
		float pos2Len = Vector2.Distance(pos2Targ, GetPos2());
		if(pos2Len > 0.1f)
		{
			pos2Length = pos2Len;
			ChangePos2(pos2Targ);
		}
		else
			pos2Length = -1.0f;
		
	}
	
	//GESTION DE COLISIONES
	public virtual void OnTriggerEnter(Collider other)
	{
		// Hits from objects with these name prefixes are ignored, so only other obstacles start a
		// jump.
		if(other.gameObject.name.StartsWith("Cabeza") || other.gameObject.name.StartsWith("SelectSphere") ||
		   other.gameObject.name.StartsWith("conejo") || other.gameObject.name.StartsWith("penguin") || 
		   other.gameObject.name.StartsWith("turtle") )
			return;


		switch(this.animal)
		{
		case PlayerMapAnimal.Rabbit:
			if(this.state != PlayerMapState.Saltando)
				this.Saltar();
        	break;
		// The penguin also calls Levantar on the Piedra component of the object it hit; that
		// object must have one.
		case PlayerMapAnimal.Penguin:
			if(this.state != PlayerMapState.Saltando)
			{
				this.Saltar();
				((Piedra)other.gameObject.GetComponent(typeof(Piedra))).Levantar();
			}
            break;
		case PlayerMapAnimal.Turtle:
			if(other.gameObject.name != "SolMapa" && this.state != PlayerMapState.Saltando)
			{
				// The turtle spawns a splash effect on layer 20 for every trigger except
				// "SolMapa".
				GameObject splash = Instantiate(Resources.Load("Prefabs/FX Water Only Splash"), this.collider.transform.position, Quaternion.identity) as GameObject;
				splash.layer = 20;
				this.Saltar();
			}
			break;
		}
	}
	
	private void Saltar()
	{
		state = PlayerMapState.Saltando;
		timeStartJump = Time.time;
		
		// The preference volume is divided by 100 before it is given to the AudioSource.
		audio.volume = (Preferences.GetFXVolume() / 100.0f);
		audio.Play();
	}
	
	/// <summary>
	/// Lifts the token from the tile height by a fixed amount per animal. Only the rabbit and the
	/// turtle update startYPos, because only their jumps use it.
	/// </summary>
	public virtual void SetCasilla(Casilla c)
	{
		casilla = c;
		
		//Ajustamos la posición al suelo
		transform.position = new Vector3(transform.position.x, casilla.transform.position.y, transform.position.z);
		
		switch(this.animal)        
		{
		case PlayerMapAnimal.Rabbit:
			transform.position += new Vector3(0, 0.455832f, 0);
			startYPos = transform.position.y;
        	break;
		case PlayerMapAnimal.Penguin:
            transform.position += new Vector3(0, 0.08543f, 0);
            break;
		case PlayerMapAnimal.Turtle:
			transform.position += new Vector3(0, 0.3439f, 0);
			startYPos = transform.position.y;
			break;
		}
	}

	public virtual Casilla GetCasilla()
	{
		return casilla;
	}
}
