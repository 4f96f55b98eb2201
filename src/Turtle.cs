/*
 * Drives one playable turtle in a Unity scene. It reads horizontal and action input through
 * IBInput, or through the touch flags on MainScript, and moves its Rigidbody along the world Z
 * axis, where the Init methods have frozen X movement and rotation. Animations, footstep sounds
 * and blend-shape eye blinks are chosen from a TurtleState state machine. Init, called directly or
 * through InitRight/InitLeft, finds the camera's MainScript and resets physics, colliders, flags
 * and eyes, and Update does nothing until that camera is found. Each frame Update handles falling
 * out, victory, being carried, being thrown or player control, then turning, ground and water
 * raycasts and slope alignment. Hiding swaps the body collider for the caparazon collider and can
 * press objects tagged Button by SendMessage, while several behaviours run on Invoke timers that
 * CancelInvoke clears.
 */
using UnityEngine;

[System.Serializable]
public partial class Turtle : IBPlayer
{
	
	// The main animations for the character	
	public AnimationClip idleAnimation = null;
	public AnimationClip walkAnimation = null;
	public AnimationClip hideAnimation = null;
	public AnimationClip leaveAnimation = null;
	public AnimationClip lookAnimation = null;
	public AnimationClip idleLookAnimation = null;
	public AnimationClip danceAnimation = null;
	public AnimationClip swimAnimation = null;
	public AnimationClip idleSwimAnimation = null;
    /// <summary>
    /// Layers that count as ground for the ground check in Update and as walls for the forward wall
    /// check.
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Cached in Awake; every animation call below assumes it is not null, even though Awake only
    /// logs when it is missing.
    /// </summary>
    private Animation _animation = null;
	// The current move speed	
	public float speed  = 5.0f;
	// The current angle
	private float angle = 0.0f;
	// Hiding time
	private float hidingTime = 0.0f;
	
	// Rotation
	private Quaternion rotBeforeTake;
	/// <summary>
	/// Local position and rotation captured by TakeByBird; Update blends away from the position,
	/// and snaps back to the rotation when z speed exceeds 9.
	/// </summary>
	private Vector3 posBeforeTake;
	/// <summary>
	/// Time of the last TakeByBird, used to time the 0.25 s sink toward local (0, -5, 0).
	/// </summary>
	private float takenTime = 0.0f;
	
	//Sound
	AudioSource audioSrc;
	
	//Gui de detección de agua
	public GameObject mainCamera;
	/// <summary>
	/// Fetched from the "/Camera" object in Init; most per-frame decisions read level, control,
	/// victory and defeat from it.
	/// </summary>
	private MainScript mainScript;
	// Simulación
	private float axisSimulation = 0.0f;
	/// <summary>
	/// Edge flag for checkAction: true once the action input has been seen released, so that a held
	/// button fires only once.
	/// </summary>
	private bool sinPulsar = false;
	/// <summary>
	/// Set by Agua and cleared by NoAgua; while Swimming, input only moves the turtle when this is
	/// true.
	/// </summary>
	private bool agua = false;
	//--Sonido
	public AudioClip hitSound;
	//--Tirado
	private float timeLastTouch = -1;
	// Bezel stuff
	private float timeLastFrame2 = 0;
	/// <summary>
	/// True while a turn is under way; timeLastFrame2 holds the time of the previous turn step so
	/// the step can be scaled by elapsed time.
	/// </summary>
	private bool girando = false;
	//--Caer en el agua
	private bool derrotaDone = false;
	// Delete the curves for blendShapes
	public bool skinCurvesDeleted = false;
	// Sonidos de paso
	private int lastStep = 0;
	/// <summary>
	/// The six footstep clips; the step code picks one at random with Random.Range(1, 7), which
	/// yields 1 to 6, so each clip can play.
	/// </summary>
	public AudioClip step1;
	public AudioClip step2;
	public AudioClip step3;
	public AudioClip step4;
	public AudioClip step5;
	public AudioClip step6;
	
	// --Introducción
	private TurtleState _characterState = TurtleState.Idle;
	/// <summary>
	/// Facing direction: Right looks down -Z with angle 0, and Left looks down +Z with angle -180.
	/// </summary>
	private TurtleDirection _characterDirection;
	
	/// <summary>
	/// Makes the level intro look animation play only once per Init.
	/// </summary>
	private bool introDone = false;
	
    // Debug
    private bool debug = true;
	private bool debug2 = true;
	
	/// <summary>
	/// Shared by the throw, slope and water rotations: a Lerp toward rotationTarget using (now -
	/// rotationStartTime) * 10 / rotationLength as its fraction.
	/// </summary>
	private float rotationStartTime;
	private float rotationLength;
	private Quaternion rotationTarget = Quaternion.identity;
    //--Caparazon
    public Transform caparazon = null;
    // Cabeza
    private Transform cabeza = null;
	// Boton
	private GameObject boton = null;
	//--- Ojos
	private float timeStartEyes = 0;
	/// <summary>
	/// Current blink weight, written to blend shape 2, 3 or 4 depending on lookUp and direction.
	/// </summary>
	private float eyesValue = 0;
	private bool lookUp = false;
	/// <summary>
	/// Keeps Update from queueing a second look Invoke before the first has run.
	/// </summary>
	private bool lookingInvoked = false;
	/// <summary>
	/// SkinnedMeshRenderer of the "Tortuga" child; its blend shapes 0 to 5 are set directly by
	/// index.
	/// </summary>
	private SkinnedMeshRenderer shapekeys;
	//--Para subirse sobre una esta
	private bool sobreCabeza = false;
	// Susto
	private bool playSusto = false;
	
	/// <summary>
	/// playSusto also blocks the level 28 intro branch of the control check in Update.
	/// </summary>
	public override void PlaySusto(){
		playSusto = true;
		_animation[lookAnimation.name].speed = 0.7f;
		_animation.CrossFade(lookAnimation.name);
		question1();
		// question2 runs 1.25 s after question1, so the second mark appears on the other side.
		Invoke("question2", 1.25f);
	}
	
	/// <summary>
	/// Adds a dedicated AudioSource for the shell sound; footsteps instead use the component's
	/// audio property.
	/// </summary>
	public override void Start () {
		// Sonido de movimiento
		audioSrc = gameObject.AddComponent(typeof (AudioSource)) as AudioSource;
        audioSrc.loop = false;
        audioSrc.playOnAwake = false;
        audioSrc.volume = 0.6f;
	}
	
