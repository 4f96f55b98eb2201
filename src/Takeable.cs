using UnityEngine;
using System;

[System.Serializable]
public class Takeable : MonoBehaviour{
	public float distance=1f;
	private Transform spawnTarget;
	private LineRenderer predictionLine;
	public bool right=true;
	public bool enablePrediction=true;
	private bool targetPoint=true;
	public float horizontalOffset;
	public float verticalOffset=5f;
	public float lob=.75f;
	public Vector3 startingVelocity;
	private bool isTaking=false;
	private bool isTaken=false;
	private bool tstarted=false;
	private Vector3 target;
	private Quaternion targetRot;
	private float startTime=0f;
	private float startTimeTrajectory=0f;//control velocidad subir y bajar trayectoria controles
	private float journeyTime=.7f;
	private float timeToStart=.335f;

	private Transform penguin;
	private SkinnedMeshRenderer shapekeys;
	private float lineWidth=.3f;
	private float py;//Control elevacion pingüino

	private MainScript mainScript;

	//La llama antes de los Starts y cuando se linkan por primera vez
	public virtual void Awake(){
		// The line is created here only for objects with an enabled collider. Init recreates it
		// otherwise.
		if(transform.collider.enabled)
			InitLinea();
		enablePrediction=false;
		spawnTarget=transform;
	}

	public virtual void OnDestroy(){
		if(predictionLine)
			Destroy(predictionLine.gameObject);
	}

	//Estas controlando a un ser vivo en vez de a una bomba
	public virtual void Start(){
		// Rabbit and Turtle skip Init, so they start without the reset done there.
		if(!transform.GetComponent(typeof(Rabbit)) && !transform.GetComponent(typeof(Turtle)))
			Init();
	}

	public virtual Quaternion GetRotation(){
		Quaternion guardar = penguin.rotation;//GUardamos su rotacion original
		//Control de velocidades y áreas
		verticalOffset = Mathf.Clamp(verticalOffset,.1f,10f);
		lob = verticalOffset/10f +0.25f;
		lob = Mathf.Clamp(lob,0.25f,2.5f);
		horizontalOffset = Mathf.Clamp(horizontalOffset,-45f,35f);
		distance = Mathf.Clamp(distance,0.25f,1.5f);

		//posiciona rotación del pingüino para calcular según la gravedad la velocidad
		if(targetPoint)
			startingVelocity = GetTrajectoryVelocity(penguin.position,GetMousePosition(penguin.position),lob,Physics.gravity);
		else 
			startingVelocity = Quaternion.AngleAxis(horizontalOffset,Vector3.up) * transform.forward * 20f *distance;
		
		// Measures the carrier's aim toward step 10 of the arc, then restores the carrier's
		// rotation and returns only the computed local rotation.
		penguin.LookAt( GetTrajectoryPoint(penguin.position, startingVelocity, 10, 1,Physics.gravity));//Apunta a la posicion en el segundo 10 con gravedad 1
		penguin.Rotate(new Vector3(0f,-90f,0f));//Gira el pingüino para que mire al frente como debe

		Quaternion llevarse = penguin.localRotation;//Rotacion que completa la calculada para ofrecer las de háomero y radio
		penguin.rotation = guardar;//RRecuperamos la rotacion original
		return llevarse; //y nos llevamos la rotacion modificada
	}

	public virtual void Init(){
		// Init starts from the released state; UnTake(true) skips the carrier call, which needs
		// penguin to be set.
		UnTake(true);
		mainScript = MainScript.Instance();
		InitLinea();
		predictionLine.SetWidth(lineWidth,lineWidth);
		tstarted=false;
		horizontalOffset=0;
		verticalOffset=5f;
		lob=.75f;
	}

	public virtual void InitLinea(){
		if(predictionLine)
			Destroy(predictionLine.gameObject);
		GameObject instance = (Instantiate(Resources.Load("Prefabs/PredictionLine"),Vector3.zero,Quaternion.LookRotation(Vector3.forward,Vector3.up)) as GameObject);
		predictionLine = instance.GetComponent("LineRenderer")as LineRenderer;
		((PredictionLine) predictionLine.gameObject.GetComponent(typeof(PredictionLine))).SetBomba(gameObject);
		disableTrajectory();
	}

