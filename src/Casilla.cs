using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tile unlocks when all required tiles are complete and, for a sun tile, its mystery is solved.
/// Hidden tiles wait 0.25 below their start Z, then rise.
/// </summary>
[System.Serializable]
public class Casilla : MonoBehaviour {
	
	public int id;
	public bool activa=false;
	public bool completada = false;
	public bool casillaSol=false;
	public int idMisterio;
	
	/// <summary>
	/// Shared by all tiles and filled by the first Start that finds materialCompletada assigned;
	/// Reset reads _materialNoCompletada from here.
	/// </summary>
	static Material _materialCompletada;
	static Material _materialNoCompletada;
	static Material _materialPerfecta;
	
	
	Misterio misterios ;
	public List<int> levelsDemo;
	public List<int> levels;
	public List<int> levelsRapida;
	public Casilla left;
	public Casilla right;
	public Casilla up;
	public Casilla down;
	
	public Casilla leftAlternativo;
	public Casilla rightAlternativo;
	public Casilla upAlternativo;
	public Casilla downAlternativo;
	
	public List<Casilla> casillasRequeridas;
	public List<Camino> caminos;
	public List<Camino> conexiones;
	public Material materialCompletada;
	public Material materialNoCompletada;
	public Material materialPerfecta;
	Vector3 startPosition=Vector3.zero;
	bool saliendo=false;
	
	public int solesNecesarios=0;
	public int solesNecesariosRapida=0;
	
	public bool casillaBoss=false;
	
	public float esperaAlCompletar;
	
	public virtual void Reset () {
		
		saliendo=false;
		
		//Si está incompleta y no es sol, restauramos el material y escondemos los caminos ocultos activos
		if(!completada && !casillaSol)
		{
			if(!casillaBoss)
			{
				// Slot 1 is the layer whose "_Blend" marks completion, so the renderer needs at
				// least two materials.
				var materials = transform.renderer.materials;
				materials[1] = _materialNoCompletada;
				transform.renderer.materials = materials;
			}
			
			foreach (var camino in caminos) {
				
				//Si son caminos ocultos y están activos
				if(camino.caminoOculto && camino.activo)
				{
					camino.Esconder();
				}
			}
		}
		
		//Si está activa desde el principio
		if(activa)
		{
			saliendo=true;
			transform.localPosition=startPosition;
			
			//Si no está completa, esconder caminos ocultos al principio
			if(!completada)
			{
				foreach (var camino in caminos) {
					
					//Si son caminos ocultos y están activos
					if(camino.caminoOculto && camino.activo)
					{
						camino.Esconder();
					}
				}
			}
		}
		else
		{
			if(!casillaSol)
			{
				//Sacar bajando la posición Z
				var posicion = transform.localPosition;
				posicion.z = startPosition.z - 0.25f;
				transform.localPosition=posicion;
				
				//Esconder caminos
				foreach (var camino in caminos) {
					
					//Si están activos
					if(camino.activo)
					{
						camino.Esconder();
					}
				}
			}
			else
			{
				//Sacar bajando la posición Z
				var posicion = transform.localPosition;
				posicion.z = startPosition.z - 0.25f;
				transform.localPosition=posicion;
				
				// Resetting a sun tile also clears its mystery, so it must be solved again before
				// the tile unlocks.
				misterios.SetMisterio(idMisterio,false);
				
				foreach (var camino in caminos) {
					
					//Esconder caminos
					camino.Esconder();
				}
			}
		}
	}
	
	public virtual void Awake()
	{
		// Requires a root object named "Misterios" with a Misterio component, or Start and Update
		// fail on misterios.
		misterios=GameObject.Find("/Misterios").GetComponent(typeof(Misterio)) as Misterio;
	}
	
	public virtual void Start () {
		//Precargar los materiales
		if(_materialCompletada==null && materialCompletada!=null)
		{
			_materialCompletada=materialCompletada;
			_materialNoCompletada=materialNoCompletada;
			_materialPerfecta=materialPerfecta;
		}
		
		//Si está completada, cambiar material
		if(completada)
		{
			Completada();
		}
		
		// Captured before the tile is lowered below, so it holds the raised resting height that
		// later moves return to.
		startPosition=transform.localPosition;
		
		//Si está activa desde el principio
		if(activa)
		{
			saliendo=true;
			
			//Si no está completa, esconder caminos ocultos al principio
			if(!completada)
			{
				foreach (var camino in caminos) {
					
					//Si son caminos ocultos
					if(camino.caminoOculto)
					{
						camino.Esconder();
					}
				}
			}
		}
		else
		{
			if(!casillaSol)
			{
				//Sacar bajando la posición Z
				var posicion = transform.localPosition;
				posicion.z = startPosition.z - 0.25f;
				transform.localPosition=posicion;
				
				//Esconder caminos
				foreach (var camino in caminos) {
					camino.Esconder();
				}
			}
			else
			{
				//Sacar bajando la posición Z
				var posicion = transform.localPosition;
				posicion.z = startPosition.z - 0.25f;
				transform.localPosition=posicion;
				
				//Esconder caminos si el misterio no está completado
				if(!misterios.GetMisterio(idMisterio))
				{
					foreach (var camino in caminos) {
						camino.Esconder();
					}
				}
			}
		}
	}
	