	public override void Agua () {
		agua = true;
	}
	
	public override void NoAgua () {
		agua = false;
	}
	
    /// <summary>
    /// Puts the turtle into the Taken state and frees any child named conejo1 as a non-kinematic
    /// solid body before switching to shell collisions.
    /// </summary>
    public override void TakeLikeBomb () {
        _characterState = TurtleState.Taken;
        // Liberamos al conejo!
        Transform rabbit = transform.FindChild ("conejo1");
        if(rabbit != null){
            rabbit.parent = null;
            rabbit.rigidbody.isKinematic = false;
            rabbit.collider.isTrigger = false;
        }
        
        // The hide animation is only started if the body collider is still on, which is not the
        // case when the turtle is already hidden.
        if (this.collider.enabled)
		    _animation.CrossFade(hideAnimation.name);
        GetComponent<Collider>().enabled = false;
        caparazon.collider.enabled = true;
        cabeza.collider.enabled = false;
    }
	
	/// <summary>
	/// Sets angle straight to its end value, so the turn step in Update has nothing left to rotate
	/// for this call.
	/// </summary>
	public override void Left () {
		_characterDirection = TurtleDirection.Left;
		angle = -180;
	}
	
	public override void Right () {
        _characterDirection = TurtleDirection.Right;
		angle = 0;
	}
	
	/// <summary>
	/// Starts the leave animation and aims rotationTarget at the upright facing for the current
	/// direction; Update lerps toward it while Thrown.
	/// </summary>
	public override void Throw () {
		_characterState = TurtleState.Thrown;
		_animation.Play(leaveAnimation.name);
		// rotationLength is the angle still to cover, e.g. 180 degrees; 0.9 s later the Lerp
		// fraction is 0.9 * 10 / 180 = 0.05 of the remaining turn.
		if (_characterDirection == TurtleDirection.Right) {
			rotationTarget = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
			rotationStartTime = Time.time;
			rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
		} else if (_characterDirection == TurtleDirection.Left) {
			rotationTarget = Quaternion.LookRotation(Vector3.forward, Vector3.up);
			rotationStartTime = Time.time;
			rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
		}
	}
	
	public override void setNextEye () {
		// Random.Range with ints excludes the upper bound, so inter is 30 to 49 and the next blink
		// starts 3.0 to 4.9 s from now.
		int inter = Random.Range(3*10, 5*10);
		timeStartEyes = Time.time + ((float)inter/10);
		int aleatorio = Random.Range(0, 100);
		// aleatorio is 0 to 99, so 41 of the 100 values give an upward look.
		lookUp = (aleatorio <= 40) ? true : false;
	}
	
	public override void look () {
		// Run through Invoke; clearing the flag first lets Update schedule the next look.
		lookingInvoked = false;
		if(_characterState == TurtleState.Idle){
			// The idle-look animation is skipped while something sits on the head, after victory,
			// without control, or while a conejo1 child is attached.
			if(!sobreCabeza && !mainScript.GetVictoria() && mainScript.GetControl()){
				Transform conejo = transform.Find("conejo1");
				if(conejo == null){
					_animation[idleLookAnimation.name].speed = 0.75f;
					_animation.CrossFade(idleLookAnimation.name);
				}
			}else{
				_animation.CrossFade(idleAnimation.name);
			}
		}
	}

	public override void Awake () {
		// Only meaningful before InitRight or InitLeft sets the real direction and angle.
		angle = (_characterDirection.Equals(TurtleDirection.Right)) ? 0 : -180;
        _animation = GetComponent(typeof(Animation)) as Animation;
		if (!_animation)
			Debug.Log("The character you would like to control doesn't have animations. Moving her might look weird.");
		
		// Cabeza
        cabeza = transform.Find("Cabeza");
		
		//Ojos
		Transform tortuga = transform.Find("Tortuga");
		shapekeys = tortuga.GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		//Eliminamos las curvas de las animaciones para el blendshape
		if(!skinCurvesDeleted){
			// Removes the listed blend-shape curves from every clip, so that the weights this
			// script sets are not overwritten by the animations; the serialized flag keeps it to a
			// single pass.
			foreach(object anim in this.animation){
				if(anim is AnimationState){
					var animState = anim as AnimationState;
					var myClip = animState.clip;
					myClip.SetCurve ("Tortuga", typeof(SkinnedMeshRenderer), "blendShape.Key1", null);
					myClip.SetCurve ("Tortuga", typeof(SkinnedMeshRenderer), "blendShape.Key2", null);
					myClip.SetCurve ("Tortuga", typeof(SkinnedMeshRenderer), "blendShape.EyesLeft", null);
					myClip.SetCurve ("Tortuga", typeof(SkinnedMeshRenderer), "blendShape.EyesRight", null);
					myClip.SetCurve ("Tortuga", typeof(SkinnedMeshRenderer), "blendShape.EyesUp", null);
					myClip.SetCurve ("Tortuga", typeof(SkinnedMeshRenderer), "blendShape.Happy", null);
				}
			}
			skinCurvesDeleted = true;
		}
	}

	public override void InitRight () {
		// Resetting to identity first and then setting LookRotation gives the same result as
		// LookRotation alone; -Z facing matches angle 0.
		transform.rotation = Quaternion.identity;
		transform.rotation = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
		_characterDirection = TurtleDirection.Right;
		angle = 0;
		Init();
	}
	
	public override void InitLeft () {
		transform.rotation = Quaternion.identity;
		transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		_characterDirection = TurtleDirection.Left;
		angle = -180;
		Init();
	}
	