	public virtual void  Update (){
		if(isTaking || isTaken){
			if(!isTaken){
				if(!tstarted){
					// Waits timeToStart seconds after Take before moving the object toward the
					// hands.
					if(Time.time - startTime > timeToStart){
						startTime=Time.time;
						tstarted=true;
					}
				}else
					Cogiendo();
			}else{
				transform.rigidbody.isKinematic=true;
				Vector3 manoizq = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoLeftCoords();
				Vector3 manoder = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoRightCoords();
				// Holds the object at the midpoint of both hands, raised by a fixed height.
				float y = ((manoizq.y + manoder.y)/2f) + .94846f;
				Vector3 targetposition = new Vector3(transform.position.x,y,transform.position.z);
				float z = ((manoizq.z + manoder.z)/2f) ;
				targetposition.z = z;
				float x = (manoizq.x + manoder.x)/2f;
				targetposition.x = x;
				transform.position = targetposition;
				Vector3 coordentasubebombas=transform.position;

				Vector3 tercercoordmano = Vector3.Cross(manoizq,manoder);
				tercercoordmano.Normalize();//normalizamos el vector
				
				// Pushes the object out from the hand midpoint along the hands' cross product, at
				// most 0.24464 units.
				tercercoordmano = transform.position + Vector3.ClampMagnitude(tercercoordmano, .24464f);//Daremos el alcance de la mano
				transform.position=tercercoordmano;
				Turtle turtle = (Turtle) transform.GetComponent(typeof(Turtle));
				// Uses the height from before the push, lowered by 1 for a Turtle.
				py= coordentasubebombas.y-(turtle ? 1 :0f);//aseguramos que la bomba no se eleva con las alas
				Vector3 guarda = transform.position;
				guarda.y =py; 
				transform.position = guarda; //Y la colocamos en la posición que se encuentra
			
			}
		}

		drawTrajectory();
	}