	public virtual bool HayCaminoACasilla(Casilla c,PlayerMap.PlayerMapAnimal animal)
	{
		// A tile never counts as a path to itself.
		if((Casilla)this.GetComponent(typeof(Casilla))==c)
		{
			return false;
		}
		// True as soon as any connecting path lists c and allows this animal; other animals always
		// get false.
		foreach (var camino in conexiones) {
			foreach (var casilla in camino.casillas) {
				if(casilla==c)
				{
					if(PlayerMap.PlayerMapAnimal.Rabbit == animal)
					{
						if(camino.conejo)
						{
							return true;
						}
					}
					else
					{
						if(PlayerMap.PlayerMapAnimal.Penguin == animal)
						{
							if(camino.penguin)
							{
								return true;
							}
						}
						else
						{
							if(PlayerMap.PlayerMapAnimal.Turtle == animal)
							{
								if(camino.tortuga)
								{
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	public virtual void Completada()
	{
		completada=true;
		// The material fade runs alongside, while hidden paths not yet out come out at once.
		StartCoroutine_Auto(cambiaCompleta());
		
		//Sacar los caminos extra
		foreach (var camino in caminos) {
			if(camino.caminoOculto && !camino.activo)
			{
				camino.Salir(1);
			}
		}
	}
	
	public virtual void completaInmediata()
	{
		activa=true;
		// Setting saliendo stops Update from scheduling the animated Salir for this tile.
		saliendo=true;
		var materials = transform.renderer.materials;
		materials[1].SetFloat("_Blend",1f);	//Para cambiar el grado de fusion del material usamos una propiedad llamada "_Blend" que lo borra poco a poco.
		transform.renderer.materials = materials;
		
		//Volver a la posición Z inicial
		var posicion = transform.localPosition;
		posicion.z = startPosition.z;
		transform.localPosition=posicion;
		
		//Sacar caminos
		foreach (var camino in caminos) {
			
			//Si son caminos ocultos y no están activos
			if(camino.caminoOculto && !camino.activo)
			{
				camino.SalirInmediato();
			}
		}
	}
	
	public virtual void activaInmediata()
	{
		activa=true;
		// Only non-hidden paths come out here; hidden ones wait for completion.
		saliendo=true;
		
		//Volver a la posición Z inicial
		var posicion = transform.localPosition;
		posicion.z = startPosition.z;
		transform.localPosition=posicion;
		
		//Sacar caminos
		foreach (var camino in caminos) {
			
			//Si no son caminos ocultos
			if(!camino.caminoOculto)
			{
				camino.SalirInmediato();
			}
		}
	}

	public virtual IEnumerator cambiaCompleta()
	{
		//Creamos una barra de progreso orientativa
		var progreso=0f;
		GameObject fuegos=null;
		while(progreso<1)
		{
			var materials = transform.renderer.materials;
			// At 0.75 per second the fade takes about 1.33 s; past 0.5 (about 0.67 s) the firework
			// and sound fire once, since fuegos is then set.
			progreso+=Time.deltaTime*0.75f;	//0.75f no es más que una constante para controlar la velocidad del incremento de progreso
			progreso=Mathf.Clamp(progreso,0,1);	//Hacemos que el valor de progreso esté siempre entre 0 y 1
			materials[1].SetFloat("_Blend",Mathf.Lerp(0,1,progreso));	//Para cambiar el grado de fusion del material usamos una propiedad llamada "_Blend" que lo borra poco a poco.
			
			if(progreso>0.5f && fuegos==null)
			{
				fuegos=Instantiate(Resources.Load("Prefabs/CFXM_Firework"), transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
				var mapa=GameObject.Find("/Mapa").GetComponent(typeof(Mapa)) as Mapa;
				mapa.SonidoCompletada();
			}
			
			transform.renderer.materials = materials;
			yield return null;	//el yield funciona como un return, termina la iteración del while pero cuando se vuelve a llamar
		}				// esperará en esta posición, por lo tanto el while no terminará hasta que no se cumpla la condición del while.
	}
	
	public virtual void Update () {
		
		// Polled every frame until unlocked; with an empty required list a non-sun tile unlocks on
		// its first frame.
		if(!activa)
		{
			//Ver todas las requeridas
			foreach (var casilla in casillasRequeridas) {
				//Si alguna no está completa, return
				if(!casilla.completada)
				{
					return;
				}
			}
			
			if(casillaSol && !misterios.GetMisterio(idMisterio))
			{
				return;
			}
			
			//Si se ha completado, entrar en acción
			activa=true;
		}
		else if(!saliendo)
		{
			saliendo=true;
			// Runs once per activation, because saliendo stays true afterwards.
			Invoke("Salir",1f);
		}
	}
	
	public virtual void Salir () {
		
		//Sacar los caminos una vez se suben los huevos
		foreach (var camino in caminos) {
			if(!camino.caminoOculto)
			{
				camino.Salir(caminos.Count);
			}
		}
		
		// The aura's spawn point, 0.25 above the tile.
		var posicionAura=transform.position;
		posicionAura.y+=0.25f;
		Instantiate(Resources.Load("Prefabs/CFX_GroundAura"), posicionAura, Quaternion.identity);
		
		var camara=GameObject.Find("/CameraM");
		(camara.GetComponent(typeof(SmoothFollowMap)) as SmoothFollowMap).SetTmpTarget(transform);
		
		StartCoroutine_Auto(SalirCoroutine());
	}
	
	public virtual IEnumerator SalirCoroutine () {
		//Animacion de salida de cada cuadrado 
		
		audio.volume=Preferences.GetFXVolume()/100f;
		audio.Play();
		
		while(transform.localPosition.z<startPosition.z)
		{
			// Rises 0.1 units per second, so the 0.25 drop takes 2.5 s; Min stops it exactly at
			// startPosition.z.
			var subida=Mathf.Min(Time.deltaTime/10,startPosition.z-transform.localPosition.z);
			var posicion = transform.localPosition;
			posicion.z = posicion.z + subida;
			transform.localPosition=posicion;
			yield return null;
		}
	}
}