	/// <summary>
	/// Must run after Awake, since it uses caparazon, cabeza, shapekeys and _animation.
	/// </summary>
	public override void Init () {
        // Hacemos visible a la tortuga
        UnTakeByBird();
        // Paramos cualquier invoke
        CancelInvoke();
        // Order matters: UnTakeByBird first detaches from any carrier and clears kinematic, then
        // CancelInvoke drops pending look, question or idle calls from the previous attempt.
        sobreCabeza = false;
        // Body collider and head collider on, shell off: the normal walking collision setup that
        // Salir also restores.
        GetComponent<Collider>().enabled = true;
        caparazon.collider.enabled = false;
        cabeza.collider.enabled = true;
		
		gameObject.layer = 11;
		
		// Movement stays in the Y-Z plane and the body never tips over, except after a defeat
		// explosion, which clears these constraints.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
		
		introDone = false;
		playSusto = false;
		derrotaDone = false;
		girando = false;
		// Update returns early without this camera, so a failed lookup here leaves the turtle
		// inert.
		mainCamera = GameObject.Find("/Camera");
        if (!mainCamera)
            Debug.Log("No Camera found");
        else {
            mainScript = (MainScript) mainCamera.GetComponent(typeof(MainScript));
            if (!mainScript)
                Debug.Log("No MainScript found");
        }
		transform.rigidbody.isKinematic = false;
		_characterState = TurtleState.Idle;
        this._animation.CrossFade(idleAnimation.name);
		transform.rigidbody.velocity = Vector3.zero;
		transform.rigidbody.angularVelocity = Vector3.zero;
		// Restores the height that Aplastar squashes to 0.05.
		var scale = transform.localScale;
		scale.y = 1;
		transform.localScale = scale;
		
		//Ojos
		shapekeys.SetBlendShapeWeight(0, 0);
		shapekeys.SetBlendShapeWeight(1, 0);
		shapekeys.SetBlendShapeWeight(2, 0);
		shapekeys.SetBlendShapeWeight(3, 0);
		shapekeys.SetBlendShapeWeight(4, 0);
		shapekeys.SetBlendShapeWeight(5, 0);
		// The first blink comes 5 s after Init; later ones are scheduled by setNextEye.
		timeStartEyes = Time.time + 5;
		eyesValue = 0;
		// Same 41 percent chance as setNextEye.
		lookUp = (Random.Range(0, 100) <= 40) ? true : false;
		lookingInvoked = false;
		(transform.GetComponent("Takeable") as Takeable).Init();
		Debug.Log("Turtle initialized at " + Time.realtimeSinceStartup);
	}
	
	/// <summary>
	/// Spawns a question-mark prefab above the turtle, offset 1.25 on X away from its facing side
	/// and 1.75 toward the facing Z.
	/// </summary>
	public override void question1 () {
		shapekeys.SetBlendShapeWeight(0, 100);
		Vector3 pos = new Vector3();
		if(_characterDirection == TurtleDirection.Right){
			pos = new Vector3(transform.position.x - 1.25f, transform.position.y + 1.75f, transform.position.z - 1.75f);
		}else{
			pos = new Vector3(transform.position.x + 1.25f, transform.position.y + 1.75f, transform.position.z + 1.75f);
		}
		// Resources.Load is called on each spawn; the instance is not parented, so it does not
		// follow the turtle.
		GameObject ques = Instantiate(Resources.Load("Prefabs/Interrogacion")) as GameObject;
		ques.transform.position = pos;
	}
	
	/// <summary>
	/// Mirror of question1 on X, so the two marks appear on opposite sides.
	/// </summary>
	public override void question2 () {
		shapekeys.SetBlendShapeWeight(0, 100);
		Vector3 pos = new Vector3();
		if(_characterDirection == TurtleDirection.Right){
			pos = new Vector3(transform.position.x + 1.25f, transform.position.y + 1.75f, transform.position.z - 1.75f);
		}else{
			pos = new Vector3(transform.position.x - 1.25f, transform.position.y + 1.75f, transform.position.z + 1.75f);
		}
		GameObject ques = Instantiate(Resources.Load("Prefabs/Interrogacion")) as GameObject;
		ques.transform.position = pos;
	}
	
	/// <summary>
	/// Decides whether this turtle takes player input this frame.
	/// </summary>
	public override bool soyYo () {
        // && binds tighter than ||: true for level 26 after victory, for any level 28, for a
        // player number above 0 when there is more than one player, or when this object is the
        // selected character.
        if (mainScript.level == 26 && mainScript.GetVictoria() || mainScript.level == 28 ||
           (mainScript.numeroJugadores > 1 && playerNum > 0) || this.gameObject == mainScript.GetSelectedCharacter()){
			return true;
		}
		return false;
	}
	
	public override void idle () {
		_characterState = TurtleState.Idle;
	}
	