	public virtual void drawTrajectory(){
		if(targetPoint)
			startingVelocity = GetTrajectoryVelocity(spawnTarget.position,GetMousePosition(transform.position),lob,Physics.gravity);
		else 
			startingVelocity = Quaternion.AngleAxis(horizontalOffset,Vector3.up) * transform.forward * 20f *distance;

		Turtle tortuga = (Turtle) transform.GetComponent(typeof(Turtle)); 
		int player=-1;
		if(penguin)
			player = ((IBPlayer) penguin.gameObject.GetComponent(typeof(Penguin))).GetPlayer();
		else return;
		bool control = false;
		// With one player or one character, only the selected character's carried object shows
		// controls. Otherwise any carrier whose player index is not 0 does.
		if(mainScript.numeroJugadores == 1 || mainScript.GetCharacters() == 1)
			control = mainScript.GetSelectedCharacter().transform == transform.parent; //Si estamos en singleplayer o 1p vs CPU el control está siempre al pingüino que controlamos
		else 
			control = ((Penguin) penguin.gameObject.GetComponent(typeof(Penguin))) != null ? ((Penguin) penguin.gameObject.GetComponent(typeof(Penguin))).GetPlayer()!=0 : false;
		if(isTaken){
			if(control){
				float vmove=IBInput.Instance().GetVertical(player);
				if(vmove>0 && lob <2.5f){//Al pulsar arriba subimos 10 veces mejor dicho 10 gradas la curva ,es decir en el vertical offset se eleva , en el lob también , como están interrelanacionadas siempre estaran de acuerdo al porcentaje de lob, como minimo, 0,1 y como
					//máxìmo 2,5
					float t=Time.time - startTimeTrajectory;
					// Scales the change by the elapsed time measured in 60 Hz frames, at 0.21 per
					// frame, capped at 0.21 so a long gap since the last adjustment cannot jump
					// the arc. Because startTimeTrajectory is only reset while input is held, the
					// first frame after a pause always hits the cap.
					float step=(t / (1.0F /60f)) * .21f ;//OJO CON ESTO!!!!!!!!!!!
					step= step <= .21f ? step : .21f;
					verticalOffset+=step*Mathf.Abs(vmove);//EN realidad se guarda la posicion en la trayectoria y ese valor es el que se pasa a la linea de prediccion... El offset es igual que el lob pero en lugar de estar entre 2.5 y .25 esta entre 10 y 0.1. a esto por el lob tambien es natural y no modifica nada, el lob no se observa
					//es esto pero multiplicado por 10
					startTimeTrajectory = Time.time; 
				}
				if(vmove <0 && lob>0.25f){
					float t=Time.time - startTimeTrajectory;
					float step=(t / (1.0F /60f)) * .21f ;//OJO CON ESTO!!!!!!!!!!!
					step= step <= .21f ? step : .21f;
					verticalOffset-=step*Mathf.Abs(vmove);
					startTimeTrajectory = Time.time; 
				}
				if(SystemInfo.supportsGyroscope && Input.gyro.enabled){
					float hmove = Input.gyro.rotationRateUnbiased.x;//PRimero obtiene la rotacion en X del telefono
					if(hmove <-0.25f && lob <2.5f){
						float t=Time.time - startTimeTrajectory;
						// Same frame scaling as the stick, but by gyro rate and capped at 1 per
						// call instead of 0.21.
						float step=(t / (1.0F /60f)) * Mathf.Abs(hmove);//OJO CON ESTO!!!!!!!!!!!
						step= step <= 1f ? step : 1f;
						verticalOffset+=step;
						Quaternion before=transform.rotation;
						transform.RotateAround(transform.position,transform.right,step * - 3.570000f);
						// Reverts the tilt when the x Euler angle passes 288 degrees, keeping the
						// object from rotating past that pitch.
						float eulerc = transform.eulerAngles.x;//Y aquí comprobamos a ver si se ha pasado las 288 y si lo ha hecho lo dejamos donde estaba antes
						if(eulerc > 288)
							transform.rotation = before;
						startTimeTrajectory = Time.time; 
					}
					if(hmove >0.25f && lob >0.25f){
						float t=Time.time - startTimeTrajectory;
						float step=(t / (1.0F /60f)) * Mathf.Abs(hmove);//OJO CON ESTO!!!!!!!!!!!
						step= step <= 1f ? step : 1f;
						verticalOffset-=step;
						Quaternion before=transform.rotation;
						transform.RotateAround(transform.position,transform.right,step * 3.570000f);
						float eulerc = transform.eulerAngles.x;
						if(eulerc > 288)
							transform.rotation = before;
						startTimeTrajectory = Time.time; 
					}
				} 
				// Keeps verticalOffset in 0.1..10 and lob equal to verticalOffset/10 + 0.25. For
				// example offset 5 gives lob 0.75. The lob < 2.5 and lob > 0.25 guards above rely
				// on this mapping.
				verticalOffset = Mathf.Clamp(verticalOffset,.1f,10f);
				lob = verticalOffset/10f +0.25f;//Ajusta de nuevo el lob a sus límites
				lob = Mathf.Clamp(lob,0.25f,2.5f);
				horizontalOffset = Mathf.Clamp(horizontalOffset,-45f,35f);
				distance = Mathf.Clamp(distance,0.25f,1.5f);
			   transform.rotation = ((Penguin) penguin.GetComponent(typeof(Penguin))).vertebra2.rotation;//La rotacion de la bomba sigue a la de la vertebra del pingüino
				if(tortuga)
					transform.Rotate(new Vector3(0f,90f,0f));
				else 
					transform.Rotate(new Vector3(-90f,90f,0f));
			}
		
		}
		if(enablePrediction && control){//Si puede pintar la trayectoria...
			UpdatePredictionLine();
			predictionLine.SetWidth(lineWidth,lineWidth);
			((Penguin)penguin.GetComponent(typeof(Penguin))).SetLob(lob-0.25f-0.0005f);//El pengui necesita el lob teniendo en cuenta que la base es +0.25
		}else{
			// A hidden line is kept at zero width rather than destroyed, so it can be shown again
			// at once. It is recreated if it has been destroyed.
			if(!predictionLine || !predictionLine.gameObject)
				InitLinea();
			predictionLine.SetWidth(0,0);//Pero si no puede ponemos ancho ceros para poder ponerlo cuando quera
		}
	}

	public virtual void machacaLob(float l){
		// Sets the arc from a lob without its base, such that l=0.5 gives offset 5 and lob 0.75.
		verticalOffset = Mathf.Clamp(l*10f,.1f,10f);
		lob = verticalOffset/10f +0.25f;
		lob = Mathf.Clamp(lob,0.25f,2.5f);
		horizontalOffset = Mathf.Clamp(horizontalOffset,-45f,35f);
		distance = Mathf.Clamp(distance,0.25f,1.5f);
		Debug.Log(lob);
	}