	/// <summary>
	/// Returns true only on a fresh press: while the button is held, sinPulsar stays false until a
	/// release is seen, and Pulsar clears it again after a press is reported.
	/// </summary>
	public override bool checkAction () {
		if(!sinPulsar){
			// On iPhone without a Moga controller the on-screen isAPressed flag stands in for the
			// action button.
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				if(mainScript.mogaConnected){
					if(!IBInput.Instance().GetAction(playerNum))
						sinPulsar = true;
				}else{
					// With no touches the button counts as released; otherwise the release state
					// follows isAPressed.
					if(Input.touchCount == 0)
						sinPulsar = true;
					else
						sinPulsar = !mainScript.isAPressed;
				}
			}else{
				if(!IBInput.Instance().GetAction(playerNum))
					sinPulsar = true;
			}
		}else{
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				if(mainScript.mogaConnected){
					if(IBInput.Instance().GetAction(playerNum)){
						Pulsar();
						return true;
					}
				}else{
					if(mainScript.isAPressed){
						Pulsar();
						return true;
					}
				}
			}else{
				if(IBInput.Instance().GetAction(playerNum)){
					Pulsar();
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Re-arms the edge detection so the same held press is not reported twice.
	/// </summary>
	public override void Pulsar () {
		sinPulsar = false;
	}
	
	/// <summary>
	/// The conditional has the lowest precedence, so the whole &amp;&amp; expression picks touch
	/// flags or an analog axis beyond a 0.1 dead zone.
	/// </summary>
	public override bool checkMove () {
		return !mainScript.mogaConnected && Application.platform == RuntimePlatform.IPhonePlayer ? 
			(mainScript.isLeft || mainScript.isRight) : 
			Mathf.Abs(IBInput.Instance().GetHorizontal(playerNum)) > 0.1f;
	}
	
	/// <summary>
	/// Kinematic so that physics does not fight the carrier; Update then sinks the local position
	/// over 0.25 s.
	/// </summary>
	public override void TakeByBird () {
		_characterState = TurtleState.TakenByBird;
		rigidbody.isKinematic = true;
		posBeforeTake = transform.localPosition;
		rotBeforeTake = transform.rotation;
		takenTime = Time.time;
	}
	
	/// <summary>
	/// Also called at the start of Init, so any carrier link is dropped on every reset.
	/// </summary>
	public override void UnTakeByBird () {
		_characterState = TurtleState.Idle;
		rigidbody.isKinematic = false;
		transform.parent = null;
	}

	/// <summary>
	/// Runs every frame; the branches are exclusive: victory, Taken, or everything else including
	/// Thrown, TakenByBird and normal control.
	/// </summary>
	public override void Update () {
        // Nothing runs while parented to an object named "Pool".
        if (transform.parent && transform.parent.name == "Pool")
            return;
		if (!mainCamera)
			return;
		// Falling below y = -5 reports a defeat at Vector3.zero, every frame it stays below.
		if(transform.position.y < -5)
			mainScript.Derrota(Vector3.zero);

		// GANAR -------------
		if (mainScript.GetVictoria() && mainScript.level != 26) {
			// Victory clears blend shapes 0 to 4 and sets shape 5 to full.
			shapekeys.SetBlendShapeWeight(0, 0);
			shapekeys.SetBlendShapeWeight(1, 0);
			shapekeys.SetBlendShapeWeight(2, 0);
			shapekeys.SetBlendShapeWeight(3, 0);
			shapekeys.SetBlendShapeWeight(4, 0);
			shapekeys.SetBlendShapeWeight(5, 100);
        	if (_characterState == TurtleState.Idle || _characterState == TurtleState.Walking) {
				_animation.CrossFade(danceAnimation.name);
				_animation[danceAnimation.name].speed = 1.25f;
				// Spins 0.75 degrees per frame around its own up axis, signed by direction, while
				// dancing in place with z speed zeroed.
				transform.RotateAround (transform.position, transform.up, (_characterDirection != TurtleDirection.Right) ? -0.75f : 0.75f);
				var stopVelocity = transform.rigidbody.velocity;
				stopVelocity.z = 0;
				transform.rigidbody.velocity = stopVelocity;
			} else if (_characterState == TurtleState.Hidden) {
				// A hidden turtle first leaves its shell, then idle is invoked 0.25 s later so the
				// next frame can dance.
				Salir();
				Invoke("idle", .25f);
			} else if (_characterState == TurtleState.Swimming) {
			} else
				Invoke("idle", 0.2f);
		// Taken by Jugador
		}else if(_characterState == TurtleState.Taken){
			// The Taken state only polls checkAction to keep its press and release tracking
			// current; the rest of Update is skipped either way.
			if(soyYo()){
				if(!checkAction()){
					return;
				}
			}
		}
		else {
			// En el aire
			if(_characterState == TurtleState.Thrown){
				
				// While in the air the turtle uses body and head colliders, not the shell.
				GetComponent<Collider>().enabled = true;
				caparazon.collider.enabled = false;
		        cabeza.collider.enabled = true;
				//Quste giro al lanzarse
				if (Quaternion.Angle(transform.rotation, rotationTarget) > 3) {
					// Worked case: rotationLength 90 and 0.45 s elapsed gives 4.5 / 90 = 0.05; the
					// fraction grows each frame and the step stops within 3 degrees.
					float distCovered = (Time.time - rotationStartTime)*10;
					float fracJourney = distCovered / rotationLength;
					transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, fracJourney);
				}
				// The throw ends when the speed drops below 1 or it starts falling faster than 1
				// unit per second; until then the frame ends here.
				if (Mathf.Abs(Vector3.Distance(rigidbody.velocity, Vector3.zero)) < 1 || rigidbody.velocity.y < -1){
					_characterState = TurtleState.Idle;
					_animation.Play(danceAnimation.name);
					if (_characterDirection == TurtleDirection.Left) {
						transform.rotation = Quaternion.identity;
						transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
						_characterDirection = TurtleDirection.Left;
						angle = -180;
					}else{
						transform.rotation = Quaternion.identity;		
						transform.rotation = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
						_characterDirection = TurtleDirection.Right;
						angle = 0;
					}
					// Syncing rotationTarget and rotBeforeTake to the snapped rotation stops later
					// Lerp or snap-back code from pulling toward an older pose.
					rotationTarget = transform.rotation;
					rotBeforeTake = rotationTarget;
				}else
					return;
			}
			// Re-found every frame; the look, head and walk code below treat a conejo1 child as
			// something riding on the turtle.
			var conejo = transform.Find("conejo1");
			Vector3 posCabeza = new Vector3(cabeza.position.x, cabeza.position.y - 0.1f, cabeza.position.z);
			RaycastHit hitCabeza = new RaycastHit();
			// Sphere cast of radius 1 from 0.1 below the head, upward for 1 unit; once true,
			// sobreCabeza stays true until Init clears it.
			sobreCabeza = Physics.SphereCast(posCabeza, 1, Vector3.up, out hitCabeza, 1) || sobreCabeza;
			// CancelInvoke stops every pending Invoke on this component, including question and
			// idle calls, not only look.
			if(hitCabeza.collider != null || (_animation.IsPlaying(idleLookAnimation.name) && conejo != null)){
				CancelInvoke();
				lookingInvoked = false;
			}
			if(_characterState == TurtleState.TakenByBird){
				_animation.CrossFade(idleSwimAnimation.name);
				// The factor 4 turns 0.25 s into a 0 to 1 Lerp, e.g. 0.125 s after the grab places
				// it halfway to (0, -5, 0).
				if((Time.time - takenTime) <= .25f){
					transform.localPosition = Vector3.Lerp(posBeforeTake, new Vector3(0, -5, 0), (Time.time - takenTime) * 4);
				}
			}else if(Mathf.Abs(rigidbody.velocity.z) > 9){
				transform.rotation = rotBeforeTake;
			}
			else {
				// COntrol
				if(mainScript.GetControl() || (mainScript.GetVictoria() && mainScript.level == 26 || (mainScript.introRunning && mainScript.level == 28 && !playSusto))){		
					// Parpadeo
					if(Time.time > timeStartEyes){
						// Over the first 0.15 s the weight rises from 0 to 100; at 1.225 s the
						// second formula gives 100 - 0.5 * 100 = 50, reaching 0 at 1.3 s, after
						// which the next blink is scheduled.
						if(Time.time- timeStartEyes <= .15f){
							eyesValue = (((Time.time - timeStartEyes)) / .15f) * 100;
						}else if(Time.time- timeStartEyes <= 1.3f){
							eyesValue = 100 - (((Time.time - timeStartEyes - 1.15f)) / .15f) * 100;
						}else{
							setNextEye();
							eyesValue = 0;
						}
						
						// Sideways blinks use shape 2 when facing Right and shape 3 when facing
						// Left; upward looks use shape 4.
						if(!lookUp){
							if(_characterDirection == TurtleDirection.Right){
								shapekeys.SetBlendShapeWeight(2, eyesValue);
								shapekeys.SetBlendShapeWeight(3, 0);
								shapekeys.SetBlendShapeWeight(4, 0);
							}else{
								shapekeys.SetBlendShapeWeight(3, eyesValue);
								shapekeys.SetBlendShapeWeight(2, 0);
								shapekeys.SetBlendShapeWeight(4, 0);
							}
						}else{
							shapekeys.SetBlendShapeWeight(4, eyesValue);
							shapekeys.SetBlendShapeWeight(2, 0);
							shapekeys.SetBlendShapeWeight(3, 0);
						}
					}
					// ---
					var axis = 0.0f;
					bool esYo = soyYo();
					///// ------------- CONETOLES ------------
					if(esYo){
						// The active turtle clears MainScript's taking flag each controlled frame.
						mainScript.SetIsTaking(false);
						// Touch input has no analog value, so axisSimulation ramps by 0.25 per
						// frame toward -1 or 1 and snaps to 0 on a reversal; four frames of right
						// gives 0.25, 0.5, 0.75, 1.
						if(!mainScript.mogaConnected && Application.platform == RuntimePlatform.IPhonePlayer){
							if(mainScript.isLeft){
								if(axisSimulation > 0){
									axisSimulation = 0;
								}else if(axisSimulation > -1){
									axisSimulation = axisSimulation - 0.25f;
								}
								axis = (axisSimulation * .025f) * speed;
							}else if(mainScript.isRight){
								if(axisSimulation < 0){
									axisSimulation = 0;
								}else if(axisSimulation < 1){
									axisSimulation = axisSimulation + 0.25f;
								}
								axis = (axisSimulation * .025f) * speed;
							}else{
								// With neither side held the simulated axis decays 0.25 per frame
								// back to 0, which eases the turtle to a stop.
								if(axisSimulation < 0)
									axisSimulation = axisSimulation + 0.25f;
								else if(axisSimulation > 0)
									axisSimulation = axisSimulation - 0.25f;
								axis = (axisSimulation * .025f) * speed;
							}
						}else{
							// Non-touch input uses the raw axis directly; on a Moga axisSimulation
							// is only tracked, and only used when the raw value is exactly 0.
							float rawAxis = IBInput.Instance().GetHorizontal(playerNum);
							axis = rawAxis * .025f * speed;
							if(mainScript.mogaConnected){
								if (rawAxis < 0) {
									if(axisSimulation > 0){
										axisSimulation = 0;
									}else if(axisSimulation > -1){
										axisSimulation = axisSimulation - 0.25f;
									}
								}else if(rawAxis > 0) {
									if(axisSimulation < 0){
										axisSimulation = 0;
									}else if(axisSimulation < 1){
										axisSimulation = axisSimulation + 0.25f;
									}
								}else { //No apto
									if(axisSimulation < 0)
										axisSimulation = axisSimulation + 0.25f;
									else if(axisSimulation > 0)
										axisSimulation = axisSimulation - 0.25f;
									axis = (axisSimulation * .025f) * speed;
								}
							}
						}
						
					}else{
						// A turtle that is not under control decays toward 0 the same way, so it
						// coasts to a stop.
						if(axisSimulation < 0)
							axisSimulation = axisSimulation+0.25f;
						else if(axisSimulation > 0)
							axisSimulation = axisSimulation-0.25f;
						axis = (axisSimulation * .025f) * speed;
					}
					// Idle, Walking and Swimming share one movement block; Hiding, Hidden and
					// Leaving manage the shell.
					switch (_characterState) {
					case TurtleState.Idle:
					case TurtleState.Walking:
					case TurtleState.Swimming:
				        // A look is queued 1 to 3 s later only when idle with nothing on the head
				        // and no conejo1 child.
				        if (!sobreCabeza && conejo == null && !lookingInvoked && _characterState == TurtleState.Idle){
					        Invoke("look", Random.Range(1.0f, 3.0f));
							lookingInvoked = true;
						}
						// --------
						if (esYo && checkAction()) {
							// Esconder
							Esconder();
							return;
						}
						
						// Only moves when the turn has finished; while Swimming it needs agua to
						// be set.
						if (angle == 0 || angle == -180){
							// Velocity becomes forward times |axis|, so direction comes from the
							// facing and the axis sign only decides which way to turn.
							if(Mathf.Abs(axis) > 0.01f && (agua || _characterState != TurtleState.Swimming))
							{	
								//El comportamiento de agua o de rampa no va a ser distinto :P
								GetComponent<Rigidbody>().velocity = (Mathf.Abs(axis*-1) * (transform.forward));
							}
						}
						// On victory, or on level 28 with input, Z speed is forced to 5 in the
						// current sign, with a z speed of 0 counting as negative.
						if (mainScript.GetVictoria() || (mainScript.level == 28 && Mathf.Abs(axis) > 0.01f )) { //Pasarla mal
							var pushVelocity = transform.rigidbody.velocity;
							pushVelocity.z = 5f * ((transform.rigidbody.velocity.z <= 0)? -1:1);
							transform.rigidbody.velocity = pushVelocity;
						}
						// Check velocity for walk mode
						if(_animation){
							// With input the turtle walks or swims and takes the axis sign as its
							// facing, which the turn step below then rotates toward.
							if (Mathf.Abs(axis) > 0.01f) {
								if (_characterState != TurtleState.Swimming) {
									_characterState = TurtleState.Walking;
									// Walk playback speed follows the z speed, e.g. 2 units per
									// second plays at 1.2.
									_animation[walkAnimation.name].speed = Mathf.Abs(transform.rigidbody.velocity.z)*0.6f;
									_animation.CrossFade(walkAnimation.name);
									// Each 2 s of walk clip time is a cycle; frac is the position
									// in that cycle, and each half plays one step.
									float value = _animation[walkAnimation.name].time / 2.0f;
									float frac = value - Mathf.Floor(value);
									
									// lastStep parity alternates, so a step plays once when frac
									// passes 0.5 on an odd count and once when it wraps below on
									// an even count.
									if(frac > 0.5f) {
										if(lastStep % 2 == 1) {
											audio.volume = Preferences.GetFXVolume() / 100.0f;
											lastStep++;
											int randomInt = Mathf.RoundToInt(Random.Range(1, 7));
											switch(randomInt){
											case 1:
												audio.clip = step1;
												break;
											case 2:
												audio.clip = step2;
												break; 
											case 3:
												audio.clip = step3;
												break; 
											case 4:
												audio.clip = step4;
												break; 
											case 5:
												audio.clip = step5;
												break;
											case 6:
												audio.clip = step6;
												break;
											}
											audio.Play();
										}
									} else {
										// Incrementing from even makes the count odd, and 7 wraps
										// to 1, so the counter stays between 1 and 6 while
										// walking.
										if(lastStep % 2 == 0) {
											audio.volume = Preferences.GetFXVolume() / 100.0f;
											lastStep++;
											if(lastStep == 7) lastStep = 1;
											int randomInt = Mathf.RoundToInt(Random.Range(1, 7));
											switch(randomInt){
											case 1:
												audio.clip = step1;
												break;
											case 2:
												audio.clip = step2;
												break; 
											case 3:
												audio.clip = step3;
												break; 
											case 4:
												audio.clip = step4;
												break; 
											case 5:
												audio.clip = step5;
												break;
											case 6:
												audio.clip = step6;
												break;
											}
											audio.Play();
										}
									}
								} else {
									// Nadar
									_animation[swimAnimation.name].speed = Mathf.Abs(transform.rigidbody.velocity.z)*0.3f;
									// Swimming plays at half the walk rate per unit of z speed and
									// resets the footstep counter.
									_animation.CrossFade(swimAnimation.name);
									lastStep = 0;
								}
								if(axis < 0)
									_characterDirection = TurtleDirection.Left;
								else
									_characterDirection = TurtleDirection.Right;
							} else {
								// Without input the footstep counter resets and the z speed is
								// zeroed, so the turtle stops on the spot.
								lastStep = 0;
								if (_characterState != TurtleState.Swimming) {
									if (!_animation.IsPlaying(idleLookAnimation.name)) {
										if(!_animation.IsPlaying(lookAnimation.name))
											_animation.CrossFade(idleAnimation.name);
										else
											_animation.CrossFade(idleAnimation.name, 1.5f);
										_characterState = TurtleState.Idle;
									}
								}else{
									//Nadar en silencio
									_animation[idleSwimAnimation.name].speed = 0.5f;
									_animation.CrossFade(idleSwimAnimation.name);
								}
								// Kinematic is cleared here so that a stopped turtle falls and
								// collides normally.
								transform.rigidbody.isKinematic = false;
								var stopVelocity = transform.rigidbody.velocity;
								stopVelocity.z = 0;
								transform.rigidbody.velocity = stopVelocity;
							}
						}
						break;
					//  -------------------------------------
					case TurtleState.Hiding:
						// Re-issues the hide animation if another clip took over while hiding.
						if(_animation.isPlaying && _animation.clip.name != hideAnimation.name)
							_animation.CrossFade(hideAnimation.name);
						// Once the hide clip finishes the turtle becomes Hidden, plays the shell
						// sound at the FX volume and spawns a puff 0.5 below its center.
						if (!_animation.isPlaying) {
							_characterState = TurtleState.Hidden;
							// SFX entrar caparazón
							audioSrc.volume = Preferences.GetFXVolume()/100.0f;
							audioSrc.PlayOneShot(hitSound);
							Vector3 posResorte = new Vector3(this.transform.position.x, this.transform.position.y - 0.5f, this.transform.position.z);
							GameObject puff = Instantiate(Resources.Load("Prefabs/Puff"), posResorte, Quaternion.LookRotation(Vector3.right, Vector3.up)) as GameObject;
							puff.SetActive(true);
							
							// Shell center at 0.6 with gravity is the resting shell setup; the
							// Hiding branch below uses the same values outside its short window.
							CapsuleCollider shell = caparazon.collider as CapsuleCollider;
							Vector3 shellCenter = shell.center;
							shellCenter.y = 0.6f;
							shell.center = shellCenter;
							rigidbody.isKinematic = false;
							rigidbody.useGravity = true;
						}else{
							var tiempoEscondiendo = Time.time - hidingTime;
							// Between 0.1 and 0.35 s after Esconder the shell center is raised to
							// 1.5 and the body is held kinematic without gravity.
							if(tiempoEscondiendo > 0.1f && tiempoEscondiendo < 0.35f ){
								// SFX seguir entrando
								CapsuleCollider shell = caparazon.collider as CapsuleCollider;
								Vector3 shellCenter = shell.center;
								shellCenter.y = 1.5f;
								shell.center = shellCenter;
								rigidbody.isKinematic = true;
      							rigidbody.useGravity = false;
							}else{
								// El resto del tiempo
								CapsuleCollider shell = caparazon.collider as CapsuleCollider;
								Vector3 shellCenter = shell.center;
								shellCenter.y = 0.6f;
								shell.center = shellCenter;
								rigidbody.isKinematic = false;
								rigidbody.useGravity = true;
							}
						}
						
						break;
					//  -------------------------------------
					case TurtleState.Hidden:
						// Only the player in control can leave the shell, by pressing action or
						// moving.
						if(soyYo()){
							if(checkAction() || checkMove()){
								// Salir
								Salir();
								return;
							}
						}
						// Buttons are found by a straight 1 unit ray down, then a 1.25 radius
						// sphere cast, both on layer mask 256 and requiring the Button tag.
						RaycastHit hitButtonDown = new RaycastHit();
						RaycastHit hitButtonNear = new RaycastHit();
						var posRayButtonDown = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
						if(debug)
							Debug.DrawRay(posRayButtonDown, -Vector3.up, Color.red, 5.0f);
						bool botonPulsado = false;
						// The pressed button is remembered in boton so that Leaving can later send
						// it NoPulsar.
						if(Physics.Raycast(posRayButtonDown, -Vector3.up, out hitButtonDown, 1.0f, 256) && hitButtonDown.transform.tag == "Button"){
							boton = hitButtonDown.transform.gameObject;
							boton.SendMessage("Pulsar");
							botonPulsado = true;
						}
						
						if(botonPulsado == false) {
							if(Physics.SphereCast(posRayButtonDown, 1.25f, -Vector3.up, out hitButtonNear, 1.0f, 256) && hitButtonNear.transform.tag == "Button"){
								boton = hitButtonNear.transform.gameObject;
								boton.SendMessage("Pulsar");
							}
						}
						// A hidden turtle never slides along Z.
						var hiddenVelocity = transform.rigidbody.velocity;
						hiddenVelocity.z = 0;
						transform.rigidbody.velocity = hiddenVelocity;
						break;
					//  -------------------------------------
					case TurtleState.Leaving:
						// When the leave clip ends the turtle is back to Idle.
						if (!_animation.isPlaying) {
							_characterState = TurtleState.Idle;
							_animation.Play(idleAnimation.name);
						}
						RaycastHit hitButtonUp = new RaycastHit();
						var posRayButtonUp = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
						if(debug)
							Debug.DrawRay(posRayButtonUp, -Vector3.up, Color.red, 5.0f);
						
						// Leaving releases the remembered button when anything on mask 256 is
						// within 1 unit below and boton is set.
						if(Physics.Raycast(posRayButtonUp, -Vector3.up, out hitButtonUp, 1.0f, 256) && boton){
							boton.SendMessage("NoPulsar");
							boton = null;
						}
						break;
					}
				} else {
					// Intro reaction for levels 9, 4 and 10 while control is off: one look with
					// two timed question marks.
					if(!mainScript.GetVictoria()  && !introDone){
						switch(mainScript.level){
							case 9:
								_animation[lookAnimation.name].speed = 0.7f;
								_animation.CrossFade(lookAnimation.name);
								introDone = true;
								Invoke("question1", 1f);
								Invoke("question2", 2.25f);
							break;
							case 10:
							case 4:
								_animation[lookAnimation.name].speed = 0.7f;
								_animation.CrossFade(lookAnimation.name);
								introDone = true;
								Invoke("question1", 0.75f);
								Invoke("question2", 1.75f);
							break;
						}
					}
					// A defeat with a non-zero explosion point launches the turtle once: it is
					// detached, moved to layer 19, unconstrained, given a spin and pushed in Z
					// away from the explosion.
					if(mainScript.GetDerrota() && !derrotaDone && mainScript.GetExplosion() != Vector3.zero){
						transform.parent = null;
						transform.gameObject.layer = 19;
						derrotaDone = true;
						rigidbody.constraints = RigidbodyConstraints.None;
						cabeza.collider.enabled = false;
						var explosion = mainScript.GetExplosion();
						// Explosion in front on Z pushes toward -Z, otherwise toward +Z; X and Y
						// are always -10 and 15.
						if(explosion.z > this.transform.position.z)
							transform.rigidbody.velocity = new Vector3(-10, 15, -5);
						else
							transform.rigidbody.velocity = new Vector3(-10, 15, 5);
						rigidbody.angularVelocity = new Vector3(10, 20, 10);
						_animation.CrossFade(danceAnimation.name);
						var tmpGotas = transform.Find("Gotas");
						if(tmpGotas != null)
							tmpGotas.parent = null;
						
					}
				}
				// Girar la tortuga
				if(_characterDirection.Equals(TurtleDirection.Left)) {
					// Turning runs at 900 degrees per second toward -180; the first frame only
					// records the time and returns, which skips the ground check for that frame.
					if (angle > -180) {
						if(!girando){
							girando = true;
							timeLastFrame2 = Time.time;
							return;
						}else{
							float giro = 0;
							// Example: 0.05 s gives 45 degrees; from angle -150 that would pass
							// -180, so it is clamped to 30 and angle ends at exactly -180.
							giro = ((Time.time - timeLastFrame2) * 900);
							if(angle - giro < - 180)
								giro = angle + 180;
							transform.RotateAround (transform.position, transform.up, giro);
							angle -= giro;
							timeLastFrame2 = Time.time;
						}
					} else {
						girando = false;
					}
				} else {
					// Mirror of the left turn, rotating back toward angle 0.
					if (angle < 0) {
						if(!girando){
							girando = true;
							timeLastFrame2 = Time.time;
							return;
						}else{
							// Clamped so angle never passes 0, e.g. -20 with a 45 degree step
							// rotates only 20.
							float giro = (Time.time - timeLastFrame2) * 900;
							if(angle + giro > 0)
								giro = -angle;
							transform.RotateAround (transform.position, transform.up, -giro);
							angle += giro;
							timeLastFrame2 = Time.time;
						}
					} else{
						girando = false;
					}
				}
				
				//Si no esta agua
				if(!mainScript.GetDerrota()){
					
					// Ground is found by 2 unit rays down from 0.5 above the turtle and from one
					// unit in front; no hit on layerMask means it is in water.
					var rayorig = new Vector3(this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z);
					var rayFor = rayorig + this.transform.forward;
					if(debug){
						Debug.DrawRay(rayorig, -Vector3.up * 2.0f, Color.red, 5.0f);
						Debug.DrawRay(rayFor, -Vector3.up * 2.0f, Color.yellow, 5.0f);
					}
					// On ground: a turtle that was Swimming gets a Gotas drip effect, and the
					// state becomes Idle below 0.1 z speed and Walking otherwise.
					if(Physics.Raycast(rayorig, -Vector3.up, 2, layerMask) ||
						Physics.Raycast(rayFor, -Vector3.up, 2, layerMask)){
						
						if(_characterState != TurtleState.Hiding && _characterState != TurtleState.Hidden && _characterState != TurtleState.Leaving){
							if(_characterState == TurtleState.Swimming){
								// The drips sit slightly above and ahead of the turtle, 1.25 along
								// Z by facing, scaled to 0.4 and parented so they move with it;
								// the defeat launch detaches them.
								var posGotas = new Vector3(this.transform.position.x - 0.2f, this.transform.position.y + 0.25f, this.transform.position.z + ((_characterDirection == TurtleDirection.Left) ? 1.25f : -1.25f));
								var gotas = Instantiate(Resources.Load("Prefabs/Gotas"), posGotas, Quaternion.LookRotation(-Vector3.up, Vector3.forward)) as GameObject;
								gotas.transform.localScale = gotas.transform.localScale*0.4f;
								gotas.transform.parent = transform;
								gotas.name = "Gotas";
							}
							if(Mathf.Abs(transform.rigidbody.velocity.z) < 0.1f)
								_characterState = TurtleState.Idle;
							else if (_characterState != TurtleState.Walking) {
								_characterState = TurtleState.Walking;
							}
						}
						RaycastHit hitRotation = new RaycastHit();
						// Slope alignment: the ground normal on mask 256 within 2.5 units, when
						// under 75 degrees from vertical, defines a target with that normal as up
						// and forward taken from right crossed with the normal.
						if(Physics.Raycast(rayorig, -Vector3.up, out hitRotation, 2.5f, 256) && Vector3.Angle(Vector3.up, hitRotation.normal) < 75f) { 
							
							// The target only changes when it differs by more than 5 degrees,
							// which keeps the Lerp start time from resetting every frame on uneven
							// ground.
							if (Quaternion.Angle(rotationTarget, Quaternion.LookRotation(Vector3.Cross(transform.right, hitRotation.normal), hitRotation.normal)) > 5) {
								rotationTarget = Quaternion.LookRotation(Vector3.Cross(transform.right, hitRotation.normal), hitRotation.normal);
								rotationStartTime = Time.time;
								rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
							}
							if (Quaternion.Angle(transform.rotation, rotationTarget) > 3) {
								float distCovered = (Time.time - rotationStartTime)*10;
								float fracJourney = distCovered / rotationLength;
								transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, fracJourney);
							}
						}

						// While walking, a 2.6 unit ray along world Z in the facing direction,
						// from 0.35 up, stops the turtle at any layerMask hit not tagged Button.
						if(_characterState.Equals(TurtleState.Walking)) {
							RaycastHit hitWall = new RaycastHit();
							var rayorigWall = new Vector3(this.transform.position.x, this.transform.position.y + 0.35f, this.transform.position.z);
							if(debug)
								Debug.DrawRay(rayorigWall, transform.forward, Color.blue, 5.0f);
							if(Physics.Raycast(rayorigWall, (Vector3.forward * ((_characterDirection != TurtleDirection.Left) ? -1f : 1f)), out hitWall, 2.6f, layerMask) && hitWall.collider.gameObject.tag != "Button") {
								var wallVelocity = transform.rigidbody.velocity;
								wallVelocity.z = 0;
								transform.rigidbody.velocity = wallVelocity;
								_animation.CrossFade(idleAnimation.name);
								_characterState = TurtleState.Idle;
							}
						}
							
					}else{
						// In water the turtle swims unless it is in a shell state, and is lerped
						// back to the upright facing for its direction.
						if(_characterState != TurtleState.Hiding && _characterState != TurtleState.Hidden && _characterState != TurtleState.Leaving)
							_characterState = TurtleState.Swimming;
						if (_characterDirection == TurtleDirection.Right) {
							if (Quaternion.Angle(rotationTarget, Quaternion.LookRotation(-Vector3.forward, Vector3.up)) > 3) {
								rotationTarget = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
								rotationStartTime = Time.time;
								rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
							}
						} else if (_characterDirection == TurtleDirection.Left) {
							if (Quaternion.Angle(rotationTarget, Quaternion.LookRotation(Vector3.forward, Vector3.up)) > 3) {
								rotationTarget = Quaternion.LookRotation(Vector3.forward, Vector3.up);
								rotationStartTime = Time.time;
								rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
							}
						}
						// Same Lerp as the slope case, stopping within 3 degrees.
						if (Quaternion.Angle(transform.rotation, rotationTarget) > 3) {
							float distCovered = (Time.time - rotationStartTime)*10;
							float fracJourney = distCovered / rotationLength;
							transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, fracJourney);
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Starts hiding: any conejo1 child is freed as a solid body, collisions switch to the shell,
	/// and hidingTime starts the timing used by the Hiding case.
	/// </summary>
	public override void Esconder () {
		var conejo = transform.FindChild("conejo1");
		if(conejo != null){
			conejo.parent = null;
			conejo.rigidbody.isKinematic = false;
			conejo.collider.isTrigger = false;
		}
		
		this.GetComponent<Collider>().enabled = false;
		caparazon.collider.enabled = true;
        cabeza.collider.enabled = false;
		_animation.CrossFade(hideAnimation.name);
		
		// Hiding is the in-between state; Update moves it to Hidden when the hide clip ends.
		_characterState = TurtleState.Hiding;
		hidingTime = Time.time;
	}
	
	/// <summary>
	/// Restores body and head colliders and plays the leave clip; Update returns to Idle when it
	/// finishes.
	/// </summary>
	public override void Salir () {
		this.GetComponent<Collider>().enabled = true;
		caparazon.collider.enabled = false;
        cabeza.collider.enabled = true;
		_animation.Play(leaveAnimation.name);
		_characterState = TurtleState.Leaving;
	}
	
	/// <summary>
	/// Squashes the turtle to 0.05 of its height and freezes it; Init restores the scale.
	/// </summary>
	public override void Aplastar () {
		var flatScale = transform.localScale;
		flatScale.y = 0.05f;
		transform.localScale = flatScale;
		transform.rigidbody.isKinematic = true;
		// The defeat is only reported during active play that is not already won.
		if(!mainScript.GetVictoria() && mainScript.GetControl())
			mainScript.Derrota(Vector3.zero);
	}
	
    [System.Serializable]
    enum TurtleDirection {
        Left,
        Right
    }
    /// <summary>
    /// States read by Update: Hiding, Hidden and Leaving are the shell cycle, TakenByBird and Taken
    /// are carried states, and Thrown ends when the speed settles.
    /// </summary>
    [System.Serializable]
    enum TurtleState {
        Idle,
        Walking,
        Hiding,
        Hidden,
        Leaving,
        Swimming,
        TakenByBird,
        Taken,
        Thrown
    }
}