	public virtual void Cogiendo(){//Cuando la bomba esta siendo cogida
		transform.gameObject.layer=14;
		Turtle turtle = (Turtle) transform.GetComponent(typeof(Turtle));
		if(turtle){//Si en vez de una bomba se trata de un tortugafantasma, cuau, cuau, cuau,cuau
			turtle.caparazon.gameObject.layer=14;
			target=new Vector3(penguin.transform.position.x, penguin.transform.position.y+2.25f,penguin.transform.position.z);		
		}else
			target=new Vector3(penguin.transform.position.x, penguin.transform.position.y+3.25f,penguin.transform.position.z);
		
		if(((Penguin)penguin.GetComponent(typeof(Penguin))).IsLifting()){		
			// Maps the lift step from 0.67..1 onto 0..1 as the lerp factor, so the object only
			// moves during the last third of the lift. Values below 0.67 go negative; Lerp clamps
			// them.
			float porcentaje = (((Penguin)penguin.GetComponent(typeof(Penguin))).GetLiftStep() - .67f) / .33f;
			Debug.Log(porcentaje);
			Vector3 manoizq = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoLeftCoords();
			Vector3 manoder = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoRightCoords();
			float y = ((manoizq.y + manoder.y)/2f) + .94846f;
			target.y =y;
			float z = ((manoizq.z + manoder.z)/2f) ;
			target.z=z;
			float x = (manoizq.x + manoder.x)/2f;
			target.x=x;
			Vector3 coordentasubebombas=target;
			
			Vector3 tercercoordmano = Vector3.Cross(manoizq,manoder);
			tercercoordmano.Normalize();//normalizamos el vector
			
			tercercoordmano = target + Vector3.ClampMagnitude(tercercoordmano, .24464f);//Daremos el alcance de la mano
			target=tercercoordmano;
			target.y=coordentasubebombas.y;
			if(turtle)	target.y-=1f;//aseguramos que la bomba no se eleva con las alas

			Quaternion rotacionPrevia = transform.rotation;
			transform.rotation=((Penguin) penguin.GetComponent(typeof(Penguin))).vertebra2.rotation;
			transform.Rotate(new Vector3(-90f,180f,0f));
			targetRot=transform.rotation;
			transform.rotation = rotacionPrevia;
			
			transform.position=Vector3.Lerp(transform.position,target,porcentaje);
			transform.rotation= Quaternion.Slerp(transform.rotation,targetRot,porcentaje);
		}else{ //Una vez que ha completado su recorrido y el pingüino la agarra, la bomba pasa a llevarse en taken
			Debug.Log(false);
			isTaking=false;
			isTaken=true;
			transform.parent=penguin;

			enablePrediction=true;
			drawTrajectory();
			((Penguin) penguin.GetComponent(typeof(Penguin))).Carry(transform.gameObject);
		}
	}

	public virtual void Take(GameObject pin){//Cuando el pinguino va a por la bomba / rabbit
		CancelInvoke("reactivateCollision");
		transform.rigidbody.isKinematic=true;//Que la bomba no le haga efecto o no se vean alterados sus rebotes,etc.. al alcanzarla
		isTaking=true; //Comienza a cogerla
		penguin=pin.transform;//Coje el pingüino y la pone a cero su rotación
		Turtle turtle = (Turtle) transform.GetComponent(typeof(Turtle));
		if(turtle){//Como en el caso de Cogiendo, si no es bomba, es tortuga ...
			targetRot=Quaternion.LookRotation(penguin.forward,penguin.up);
			target=new Vector3(pin.transform.position.x, pin.transform.position.y+2.25f,pin.transform.position.z);
		}else{
			targetRot=Quaternion.LookRotation(penguin.up,penguin.forward);
			target=new Vector3(pin.transform.position.x, pin.transform.position.y+3.25f,pin.transform.position.z);
		}

		tstarted=false;
		startTime=Time.time;
		// Picks the throw side from whether the carrier is ahead on z. GetMousePosition flips the
		// aim by this flag.
		right = penguin.position.z > transform.position.z;
		Rabbit rabs = (Rabbit) transform.GetComponent(typeof(Rabbit));
		if(rabs)
			rabs.TakeLikeBomb();
		if(turtle)
			turtle.TakeLikeBomb();
		
		verticalOffset = Mathf.Clamp(verticalOffset,.1f,10f);
		lob = verticalOffset/10f +0.25f;
		lob = Mathf.Clamp(lob,0.25f,2.5f);
		horizontalOffset = Mathf.Clamp(horizontalOffset,-45f,35f);
		distance = Mathf.Clamp(distance,0.25f,1.5f);

		if(targetPoint)
			startingVelocity = GetTrajectoryVelocity(target,GetMousePosition(target),lob,Physics.gravity);
		else 
			startingVelocity = Quaternion.AngleAxis(horizontalOffset,Vector3.up) * transform.forward * 20f *distance;
		
		Quaternion guarda = transform.rotation;
		// Points the object toward step 90 of its throw arc, then offsets the rotation so its
		// model axis lines up. The result is stored as targetRot and the current rotation is
		// restored.
		transform.LookAt( GetTrajectoryPoint(target, startingVelocity, 90, 1,Physics.gravity));//Se le manda a mirar hacia el punto 90 de la trayectoria por donde se va a lanzar
		transform.Rotate(new Vector3(-90f,0f,90f));//Rotamos la rotación de la bomba para que apunte correctamente la trayectoria
		targetRot = transform.rotation; //Rotación que se va a dar a la bomba
		transform.rotation = guarda;
		tstarted=false;
		startTime=Time.time; 

		py = penguin.transform.position.y;//Posición del pengui (para la altura del pengui en posición de coger la bomba)
	}

	public virtual void UnTake(bool lanzando){//Cuando la bomba es soltada o lanzada, y si no es lanzamiento (es que la suelta...), reinicie la rotacion del pengui
		// Reading penguin here needs it to be set when the object is dropped rather than thrown.
		if(!lanzando)
			((Penguin) penguin.GetComponent(typeof(Penguin))).UnTake();
		// Delayed restores: the layer returns after 0.15 s and carrier collisions after 0.5 s, so
		// a just-released object does not collide with its thrower.
		Invoke("aSuLayer",.15f);
		transform.rigidbody.isKinematic=false;//Permitimos el control de la bomba, que la puedan alterar los objetos  con su fisica
		isTaking=false;//Y no coge nada
		isTaken=false;
		Invoke("reactivateCollision",.5f);
		transform.parent=null;//Y la bomba deja de ser hija de pengui
		disableTrajectory();
	}


	public virtual void reactivateCollision(){
		if(penguin && mainScript.GetControl()){//Si hay pengui y está en juego, vuelve a admitir colisiones entre ambos
			if(collider.gameObject.activeSelf)
				Physics.IgnoreCollision(collider, penguin.collider,false);
			// Clearing penguin here is why drawTrajectory stops returning control after release.
			penguin=null;
		}
	}

	public virtual void disableTrajectory(){
		enablePrediction=false;
	}	
	
	public virtual void enableTrajectoryLeft(){
		enablePrediction=true;
		right=false;
		Rabbit rabs = (Rabbit)transform.GetComponent(typeof(Rabbit));
		Turtle turtle = (Turtle)transform.GetComponent(typeof(Turtle));
		if(rabs)
			rabs.Left();
		if(turtle)
			turtle.Left();
	}
	
	public virtual void enableTrajectoryRight(){
		enablePrediction=true;
		right=true;
		Rabbit rabs = (Rabbit)transform.GetComponent(typeof(Rabbit));
		Turtle turtle = (Turtle)transform.GetComponent(typeof(Turtle));
		if(rabs)
			rabs.Right();	
		if(turtle)
			turtle.Right();
	}
	public virtual void UpdatePredictionLine (){
		if(!predictionLine || !predictionLine.gameObject)
			InitLinea();
		// Draws up to 180 physics steps; with fixedDeltaTime 0.02 that is 3.6 seconds of flight.
		predictionLine.SetVertexCount(180);//Para 180 puntos todo el rato
		
		Vector3 RaycastStart =  spawnTarget.position;
		
		for(int i =0;i<180;i++){//Dibujar lineas de un punto al otro
			Vector3 tpos =  GetTrajectoryPoint(spawnTarget.position,startingVelocity,i,1,Physics.gravity);//Punto de la trayectoria en el paso i
			Vector3 RaycastForward = tpos-RaycastStart;
			RaycastForward.Normalize();//Normalizar punto
			float RaycastDist = Vector3.Distance(tpos,RaycastStart);//Distancia entre los puntos calculados
			RaycastHit hit;//hace un punto en el que parar
			// Casts along each segment of the arc against layer 8 only, given by mask 256. On a
			// hit, the line ends at the hit point.
			if(Physics.Raycast(RaycastStart,RaycastForward,out hit,RaycastDist,256)){//Si hay un punto de interseccion entre los puntos lo dibuja 
				predictionLine.SetPosition(i,hit.point);//Ubica el punto final
				predictionLine.SetVertexCount(i+1);
				break;//Y le ha dado al punto en el que tiene que chocar
			}
			RaycastStart = tpos;
			predictionLine.SetPosition(i,tpos);
		}
	}
	
	public virtual Vector3 GetMousePosition(Vector3 t){//Da me la posición del ratón
		float newlob = 0.75f;
		// Maps lob onto a horizontal aim distance that shrinks away from 0.75 on either side. lob
		// 2.5 gives 0.05 and lob 0.25 gives about 0.447, each scaled by 9.333. The sign follows
		// the facing set in right.
		if(lob > 0.75f)
			newlob =  0.75f - (lob - 0.75f) / 2.5f;
		else if(lob < 0.75f)
			newlob = 0.75f - (0.75f-lob) / 1.65f;
		newlob *= 9.333333f;
		newlob= right ? -newlob : newlob;
		// The aim point is raised by verticalOffset and shifted along z only, so throws stay in
		// the x-fixed plane.
		return new Vector3(t.x,t.y+verticalOffset,t.z+newlob);
	}
	
	public virtual Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep,float lob , Vector3 gravity){//Obtiene punto del objeto en la trayectoria
		float physicsFrameTime = Time.fixedDeltaTime;
		Vector3 stepVelocity = initialVelocity * physicsFrameTime;
		Vector3 stepGravity = gravity * physicsFrameTime * physicsFrameTime;
			
		// Discrete-step position under constant gravity, using fixedDeltaTime as the step. The
		// (n²+n)/2 factor equals summing gravity once per step before each move, so the arc
		// matches a physics body stepped frame by frame. The lob parameter is ignored here.
		return startingPosition + timestep * stepVelocity + (timestep*timestep+timestep)*stepGravity/2;
	}
	
	public static Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob,Vector3 gravity){//Obtener la velocidad en el objeto en trayectoria
		float physicsFrameTime = Time.fixedDeltaTime;
		// Number of physics steps in one second, rounded up, so lob reads as a flight time in
		// seconds.
		float stepsPerSecond = Mathf.Ceil(1/physicsFrameTime);
		float flightSteps = lob * stepsPerSecond;
		Vector3 stepGravity = physicsFrameTime * physicsFrameTime * gravity;
		// Inverts GetTrajectoryPoint: the velocity that reaches targetPosition after flightSteps
		// physics steps. With fixedDeltaTime 0.02, stepsPerSecond is 50, so lob 0.75 gives 37.5
		// steps. lob must be above zero or this divides by zero.
		Vector3 velocity = ((startingPosition + ((flightSteps*flightSteps+flightSteps)*stepGravity/2) - targetPosition) * -1 / flightSteps);
		velocity /= physicsFrameTime;
		return velocity ;
	}
	
	public virtual void FireProjectile(){
		UnTake(true);
		
		Rigidbody rb = transform.rigidbody;
		 rb.transform.position = spawnTarget.position;
		rb.velocity = startingVelocity;
		Rabbit rabs = (Rabbit)transform.GetComponent(typeof(Rabbit));
		// Velocity is set after UnTake makes the body non-kinematic, so the throw takes physics
		// effect.
		Turtle turtle = (Turtle)transform.GetComponent(typeof(Turtle));
		if(rabs)
			rabs.Throw();
		if(turtle)
			turtle.Throw();
		// In single-character play the camera follows the thrown object, then returns to the
		// player's character after a delay.
		if(mainScript.numeroJugadores == 1 || mainScript.GetCharacters() == 1){//Si estamos en singleplayer, la camara sigue a la bomba lanzada
			((SmoothFollow2D)  mainScript.gameObject.GetComponent(typeof(SmoothFollow2D))).SetTarget(transform);//Enlazamos la bomba a la camara para cuando la lancen y miarla
			mainScript.BackToTargetDelayed();//Y despues el seguimiento cam sera del pengui del jugador de nuevo
		}
	}
	
	public virtual void aSuLayer(){
		transform.gameObject.layer=11;//Situamos la bomba en la capa del juego
		Turtle turtle = (Turtle) transform.GetComponent(typeof(Turtle));
		if(turtle)
			turtle.caparazon.gameObject.layer=9;
	}
	
	public virtual float getForce(){
		// Maps lob 0.25..2.5 to force 1..0, so higher arcs report less force.
		return 1-(lob-0.25f)/2.25f;
	}
}
