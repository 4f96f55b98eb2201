/*
 * Controls one rabbit character whose movement runs along the world z axis, with x position frozen
 * by Init. It reads input, moves a Rigidbody, picks and phase-matches legacy Animation clips,
 * drives blend-shape weights 0 to 5 for face and push poses, and plays footstep and effect sounds.
 * FixedUpdate is the hub: after early exits for scripted states it branches on _characterState,
 * probes walls, ceilings and ground with ray and sphere casts, and hands jump arcs to
 * gestionDelSalto. The input helpers checkAxis, checkAction and checkLibera keep ramp or latch
 * state in fields, so every extra call in a step changes what later calls return. Outside code
 * steers the rabbit through the IBPlayer overrides, which mostly set a state plus timing fields
 * that FixedUpdate then acts on, and several methods are reached by name through Invoke,
 * InvokeRepeating or SendMessage, so renaming them breaks those calls without a compile error.
 */
using UnityEngine;
using Boo.Lang.Runtime; using UnityScript.Lang;

[System.Serializable]
public class Rabbit : IBPlayer {

	/// <summary>
	/// Every clip is looked up by name in the legacy Animation component, for example
	/// animation[clip.name].speed, so each clip must also be in that component's clip list.
	/// </summary>
	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip slowWalkAnim;
	public AnimationClip slowWalkAnim2;
	public AnimationClip walkOverBombAnim;
	public AnimationClip jumpAnimation;
	public AnimationClip fallAnimation;
	public AnimationClip landingAnimation;
	public AnimationClip victoryAnimation;
	public AnimationClip angryAnimation;
	public AnimationClip stampingAnimation;
	public AnimationClip empujarAnimation;
	public AnimationClip empujarLeftAnimation;
	public AnimationClip onTurtleAnimation;
	public AnimationClip repelidoAnim;

	/// <summary>
	/// Prefab spawned at the midpoint of the two foot bones on each footstep of the two faster walk
	/// tiers, turned to match the facing.
	/// </summary>
	public GameObject ghit;
	/// <summary>
	/// Ear bones. LateUpdate overrides their local x rotation while topaOrejas is set.
	/// </summary>
	public Transform orejaIzq;
	public Transform orejaDer;
	/// <summary>
	/// Foot bones, read only to place ghit.
	/// </summary>
	public Transform pieRight;
	public Transform pieLeft;

	/// <summary>
	/// jumpSound plays in salto, hitSound on a hard landing, chapoteoSound in Ahogar, mordiscoSound
	/// through mordisco, and punchedSound in reizq and reder.
	/// </summary>
	public AudioClip jumpSound;
	public AudioClip hitSound;
	public AudioClip chapoteoSound;
	public AudioClip mordiscoSound;
	public AudioClip punchedSound;
	/// <summary>
	/// The paso clips play on the two faster walk tiers.
	/// </summary>
	public AudioClip paso1;
	public AudioClip paso2;
	public AudioClip paso3;
	public AudioClip paso4;
	public AudioClip paso5;
	public AudioClip paso6;

	/// <summary>
	/// The step clips play on the slowest tier. FixedUpdate checks whether the current clip name
	/// starts with "step" or "paso" to detect a switch between the sets, so the asset names matter.
	/// </summary>
	public AudioClip step1;
	public AudioClip step2;
	public AudioClip step3;
	public AudioClip step4;
	public AudioClip step5;
	public AudioClip step6;

	/// <summary>
	/// Footstep latch. It is odd after a step has fired in the first half of a cycle and even once
	/// the next step is armed. It is reset to 0 when the rabbit stands still or the clip set
	/// changes.
	/// </summary>
	int lastStep = 0;

	/// <summary>
	/// layerMask limits the three downward ground rays and the grounding sphere cast. empujarMask
	/// limits the forward push probe.
	/// </summary>
	public LayerMask layerMask;
	public LayerMask empujarMask;
	/// <summary>
	/// Added in Start and used only through PlayOneShot, which leaves its clip field unchanged.
	/// </summary>
	public AudioSource audioSrc;
	/// <summary>
	/// Assigned in Awake from the child "RabbitMesh". Init and Ahogar write to it, so Awake must
	/// run before them.
	/// </summary>
	public SkinnedMeshRenderer shapekeys;
	/// <summary>
	/// Guard so Awake strips the blend-shape curves only once. Because it is serialized, it can
	/// already arrive true.
	/// </summary>
	public bool skinCurvesDeleted = false;
	/// <summary>
	/// Raises speed to 255 in Awake, skips the per-level intros and allows the extra airborne jump
	/// in FixedUpdate.
	/// </summary>
	public bool alternativo;

	public GameObject mainCamera;
	/// <summary>
	/// Found on the "/Camera" object in Init and again in FixedUpdate. Nearly every path
	/// dereferences it.
	/// </summary>
	public MainScript mainScript;
	public Collider leftDPad;
	public Collider rightDPad;
	/// <summary>
	/// Scales x in checkAxis. The constructor default is 5.
	/// </summary>
	public float speed;
	public float angle;
	/// <summary>
	/// Ramp value held on multiples of 0.25 in [-1, 1]. checkAxis moves it one step per call and
	/// derives x from it.
	/// </summary>
	public float axisSimulation;
	/// <summary>
	/// True once the action input has been seen released. checkAction accepts a press only while it
	/// is true.
	/// </summary>
	public bool sinPulsar;
	/// <summary>
	/// The same release latch for the horizontal axis, used by checkLibera.
	/// </summary>
	public bool sinMover;
	/// <summary>
	/// Signed horizontal input for this step, positive for Right. Its magnitude drives walking
	/// velocity and airborne steering.
	/// </summary>
	public float x;

	private float timeLastTouch;
	public bool derrotaDone;

	/// <summary>
	/// FixedUpdate branches on this. Taken, TakenBySpider, Thrown, Ahogado and Repelido are entered
	/// through the public methods. The remaining states mostly cycle among themselves: Jumping to
	/// Falling to Landing to Idle or Walking.
	/// </summary>
	public enum RabbitState
	{
		Idle,
		Walking,
		Jumping,
		Falling,
		Landing,
		Taken,
		TakenBySpider,
		Thrown,
		Ahogado,
		Repelido
	}

	public RabbitState _characterState;

	/// <summary>
	/// Left and Right give the facing. Stop is only a return value of checkLibera, and no method
	/// here assigns it to _characterDirection.
	/// </summary>
	public enum RabbitDirection
	{
		Left,
		Right,
		Stop
	}

	public RabbitDirection _characterDirection;

	/// <summary>
	/// Cleared by Init. The no-control branch runs the per-level intro once and then sets it.
	/// </summary>
	public bool introDone;

	public bool debug;
	public bool debug2;

	/// <summary>
	/// Shared by every smooth turn: throw, slope alignment and jump facing. Each step uses fraction
	/// = (now - rotationStartTime) * rate / rotationLength. A 90 degree turn at rate 30 reaches
	/// fraction 1 after 3 s, but because each Lerp starts from the already moved rotation, most of
	/// the gap closes sooner.
	/// </summary>
	public float rotationStartTime;
	public float rotationLength;
	public Quaternion rotationTarget;

	/// <summary>
	/// Start time of the angry blend-shape pulse.
	/// </summary>
	private float timeStamp;
	/// <summary>
	/// Time the facing turn last advanced. Each turn step is the elapsed time since it, times 1700
	/// degrees.
	/// </summary>
	private float timeLastFrame2;
	/// <summary>
	/// True while angle is between the two facings. Ground walking velocity is withheld while it is
	/// set.
	/// </summary>
	public bool girando=false;
	/// <summary>
	/// Z velocity applied while airborne. Right faces -z, so negative values carry a Right-facing
	/// rabbit forward.
	/// </summary>
	public float horizontalForce;
	/// <summary>
	/// Jumps since the rabbit was last grounded. salto increments it and the grounding sphere cast
	/// resets it.
	/// </summary>
	public int saltos;
	public float timeLastJump;
	/// <summary>
	/// Set each step when either ceiling probe above the ears hits something.
	/// </summary>
	public bool topaOrejas;
	public bool topando;
	/// <summary>
	/// Set by a collision with a "Player3" object. It switches grounding from physics to parenting.
	/// </summary>
	public bool isOnTurtle;
	/// <summary>
	/// Set from outside through OnBomb and NotOnBomb. It slows walking and selects
	/// walkOverBombAnim.
	/// </summary>
	public bool onBomb;
	/// <summary>
	/// The box currently receiving push messages, or null.
	/// </summary>
	public GameObject caja;
	public float timeAhogado;

	/// <summary>
	/// angryValue is the 0..1 pulse on shape 0. A positive angryOffset means the pulse is rising,
	/// and -1 means it is holding or falling.
	/// </summary>
	public bool angryControl;
	public float angryValue;
	public float angryOffset;
	/// <summary>
	/// Time the next blink starts. eyesValue is the current weight of shape 1, from 0 to 100.
	/// </summary>
	private float timeStartEyes = 0;
	private float eyesValue = 0;
	/// <summary>
	/// When true, the next blink is a double blink.
	/// </summary>
	public bool doubleEye;

	/// <summary>
	/// The captor while TakenBySpider. startTime and journeyTime drive the pull toward it, and
	/// target and targetRot hold the goal pose.
	/// </summary>
	public GameObject spider;
	public float startTime;
	public float journeyTime;
	public Vector3 target;
	public Quaternion targetRot;

	/// <summary>
	/// Scripted overrides. playSusto freezes FixedUpdate in a stamping pose, playDerecha forces
	/// right input in checkAxis, and playTorito ends each step after the angry pulse.
	/// </summary>
	private bool playSusto;
	public bool playDerecha;
	public bool playTorito;

	/// <summary>
	/// Serialized values from the scene or prefab are applied after construction, so these only act
	/// as defaults.
	/// </summary>
	public Rabbit() {
		speed = 5.0f;
		angryValue = 0.05f;
		angryOffset = 1.0f;
		timeLastTouch = -1.0f;
		journeyTime = 0.7f;
		debug = true;
		debug2 = true;
		rotationTarget = Quaternion.identity;
	}

	/// <summary>
	/// Clears the other two overrides so only the forced right input stays active.
	/// </summary>
	public override void PlayDerecha (){playDerecha = true;playSusto = false;playTorito=false;}
	public override void StopDerecha (){playDerecha = false;}
	/// <summary>
	/// Only sets the flag. It stays on until PlayDerecha or PlayTorito clears it.
	/// </summary>
	public override void PlaySusto (){playSusto = true;}
	/// <summary>
	/// Called by name through Invoke in the Repeler methods. It ends Repelido 1 s after it began.
	/// </summary>
	public override void parado (){this._characterState = RabbitState.Idle;}
	/// <summary>
	/// FixedUpdate returns early while Repelido. That leaves the knock-back velocity that reizq
	/// sets 0.25 s later to physics until parado restores Idle at 1 s.
	/// </summary>
	public override void RepelerIzquierda (){      	
		this._characterState = RabbitState.Repelido;
		Invoke("reizq",0.25f);
		Invoke("parado",1f);
	}
	/// <summary>
	/// Spawns the hit prefab 2 units above the rabbit and sets z velocity to +15, keeping x and y.
	/// It plays punchedSound at the FX volume, scaled from 0..100 to 0..1, and cross-fades
	/// repelidoAnim.
	/// </summary>
	public override void reizq (){
		Vector3 position = transform.position;
		position.y += 2.0f;
		Instantiate(Resources.Load("Prefabs/GolpePaloma"), position, Quaternion.identity);
		Vector3 velocity = rigidbody.velocity;
		velocity.z = 15.0f;
		rigidbody.velocity = velocity;
		audio.clip = punchedSound;
		audio.volume = Preferences.GetFXVolume() / 100f;
		audio.Play();
		animation.CrossFade(repelidoAnim.name);
		Debug.Log("Repeler Conejo Izquierda");
	}

	/// <summary>
	/// Mirrors RepelerIzquierda through reder, which sets z velocity to -15.
	/// </summary>
	public override void RepelerDerecha (){
		this._characterState = RabbitState.Repelido;
		Invoke("reder",0.25f);
		Invoke("parado",1f);
	}
	/// <summary>
	/// Same sequence as reizq with the z velocity reversed.
	/// </summary>
	public override void reder (){
		Vector3 position = transform.position;
		position.y += 2.0f;
		Instantiate(Resources.Load("Prefabs/GolpePaloma"), position, Quaternion.identity);
		Vector3 velocity = rigidbody.velocity;
		velocity.z = -15.0f;
		rigidbody.velocity = velocity;
		audio.clip = punchedSound;
		audio.volume = Preferences.GetFXVolume() / 100f;
		audio.Play();
		animation.CrossFade(repelidoAnim.name);
		Debug.Log("Repeler Conejo Derecha");
	}

	/// <summary>
	/// FixedUpdate's Taken branch then plays stamping, starts the repeating Enfadar and waits for
	/// an action press. Pulsar releases the rabbit through Takeable.UnTake.
	/// </summary>
	public override void TakeLikeBomb (){this._characterState = RabbitState.Taken;}

	public override void OnBomb (){onBomb = true;}

	public override void NotOnBomb (){onBomb = false;}

	public override bool IsOnBomb (){return onBomb;}

	/// <summary>
	/// targetRot starts facing -x and is tilted by at most 35 degrees toward a pose facing up.
	/// FixedUpdate pulls position and rotation toward the spider with fraction (now - startTime) /
	/// journeyTime, so with journeyTime 0.7 the fraction reaches 1 after 0.7 s.
	/// </summary>
	public override void TakeBySpider (GameObject s){
		_characterState = RabbitState.TakenBySpider;
		spider = s;
		startTime = Time.time;
		targetRot = Quaternion.LookRotation(-Vector3.right, Vector3.up);
		Quaternion antirotation =  Quaternion.LookRotation(Vector3.up, Vector3.right);
		targetRot = Quaternion.RotateTowards(targetRot, antirotation, 35.0f);
	}

	/// <summary>
	/// Restores layer 11 and dynamic physics, unparents the rabbit and leaves it Falling. Init also
	/// calls this, and Init sets Idle afterwards, which replaces the Falling state. It also stops
	/// the Enfadar repeats started by the taken branches.
	/// </summary>
	public override void UnTakeBySpider (){
		spider = null;
		_characterState = RabbitState.Falling;
		this.transform.gameObject.layer = 11;
		this.transform.rigidbody.isKinematic = false;
		this.transform.parent = null;
		if (IsInvoking("Enfadar")) CancelInvoke("Enfadar");
	}

	/// <summary>
	/// Edge detector on x with a 0.1 dead zone. Once the axis has been centred, the first step past
	/// +0.1 returns Right and the first past -0.1 returns Left. Every other step returns Stop, so
	/// holding the stick reports one direction per push. It calls checkAxis, so it also advances
	/// the ramp.
	/// </summary>
	public override Rabbit.RabbitDirection checkLibera (){
		checkAxis();
		Rabbit.RabbitDirection result;
		if (!sinMover){
			if (Mathf.Abs(x) <= 0.1f) {
				sinMover = true;
				result = Rabbit.RabbitDirection.Stop;
				return result;
			}
		} else {
			if (x > 0.1f) {
				sinMover = false;
				result = Rabbit.RabbitDirection.Right;
				return result;
			}
			if (x < -0.1f) {
				sinMover = false;
				result = Rabbit.RabbitDirection.Left;
				return result;
			}
		}
		result = Rabbit.RabbitDirection.Stop;
		return result;
	}

	/// <summary>
	/// Writes x for this step. For the controlled rabbit there are three sources: forced right
	/// input gives x = speed; on iPhone with mogaConnected false the on-screen arrows ramp
	/// axisSimulation; otherwise the platform axis is read. At speed 5 a full ramp gives x = 1 *
	/// 0.025 * 5 = 0.125, and at speed 255 it gives 6.375.
	/// </summary>
	public override void checkAxis (){
		if (this.soyYo()) {
			mainScript.SetIsTaking(false);
			if (playDerecha) {
				// Forced input skips the 0.025 factor, so it is 40 times a full ramp: 5 against
				// 0.125 at speed 5.
				this.x = 1.0f * this.speed;
			} else 	if (!this.mainScript.mogaConnected && Application.platform == RuntimePlatform.IPhonePlayer) {
				if (this.mainScript.isLeft) {
					// Pressing against the current ramp direction first snaps it to 0, so a
					// reversal costs one extra call. From +1, pressing left gives 0, then -0.25,
					// then -0.5.
					if (this.axisSimulation > 0){
						this.axisSimulation = 0;
					} else if (this.axisSimulation > -1.0f){
						this.axisSimulation -= 0.25f;
					}
					// Four calls from 0 reach -1, giving x = -0.125 at speed 5. After three calls
					// x is -0.09375, still inside checkLibera's 0.1 dead zone.
					this.x = this.axisSimulation * 0.025f * this.speed;
				} else if (this.mainScript.isRight) {
					if (this.axisSimulation < 0){
						this.axisSimulation = 0;
					} else if (this.axisSimulation < 1.0f){
						this.axisSimulation += 0.25f;
					}
					this.x = this.axisSimulation * 0.025f * this.speed;
				} else {
					// With no arrow held, the ramp moves 0.25 toward 0 per call. Values stay on
					// multiples of 0.25, so the ramp lands exactly on 0.
					if (this.axisSimulation < 0){
						this.axisSimulation += 0.25f;
					} else if (this.axisSimulation > 0){
						this.axisSimulation -= 0.25f;
					}
					this.x = this.axisSimulation * 0.025f * this.speed;
				}
			} else {
				// The raw axis sets x directly. On a joystick the ramp is still tracked, so it
				// holds a current value when the stick centres.
				float hor = IBInput.Instance().GetHorizontal(playerNum);
				this.x = hor * 0.025f * this.speed;
				if (IBInput.Instance().IsUsingJoystick(playerNum)) {
					if(hor < 0){
						if (this.axisSimulation > 0){
							this.axisSimulation = 0;
						} else if (this.axisSimulation > -1.0f){
							this.axisSimulation -= 0.25f;
						}
					}
					else if(hor > 0){
						if (this.axisSimulation < 0){
							this.axisSimulation = 0;
						} else if (this.axisSimulation < 1.0f){
							this.axisSimulation += 0.25f;
						}

					}
					else{
						// With the joystick centred, x comes from the decaying ramp instead of the
						// zero axis. The rabbit eases to a stop over up to four calls.
						if (this.axisSimulation < 0){
							this.axisSimulation += 0.25f;
						} else if (this.axisSimulation > 0){
							this.axisSimulation -= 0.25f;
						}
						this.x = this.axisSimulation * 0.025f * this.speed;
					}
				}
			}
		} else {
			// For a rabbit that is not controlled, the ramp decays toward 0 and x follows it.
			if (this.axisSimulation < 0){
				this.axisSimulation += 0.25f;
			} else if (this.axisSimulation > 0){
				this.axisSimulation -= 0.25f;
			}
			this.x = this.axisSimulation * 0.025f * this.speed;
		}
	}

	/// <summary>
	/// The Thrown branch of FixedUpdate turns toward rotationTarget at rate 10. It holds Thrown
	/// until speed drops under 1 or vertical velocity falls below -1, then switches to Falling and
	/// carries the z velocity into horizontalForce. When the direction is neither Left nor Right,
	/// the previous rotation target is kept.
	/// </summary>
	public override void Throw (){
		this._characterState = RabbitState.Thrown;
		shapekeys.SetBlendShapeWeight (2, 100.0f);
		RabbitDirection dir = (RabbitDirection)this._characterDirection;
		if (dir == RabbitDirection.Right) {
			rotationTarget = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
			this.rotationStartTime = Time.time;
			this.rotationLength = Quaternion.Angle((Quaternion)this.transform.rotation, this.rotationTarget);
		} else if (dir == RabbitDirection.Left) {
			rotationTarget = Quaternion.LookRotation(Vector3.forward, Vector3.up);
			this.rotationStartTime = Time.time;
			this.rotationLength = Quaternion.Angle((Quaternion)this.transform.rotation, this.rotationTarget);
		}
	}

	/// <summary>
	/// True for both airborne states.
	/// </summary>
	public override bool IsJumping (){
		bool result = this._characterState == RabbitState.Jumping;
		if (!result){
			result = this._characterState == RabbitState.Falling;
		}
		return result;
	}

	/// <summary>
	/// Adds a new AudioSource component for one-shot sounds, non-looping and silent on awake.
	/// </summary>
	public override void Start() {
		audioSrc = (AudioSource)this.gameObject.AddComponent (typeof(AudioSource));
		audioSrc.loop = false;
		audioSrc.playOnAwake = false;
		audioSrc.clip = jumpSound;
		audioSrc.volume = 0.6f;
		
	}

	/// <summary>
	/// Triggers defeat and the camera zoom only if victory has not been reached. Shape 2 goes to
	/// full and the rest to 0. The Ahogado branch of FixedUpdate turns toward facing -x at rate 3
	/// from timeAhogado, so a 90 degree turn has fraction 3t / 90.
	/// </summary>
	public override void Ahogar (){
		if (!mainScript.GetVictoria()) {
			mainScript.Derrota(Vector3.zero);
			mainScript.ZoomWithPlayer(this.transform);
		}
		this._characterState = RabbitState.Ahogado;
		shapekeys.SetBlendShapeWeight (2, 100.0f);
		shapekeys.SetBlendShapeWeight (0, 0);
		shapekeys.SetBlendShapeWeight (1, 0);
		shapekeys.SetBlendShapeWeight (3, 0);
		shapekeys.SetBlendShapeWeight (4, 0);
		shapekeys.SetBlendShapeWeight (5, 0);
		timeAhogado = Time.time;
		rotationTarget = Quaternion.LookRotation(-Vector3.right, Vector3.up);
		this.rotationLength = Quaternion.Angle((Quaternion)this.transform.rotation, this.rotationTarget);
		audioSrc.PlayOneShot (chapoteoSound, 0.95F * (Preferences.GetFXVolume() / 100f));
	}

	/// <summary>
	/// Sets the jump clip to ClampForever so it holds its last frame until gestionDelSalto
	/// cross-fades away. It also removes the blend-shape curves.
	/// </summary>
	public override void Awake() {
		// angle mirrors the facing: 0 for Right and -180 otherwise. The turning code in
		// FixedUpdate moves angle between these two values.
		angle = (!_characterDirection.Equals (RabbitDirection.Right) ? -180 : 0);
		if (!(bool)this.animation) {
			Debug.Log ("The character you would like to control doesn't have animations. Moving her might look weird.");
		} else {
			this.animation [jumpAnimation.name].wrapMode = WrapMode.ClampForever;
		}
		Transform bone = this.transform.Find("RabbitMesh");
		this.shapekeys = (SkinnedMeshRenderer)bone.GetComponent (typeof(SkinnedMeshRenderer));
		if (alternativo) speed = 255;
		// Removing these curves from every clip stops the clips from animating those blend shapes,
		// which leaves their weights to the SetBlendShapeWeight calls in this class.
		if (!skinCurvesDeleted) {
			foreach (object state in this.animation) {
				AnimationState animationState = state as AnimationState;
				AnimationClip animationClip = animationState.clip;
				animationClip.SetCurve ("RabbitMesh", typeof(SkinnedMeshRenderer), "blendShape.Angry", null);
				animationClip.SetCurve ("RabbitMesh", typeof(SkinnedMeshRenderer), "blendShape.Eyes", null);
				animationClip.SetCurve ("RabbitMesh", typeof(SkinnedMeshRenderer), "blendShape.OH", null);
				animationClip.SetCurve ("RabbitMesh", typeof(SkinnedMeshRenderer), "blendShape.EmpujarRight", null);
				animationClip.SetCurve ("RabbitMesh", typeof(SkinnedMeshRenderer), "blendShape.EmpujarLeft", null);
				animationClip.SetCurve ("RabbitMesh", typeof(SkinnedMeshRenderer), "blendShape.OverBomb", null);
			}
			skinCurvesDeleted = true;
		}
	}

	/// <summary>
	/// Rotation and angle are both set before Init, so the turning code finds angle already at its
	/// target and starts no turn.
	/// </summary>
	public override void InitRight (){
		transform.rotation = Quaternion.identity;
		transform.rotation = Quaternion.LookRotation (-Vector3.forward, Vector3.up);
		_characterDirection = RabbitDirection.Right;
		angle = 0;
		Init ();
	}

	public override  void InitLeft (){
		transform.rotation = Quaternion.identity;
		transform.rotation = Quaternion.LookRotation (Vector3.forward, Vector3.up);
		_characterDirection = RabbitDirection.Left;
		angle = -180;
		Init ();
	}

	/// <summary>
	/// Resets the rabbit for a new round. DejarDeEmpujar and UnTakeBySpider release any box or
	/// spider first, and state is set to Idle near the end, replacing the Falling set by
	/// UnTakeBySpider. The rigidbody is frozen in x position and every rotation axis, so physics
	/// moves it only in y and z. The camera and the two HUD arrow objects are looked up by absolute
	/// path.
	/// </summary>
	public override void Init (){
		saltos = 0;
		// Restores the y scale of 0.8, which Aplastar flattens to 0.05.
		float scale = 0.8f;
		Vector3 sca = transform.localScale;
		sca.y = scale;
		transform.localScale = sca;
		DejarDeEmpujar ();
		UnTakeBySpider ();
		isOnTurtle = false;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		introDone = false;
		derrotaDone = false;
		girando = false;
		
		topaOrejas = false;
		horizontalForce = 0;
		Debug.Log ("Initalizing Rabbit at "+Time.realtimeSinceStartup);
		mainCamera = GameObject.Find("/Camera");
		if (!(bool)mainCamera) {
			Debug.Log("No Camera found");
		}else {
			mainScript = (MainScript)mainCamera.GetComponent(typeof(MainScript));
			if (!(bool)mainScript) {
				Debug.Log("No MainScript found");
			}
		}
		GameObject Larrow = GameObject.Find("/HUD/MainHUD/Camera/Anchor/Panel/LeftArrow");
		GameObject Rarrow = GameObject.Find("/HUD/MainHUD/Camera/Anchor/Panel/RightArrow");
		leftDPad = Larrow.collider;
		rightDPad = Rarrow.collider;
		// Enfadar repeats come from InvokeRepeating in the taken branches. Cancelling them here
		// keeps them from running into the new round.
		if (IsInvoking("Enfadar")) CancelInvoke("Enfadar");
		angryValue = 0.05f;
		// A positive angryOffset means the next pulse starts in its rising phase.
		angryOffset = 0.05f;

		shapekeys.SetBlendShapeWeight (0, 0);
		shapekeys.SetBlendShapeWeight (1, 0);
		shapekeys.SetBlendShapeWeight (2, 0);
		shapekeys.SetBlendShapeWeight (3, 0);
		shapekeys.SetBlendShapeWeight (4, 0);
		shapekeys.SetBlendShapeWeight (5, 0);
		this.transform.rigidbody.isKinematic = false;
		this.transform.rigidbody.velocity = Vector3.zero;
		this.transform.rigidbody.angularVelocity = Vector3.zero;
		// The first blink comes 5 s after Init. Later blinks are scheduled 3.0 to 6.9 s apart by
		// setNextEye.
		timeStartEyes = Time.time + 5.0f;
		eyesValue = 0;
		// Integer Random.Range(0, 100) yields 0..99, so 26 of the 100 values choose a double
		// blink.
		doubleEye = !(Random.Range(0, 100) > 25.0f);
		_characterState = RabbitState.Idle;
		animation.Stop ();
		Debug.Log ("Rabbit initialized at "+Time.realtimeSinceStartup);
		((Takeable)this.transform.GetComponent("Takeable")).Init();
		axisSimulation = 0;
	}

	/// <summary>
	/// Decides whether this rabbit takes player input. Level 28, and level 26 after victory, return
	/// true outright. Otherwise it is true for a non-zero playerNum when numeroJugadores is above
	/// 1, or when this object is the selected character.
	/// </summary>
	public override bool soyYo (){
		if ((this.mainScript.level == 26 && this.mainScript.GetVictoria()) || this.mainScript.level == 28)
			return true;
		return (this.mainScript.numeroJugadores > 1 && this.playerNum > 0) || this.transform.gameObject == this.mainScript.GetSelectedCharacter();
	}

	/// <summary>
	/// True when the rabbit is controlled and x is past 0.1 either way.
	/// </summary>
	public override bool soyYo2 (){
		bool result = this.soyYo();
		if (result){
			result = (Mathf.Abs(this.x) > 0.1f);
		}
		return result;
	}

	/// <summary>
	/// Integer Random.Range(30, 70) yields 30..69 tenths, so the next blink starts 3.0 to 6.9 s
	/// from now. The double-blink roll matches Init's 26 in 100.
	/// </summary>
	public override void setNextEye (){ 
		int delayTenths = Random.Range(30, 70);
		this.timeStartEyes = Time.time + delayTenths / 10f;
		int roll = Random.Range(0, 100);
		this.doubleEye = !(roll > 25f);
	}

	/// <summary>
	/// Plays the angry clip at normal speed and starts the angry pulse. By method name it schedules
	/// the bite sound at 0.5 s and dust puffs at 0.8 s and 1.5 s.
	/// </summary>
	public override void torito (){
		animation [angryAnimation.name].speed = 1f;
		animation.CrossFade (angryAnimation.name);
		angryControl = true;
		timeStamp = Time.time;
		Invoke ("mordisco",0.5f);
		Invoke ("dust",0.8f);
		Invoke ("dust",1.5f);
	}

	/// <summary>
	/// The puff appears 0.5 below the rabbit and 1 unit toward +z when facing Right, otherwise
	/// toward -z. Right faces -z, so this is behind the rabbit, and the puff is turned to face
	/// opposite the rabbit's forward.
	/// </summary>
	public override void dust (){
		float x =  transform.position.x;
		float y =  transform.position.y - 0.5f;
		float z =  transform.position.z ;

		float movDust;
		if (_characterDirection == RabbitDirection.Right){
			movDust = 1f;
		}else{
			movDust = -1f;
		}

		Vector3 pos = new Vector3 (x, y, z + movDust);
		Instantiate(Resources.Load("Prefabs/RabbitDust"), pos, Quaternion.LookRotation(-this.transform.forward, Vector3.up));
	}


	/// <summary>
	/// One-shot at 45 percent of the FX volume.
	/// </summary>
	public override void mordisco (){
		audioSrc.PlayOneShot(mordiscoSound, 0.45F * (Preferences.GetFXVolume() / 100f));
	}

	/// <summary>
	/// Setting angle straight to the target value means FixedUpdate's turning code sees no turn to
	/// make, so the transform's rotation is left unchanged.
	/// </summary>
	public override void Left (){_characterDirection = RabbitDirection.Left; angle = -180;}

	public override void Right (){_characterDirection = RabbitDirection.Right; angle = 0;}

	/// <summary>
	/// Restarts the angry pulse in its rising phase. While taken it repeats every 2.5 s.
	/// </summary>
	public override void Enfadar (){
		this.angryControl = true;
		this.timeStamp = Time.time;
		this.angryValue = 0.05f;
		this.angryOffset = 0.05f;
	}

	/// <summary>
	/// Response to an action press. It clears the release latch and ignores the press while a
	/// spider holds the rabbit; FixedUpdate then calls Spider.Espacio instead. It releases a
	/// Takeable hold and its Enfadar repeats, then jumps through salto.
	/// </summary>
	public override void Pulsar (){
		this.sinPulsar = false;
		if (spider) return;

		if (_characterState == RabbitState.Taken){
			Takeable takeable = ((Takeable)((object)this.transform.GetComponent("Takeable")));
			takeable.UnTake(false);
			if (IsInvoking("Enfadar")) CancelInvoke("Enfadar");
		}
		this.salto ();
	}

	/// <summary>
	/// Edge-triggered: it returns true only on the first step the action input is down after being
	/// released, and that call already starts the jump through Pulsar. It returns false whenever
	/// mainScript has no control. On iPhone with mogaConnected false it reads isAPressed, and no
	/// touches at all also count as released.
	/// </summary>
	public override bool checkAction (){
		bool result;
		if (!this.mainScript.GetControl()) {
			result = false;
		} else {
			if (this.sinPulsar) {
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					if (this.mainScript.mogaConnected) {
						if (IBInput.Instance().GetAction(playerNum)) {
							this.Pulsar ();
							result = true;
							return result;
						}
					} else if (this.mainScript.isAPressed) {	
						this.Pulsar();
						result = true;
						return result;
					}
				}  else if (IBInput.Instance().GetAction(playerNum)) {
						this.Pulsar ();
						result = true;
						return result;
				}
			} else {
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					if (this.mainScript.mogaConnected) {
						if (!IBInput.Instance().GetAction(playerNum)) sinPulsar = true;
					} else if (Input.touchCount == 0){
						sinPulsar = true;	
					} else
						sinPulsar = !this.mainScript.isAPressed;
				} else if (!IBInput.Instance().GetAction(playerNum)) sinPulsar = true;
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Remembers the box and sends it "Empujar" with the direction, plus or minus 1. FixedUpdate
	/// calls this every step the push lasts.
	/// </summary>
	public override void EmpujarCaja (GameObject _caja, float _dir){
		this.caja = _caja;
		this.caja.SendMessage ("Empujar", _dir);
	}

	/// <summary>
	/// Sends the stop message only while a box is held, then forgets it, so repeated calls send a
	/// single message.
	/// </summary>
	public override void DejarDeEmpujar (){
		if ((bool)this.caja) {
			this.caja.SendMessage ("DejarDeEmpujar");
		}
		this.caja = null;
	}

	/// <summary>
	/// LateUpdate runs after animation is applied in the frame. Setting both ears' local x angle to
	/// -70 here therefore overrides the clip pose while a ceiling is overhead.
	/// </summary>
	public override void LateUpdate (){
		if (this.topaOrejas) {
			float degrees = -70f;
			Quaternion localRotation = this.orejaIzq.localRotation;
		Vector3 eulerAngles = localRotation.eulerAngles;
		eulerAngles.x = degrees;
		localRotation.eulerAngles = eulerAngles;
		this.orejaIzq.localRotation = localRotation;
		float degrees2 = -70f;
		Quaternion localRotation2 = this.orejaDer.localRotation;
		Vector3 eulerAngles2 = localRotation2.eulerAngles;
		eulerAngles2.x = degrees2;
		localRotation2.eulerAngles = eulerAngles2;
		this.orejaDer.localRotation = localRotation2;
		}
	}

	/// <summary>
	/// Like torito, but it also sets playTorito, which makes FixedUpdate end every step right after
	/// the angry pulse until PlayDerecha clears it. It also clears shape 2 and playSusto.
	/// </summary>
	public override void PlayTorito(){
		playTorito = true;
		playSusto = false;
		animation [angryAnimation.name].speed = 1f;
		animation.CrossFade (angryAnimation.name);
		angryControl = true;
		timeStamp = Time.time;
		Invoke ("mordisco",0.5f);
		Invoke ("dust",0.8f);
		Invoke ("dust",1.5f);
		shapekeys.SetBlendShapeWeight (2, 0);
	}

	/// <summary>
	/// Steps run in this order: lazy camera lookup, susto pose, early exits, the level 25 checks,
	/// detaching, victory, the angry pulse, and then the state branches. Each return skips
	/// everything after it for this physics step.
	/// </summary>
	public override void FixedUpdate(){
		// The camera can be missing at load, so it is retried every step until found.
		if (!(bool)mainCamera) {
			mainCamera = GameObject.Find("/Camera");
			if (!(bool)mainCamera) return;
			mainScript = (MainScript)mainCamera.GetComponent(typeof(MainScript));
			if (!(bool)mainScript) {
				Debug.Log("No MainScript found");
			}
		}
		// Held every step while playSusto is set, returning before any movement or state handling.
		if (playSusto) {
			animation.CrossFade(stampingAnimation.name);
			shapekeys.SetBlendShapeWeight (2, 100.0f);
			shapekeys.SetBlendShapeWeight (0, 0);
			shapekeys.SetBlendShapeWeight (1, 0);
			shapekeys.SetBlendShapeWeight (3, 0);
			shapekeys.SetBlendShapeWeight (4, 0);
			shapekeys.SetBlendShapeWeight (5, 0);
			return;
		}

		// && binds tighter than ||, so this returns when parented to an object named "Pool", when
		// mainScript is missing, or while Repelido.
		if ((bool)this.transform.parent && this.transform.parent.name == "Pool" || (!this.mainScript  || this._characterState == RabbitState.Repelido)) return;
		// On level 25, dropping below y -5 loses the round. Above y 44.3, anything within 1.5
		// below calls Aplastar on each such step.
		if (this.mainScript.level == 25) {
			if (this.transform.position.y<-5)this.mainScript.Derrota(Vector3.zero);
			else if (this.transform.position.y>44.3f)
			{
				Debug.Log("aquí");						
				if (Physics.Raycast(this.transform.position, -Vector3.up, 1.5f))
				{
					Debug.Log("Y aquí");
					this.Aplastar();
				}
			}
		}
		// Runs when the controlled rabbit is moving and is not parented under a "penguin" object,
		// or on defeat. It detaches the rabbit and restores solid dynamic physics. On a turtle the
		// facing is re-checked against the poses a and b, which keep the current pitch, as salto
		// does.
		if (this.soyYo2() && (this.transform.parent == null || !this.transform.parent.gameObject.name.StartsWith("penguin")) || this.mainScript.GetDerrota()) {
			this.transform.gameObject.transform.parent = null;
			this.transform.rigidbody.isKinematic = false;
			this.transform.collider.isTrigger = false;
			if (this.isOnTurtle) {
				Quaternion a = Quaternion.LookRotation (-Vector3.forward, Vector3.up);
				Vector3 eulerA = a.eulerAngles;
				eulerA.x = this.transform.rotation.eulerAngles.x;
				a.eulerAngles = eulerA;
				Quaternion b = Quaternion.LookRotation (Vector3.forward, Vector3.up);
				Vector3 eulerB = b.eulerAngles;
				eulerB.x = this.transform.rotation.eulerAngles.x;
				b.eulerAngles = eulerB;
				if (this.angle == 0 && !(Quaternion.Angle (this.transform.rotation, a) <= 5f)) {
					this.transform.rotation = Quaternion.identity;
					this.transform.rotation = b;
					this.angle = (-180f);
					this._characterDirection = RabbitDirection.Left;
				} else if (this.angle == -180 && !(Quaternion.Angle (this.transform.rotation, b) <= 5f)) {
					this.transform.rotation = Quaternion.identity;
					this.transform.rotation = a;
					this.angle = 0;
					this._characterDirection = RabbitDirection.Right;
				}
			}
		}
		// Victory pose for a rabbit that is Idle or Walking, except on level 26. It stops pushing,
		// detaches, zeroes z velocity and spins 0.75 degrees per step, with the sign set by the
		// facing. It returns before all other handling.
		if (this.mainScript.GetVictoria() && (this._characterState == RabbitState.Idle || this._characterState == RabbitState.Walking) && mainScript.level != 26) {
			this.DejarDeEmpujar();
			this.isOnTurtle = false;
			this.transform.gameObject.transform.parent = null;
			this.transform.rigidbody.isKinematic = false;
			this.transform.collider.isTrigger = false;
			animation[victoryAnimation.name].speed = 1f;
			animation.CrossFade(victoryAnimation.name);
			shapekeys.SetBlendShapeWeight(0, 0);
			shapekeys.SetBlendShapeWeight(1, 0);
			shapekeys.SetBlendShapeWeight(3, 0);
			shapekeys.SetBlendShapeWeight(4, 0);
			shapekeys.SetBlendShapeWeight(5, 0);
			Vector3 velocity11 = this.transform.rigidbody.velocity;
			velocity11.z = 0;
			this.transform.rigidbody.velocity = velocity11;
			this.transform.RotateAround(this.transform.position, this.transform.up, (float) (this._characterDirection != RabbitDirection.Right ? -0.75 : 0.75));
			return;
		}
		// The weight applied to shape 0 is the previous step's value; the new value is computed
		// afterwards from time since timeStamp. While rising, angryValue = t / 0.5, so 0.25 s
		// gives 0.5, a weight of 50. Reaching 1 flips angryOffset to -1. The value then holds at 1
		// until t = 1 and falls as 1 - (t - 1) / 0.5, reaching 0 at t = 1.5, when angryControl
		// switches off.
		if (angryControl) {
			if (angryValue >= 1.0f){
				this.angryOffset = -1.0f;
				this.angryValue = 1.0f;
				this.shapekeys.SetBlendShapeWeight (0, 100.0f);
			} else if (this.angryValue <= 0.0f){
				this.angryControl = false;
				this.angryValue = 0.0f;
				this.shapekeys.SetBlendShapeWeight (0, 0);
			} else {
				this.shapekeys.SetBlendShapeWeight (0, this.angryValue * 100.0f);
			}

			float fTime = Time.time - this.timeStamp;
			if (this.angryOffset > 0){
				this.angryValue = fTime / 0.5f;
			} else if (fTime > 1.0f){
				this.angryValue = 1.0f - (fTime - 1.0f) / 0.5f;
			} else {
				this.angryValue = 1.0f;
			}
			// With playTorito set, nothing after the pulse runs while the pulse is active.
			if (this.playTorito) {
				return;
			}
		}
		// While taken, the stamping clip plays and Enfadar repeats every 2.5 s after a 0.5 s
		// delay. The controlled rabbit returns here unless an action press came this step, which
		// has already released the hold and jumped through Pulsar.
		if (this._characterState == RabbitState.Taken) {
			this.DejarDeEmpujar();
			this.animation.CrossFade(this.stampingAnimation.name);
			if (!IsInvoking("Enfadar")) InvokeRepeating("Enfadar", 0.5f,2.5f);
			if (this.soyYo() && !this.checkAction()) {
				return;
			}
			// On defeat the hold is dropped and physics restored, leaving the rabbit Falling.
			if (this.mainScript.GetDerrota()) {
				UnTakeBySpider();
			}
		} else {
			if (this._characterState == RabbitState.TakenBySpider) {
				this.DejarDeEmpujar();
				animation.CrossFade(stampingAnimation.name);
				if (!IsInvoking("Enfadar")) InvokeRepeating("Enfadar", 0.5f,2.5f);
				// An action press goes to Espacio. Otherwise an axis push reported by checkLibera
				// goes to EspacioLeft or EspacioRight, one call per push.
				if (this.soyYo() && this.spider) {
					if (this.checkAction ()) {
						( (Spider)spider.GetComponent (typeof(Spider))).Espacio ();
					} else {
						Rabbit.RabbitDirection rabbitDirection = this.checkLibera ();
						if (rabbitDirection == RabbitDirection.Left) {
							( (Spider)spider.GetComponent (typeof(Spider))).EspacioLeft ();
						} else {
							if (rabbitDirection == RabbitDirection.Right) {
								( (Spider)spider.GetComponent (typeof(Spider))).EspacioRight ();
							}
						}
					}
				}
				// Until parented, the rabbit is kinematic on layer 14 and pulled toward a point
				// 1.25 below the spider, keeping its own x. Within 0.25 of that point it snaps to
				// the exact pose and parents to the spider, so later steps skip this block.
				if (this.transform.parent != this.spider.transform) {
					this.transform.gameObject.layer = 14;
					this.transform.rigidbody.isKinematic = true;
					this.target = new Vector3(this.transform.position.x, this.spider.transform.position.y - 1.25f, this.spider.transform.position.z);
					Vector3 toTarget = this.target - this.transform.position;
					float fraction = (Time.time - this.startTime) / this.journeyTime;
					this.transform.position = Vector3.Lerp(this.transform.position, this.target, fraction);
					this.transform.rotation = Quaternion.Slerp(this.transform.rotation,this.targetRot, fraction);
					if (toTarget.magnitude < 0.25f) {
						this.transform.position = this.target;
						this.transform.rotation = this.targetRot;
						this.transform.parent = this.spider.transform;
					}
				}
				// Release on defeat happens only once mainScript has a non-zero explosion
				// position.
				if (this.mainScript.GetDerrota() && this.mainScript.explosion != Vector3.zero) {
					this.UnTakeBySpider();
					this.DejarDeEmpujar();
					return;
				}
			}
			else {
				// After switching to Falling, control falls through to the movement block below in
				// the same step.
				if (this._characterState == RabbitState.Thrown) {
					if (IsInvoking("Enfadar")) CancelInvoke("Enfadar");
					if (!(Quaternion.Angle (this.transform.rotation, this.rotationTarget) <= 3f)) {
						float turned = (Time.time - this.rotationStartTime) * 10f;
						float fraction = turned / this.rotationLength;
						this.transform.rotation = Quaternion.Lerp (this.transform.rotation, this.rotationTarget, fraction);
					}
					// Leaves Thrown when speed is under 1 or vertical velocity is below -1.
					// Otherwise it returns and leaves the throw to physics.
					if (Mathf.Abs (Vector3.Distance (this.transform.rigidbody.velocity, Vector3.zero)) < 1.0f || !(this.transform.rigidbody.velocity.y >= -1.0f)) {
						this._characterState = RabbitState.Falling;
						this.horizontalForce = this.transform.rigidbody.velocity.z;
						shapekeys.SetBlendShapeWeight (2, 0);
					} else {
						return;
					}
				}
				if (this._characterState == RabbitState.Ahogado) {
					DejarDeEmpujar ();
					animation.CrossFade(stampingAnimation.name);
					float xTime = Time.time - timeAhogado;
					if (!(Quaternion.Angle (this.transform.rotation, rotationTarget) <= 3f)) {
						float turned = xTime * 3f;
						float fraction = turned / this.rotationLength;
						this.transform.rotation = Quaternion.Lerp (this.transform.rotation, rotationTarget, fraction);
					}
				}
				else {
					// When mainScript has no control, the probe results stay false and the origins
					// stay zero, so the later wall checks see no walls.
					RaycastHit pushHit = default(RaycastHit);
					RaycastHit bombHit;
					Vector3 footOrigin = Vector3.zero;
					Vector3 midOrigin = Vector3.zero;
					Vector3 headOrigin = Vector3.zero;
					bool wallAhead = false;
					bool wallBehind = false;
					bool bombAhead = false;
					bool wallAheadMid = false;
					bool pushAhead = false;
					bool pushConfirmed = false;
					// Probes and facial blends run only with control, on level 26 after victory,
					// or on level 28.
					if (this.mainScript.GetControl() || (this.mainScript.level == 26 && this.mainScript.GetVictoria()) || this.mainScript.level == 28) {
						// While a push clip plays, the opposite push shape drains at 200 per
						// second before this side's shape fills. A 0.02 s step moves 4 units.
						// Shape 1 is held at 0 meanwhile.
						if (this.animation.IsPlaying (empujarAnimation.name)) {
							if (shapekeys.GetBlendShapeWeight (4) > 0) {
								float blendShapeWeight = shapekeys.GetBlendShapeWeight (4);
								float fade = Mathf.Min (blendShapeWeight, Time.deltaTime * 200.0f);
								shapekeys.SetBlendShapeWeight (4, (blendShapeWeight - fade));
							} else if (shapekeys.GetBlendShapeWeight (3) < 100.0f) {
								float blendShapeWeight = shapekeys.GetBlendShapeWeight (3);
								float fade = Mathf.Min (100.0f - blendShapeWeight, Time.deltaTime * 200.0f);
								shapekeys.SetBlendShapeWeight (3, (blendShapeWeight + fade));
							}
							shapekeys.SetBlendShapeWeight (1, 0);
						} else if (this.animation.IsPlaying (empujarLeftAnimation.name)) {
							if (shapekeys.GetBlendShapeWeight (3) > 0) {
								float blendShapeWeight = shapekeys.GetBlendShapeWeight (3);
								float fade = Mathf.Min (blendShapeWeight, Time.deltaTime * 200.0f);
								shapekeys.SetBlendShapeWeight (3, (blendShapeWeight - fade));
							} else if (shapekeys.GetBlendShapeWeight (4) < 100.0f) {
								float blendShapeWeight = shapekeys.GetBlendShapeWeight (4);
								float fade = Mathf.Min (100.0f - blendShapeWeight, Time.deltaTime * 200.0f);
								shapekeys.SetBlendShapeWeight (4, (blendShapeWeight + fade));
							}
							shapekeys.SetBlendShapeWeight (1, 0);
						} else {
							if (shapekeys.GetBlendShapeWeight (3) > 0) {
								float blendShapeWeight = shapekeys.GetBlendShapeWeight (3);
								float fade = Mathf.Min (blendShapeWeight, Time.deltaTime * 200.0f);
								shapekeys.SetBlendShapeWeight (3, (blendShapeWeight - fade));
								if (fade == blendShapeWeight) {
									setNextEye ();
								}
							}
							if (shapekeys.GetBlendShapeWeight (4) > 0) {
								float blendShapeWeight = shapekeys.GetBlendShapeWeight (4);
								float fade = Mathf.Min (blendShapeWeight, Time.deltaTime * 200.0f);
								shapekeys.SetBlendShapeWeight (4, (blendShapeWeight - fade));
								if (fade == blendShapeWeight) {
									setNextEye ();
								}
							}
							// Blink on shape 1: it rises to 100 over 0.15 s and returns to 0 by
							// 0.3 s. A double blink repeats this up to 0.6 s, after which
							// setNextEye schedules the next one.
							if (Time.time > this.timeStartEyes){
								if (!this.doubleEye) {
									if (Time.time - this.timeStartEyes <= 0.15f){
										this.eyesValue = (Time.time - this.timeStartEyes) / 0.15f * 100.0f;

									}else if(Time.time - this.timeStartEyes <= 0.3f){
										this.eyesValue = 100.0f - (Time.time - this.timeStartEyes - 0.15f) / 0.15f * 100.0f;
									}else{
										this.setNextEye ();
										this.eyesValue = 0;
									}
									shapekeys.SetBlendShapeWeight (1, this.eyesValue);
								} else {
									if (Time.time - this.timeStartEyes <= 0.15f){
										this.eyesValue = (Time.time - this.timeStartEyes) / 0.15f * 100.0f;
										
									}else if (Time.time - this.timeStartEyes <= 0.3f){
										this.eyesValue = 100.0f - (Time.time - this.timeStartEyes - 0.15f) / 0.15f * 100.0f;
										
									}else if (Time.time - this.timeStartEyes <= 0.45f){
										this.eyesValue = (Time.time - this.timeStartEyes - 0.3f) / 0.15f * 100.0f;
										
									}else if (Time.time - this.timeStartEyes <= 0.6f){
										this.eyesValue = 100.0f - (Time.time - this.timeStartEyes - 0.45f)/ 0.15f * 100.0f;
										
									}else{
										this.setNextEye ();
										this.eyesValue = 0;
									}
									shapekeys.SetBlendShapeWeight (1, this.eyesValue);
								}
							}
							
						}
						
						// Runs before the probes and the facing code, so x is current for
						// everything below.
						this.checkAxis ();
						pushHit = default(RaycastHit);
						bombHit = default(RaycastHit);
						footOrigin = new Vector3 (this.transform.position.x, this.transform.position.y - 0.7f, this.transform.position.z);
						midOrigin = this.transform.position;
						headOrigin = new Vector3 (this.transform.position.x, this.transform.position.y + 0.7f, this.transform.position.z);
						// Front wall probes are cast at feet (-0.7) and head (+0.7) height, 1.4
						// ahead. The back probes are 1.2 long. wallAhead is also the front result for
						// the movement gate.
						wallAhead = Physics.Raycast (footOrigin, this.transform.forward, 1.4f, 536871168);
						if (!wallAhead) {
							wallAhead = Physics.Raycast (headOrigin, this.transform.forward, 1.4f, 536871168);
						}
						wallBehind = Physics.Raycast (footOrigin, -this.transform.forward, 1.2f, 536871168);
						if (!wallBehind) {
							wallBehind = Physics.Raycast (headOrigin, -this.transform.forward, 1.2f, 536871168);
						}
						// The sphere cast has radius 0.75 and reaches 0.75 ahead of the feet. Its
						// result gates the bomb-push check below.
						bombAhead = Physics.SphereCast (footOrigin, 0.75f, this.transform.forward, out bombHit, 0.75f, 1024);
						wallAheadMid = Physics.Raycast (midOrigin, this.transform.forward, 1.5f, 536871168);
						// pushHit is only filled when pushAhead is true, and the code reads it
						// only then.
						pushAhead = Physics.Raycast (midOrigin, this.transform.forward, out pushHit, 1.5f, this.empujarMask);
					}
					// Two rays go up 2.5 from 0.5 above centre, offset 0.75 each way along z, so a
					// ceiling over either end of the body counts. They run whether or not the
					// rabbit has control.
					Vector3 earOriginMinusZ = new Vector3 (this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z - 0.75f);
					Vector3 earOriginPlusZ = new Vector3 (this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z + 0.75f);
					bool ceilingAbove = Physics.Raycast (earOriginMinusZ, Vector3.up, 2.5f, 256);
					if (!ceilingAbove) {
						ceilingAbove = Physics.Raycast (earOriginPlusZ, Vector3.up, 2.5f, 256);
					}
					this.topaOrejas = ceilingAbove;
					// Facing follows the sign of x whenever x is non-zero. When angle is not yet
					// at the new facing's value, the first step only sets girando and stamps
					// timeLastFrame2, then returns. The turn's first increment is therefore
					// measured from that stamp rather than from an old time.
					if (this.mainScript.GetControl() || this.mainScript.level == 28) {
						if (Mathf.Abs (x) > 0f) {
							if (x < 0f) {
								_characterDirection = RabbitDirection.Left;
							} else {
								_characterDirection = RabbitDirection.Right;
							}
						}
						if (this._characterDirection.Equals (RabbitDirection.Left)) {
							if (!(this.angle <= -180f)) {
								if (!girando) {
									girando = true;
									timeLastFrame2 = Time.time;
									return;
								}
							} else {
								this.girando = false;
							}
						} else if (!(this.angle >= 0f)) {
							if (!girando) {
								girando = true;
								timeLastFrame2 = Time.time;
								return;
							}
						} else {
							this.girando = false;
						}
					}
					// Movement and airborne wall handling run only once the facing turn is
					// complete, with angle at 0 or -180.
					if (this.angle == 0f || this.angle == -180f) {
						if (this.mainScript.GetControl() || this.mainScript.level == 28) {
							// Needs controlled input past 0.1 and a state other than Idle. An Idle
							// rabbit with input becomes Walking further down, so its horizontal
							// motion starts on the next step.
							if (this.soyYo2() && this._characterState != RabbitState.Idle) {
								if (this.isOnTurtle) {
									this.transform.gameObject.transform.parent = null;
									this.transform.rigidbody.isKinematic = false;
									this.transform.collider.isTrigger = false;
								}
								if (!wallAhead && !bombAhead || (this._characterDirection == RabbitDirection.Right && this.x > 0f || this._characterDirection == RabbitDirection.Left && !(this.x >= 0f))) {
									if (this._characterState == RabbitState.Jumping) {
										// Airborne steering adds -x * elapsed * 5 to
										// horizontalForce while Jumping and * 2.5 while Falling.
										// The minus sign is there because positive x faces -z.
										// With x = 6.375 and 0.02 s steps, that is -0.6375 per
										// Jumping step. Once the magnitude passes 6, it is set to
										// 6 with the facing's sign.
										this.horizontalForce += -this.x * Time.deltaTime * 5f;
										if (!(Mathf.Abs (this.horizontalForce) <= 6f)) {
											this.horizontalForce = 6f * (!this._characterDirection.Equals (RabbitDirection.Right) ? 1f : -1f);
										}
										float velocity = this.horizontalForce;
										Vector3 velocity2 = this.rigidbody.velocity;
										velocity2.z = velocity;
										this.rigidbody.velocity = velocity2;
									} else if (this._characterState == RabbitState.Falling) {
										this.horizontalForce += -this.x * Time.deltaTime * 2.5f;
										if (!(Mathf.Abs (this.horizontalForce) <= 6f)) {
											this.horizontalForce = 6f * (!this._characterDirection.Equals (RabbitDirection.Right) ? 1f : -1f);
										}
										float velocity3 = this.horizontalForce;
										Vector3 velocity4 = this.rigidbody.velocity;
										velocity4.z = velocity3;
										this.rigidbody.velocity = velocity4;
									} else if (this._characterState != RabbitState.Landing && !girando) {
										// Ground walking sets the whole velocity to |x| along the
										// facing. After victory or on level 28, z is limited to
										// plus or minus 5.
										this.rigidbody.velocity = Mathf.Abs (this.x) * this.transform.forward;
										if (this.mainScript.GetVictoria() || this.mainScript.level == 28) {
											float velocity5 = Mathf.Clamp (this.transform.rigidbody.velocity.z, -5f, 5f);
											Vector3 velocity6 = this.transform.rigidbody.velocity;
											velocity6.z = velocity5;
											this.transform.rigidbody.velocity = velocity6;
										}
									}
								}
								// With a bomb ahead while walking, a forward ray 3.35 long
								// confirms it. The push clip then plays and velocity is cut to 1
								// percent.
								pushConfirmed = false;
								if (bombAhead && !IsOnBomb() && this._characterState == RabbitState.Walking) {
									pushConfirmed = Physics.Raycast (this.transform.position, this.transform.forward, 3.35f, 256);
									if (pushConfirmed){
										this.animation.CrossFade(this._characterDirection != RabbitDirection.Right ? this.empujarLeftAnimation.name : this.empujarAnimation.name);
										this.rigidbody.velocity = Vector3.Scale(this.rigidbody.velocity, new Vector3(0.01f,0.01f,0.01f));
									}
								}
								// For a push-probe hit other than "pineapple", the push clip for
								// the facing plays. Objects not tagged "Caja" cap the z speed at
								// 3. A "Caja" receives Empujar with the sign of the z velocity,
								// and the rabbit then moves at 1.8 in that direction.
								if (pushAhead && pushHit.collider.gameObject.name != "pineapple") {
									if (this._characterDirection == RabbitDirection.Right) {
										this.animation.CrossFade(empujarAnimation.name);
									} else {
										this.animation.CrossFade(empujarLeftAnimation.name);
									}
									if (pushHit.collider.tag != "Caja") {
										if (!(Mathf.Abs (this.rigidbody.velocity.z) <= 3f)) {
											float velocity7 = Mathf.Sign (this.rigidbody.velocity.z) * 3f;
											Vector3 velocity8 = this.rigidbody.velocity;
											velocity8.z = velocity7;
											this.rigidbody.velocity = velocity8;
										}
									} else if (pushHit.collider.tag == "Caja") {
										this.EmpujarCaja (pushHit.collider.gameObject, Mathf.Sign (this.rigidbody.velocity.z));
										float velocity9 = Mathf.Sign (this.rigidbody.velocity.z) * 1.8f;
										Vector3 velocity10 = this.rigidbody.velocity;
										velocity10.z = velocity9;
										this.rigidbody.velocity = velocity10;
									}
								} else {
									this.DejarDeEmpujar ();
								}
							} else {
								this.DejarDeEmpujar ();
							}
						} else {
							this.DejarDeEmpujar ();
						}
						// While airborne and dynamic, a wall hit shifts the rabbit 0.1 along z out
						// of the wall and zeroes z velocity, plus horizontalForce when Falling.
						// With no wall ahead at mid height, horizontalForce becomes the z
						// velocity. For example, facing Right toward -z, a wall behind lies on +z,
						// so z - 0.1 moves away from it.
						if (!this.rigidbody.isKinematic && (this._characterState == RabbitState.Jumping || this._characterState == RabbitState.Falling)) {
							if (this.debug) {
								Debug.DrawRay (footOrigin, this.transform.forward * 1.2f, Color.red, 0.1f);
								Debug.DrawRay (midOrigin, this.transform.forward * 1.5f, Color.red, 0.1f);
								Debug.DrawRay (headOrigin, this.transform.forward * 1.2f, Color.red, 0.1f);
								Debug.DrawRay (footOrigin, -this.transform.forward * 1.2f, Color.cyan, 0.1f);
								Debug.DrawRay (headOrigin, -this.transform.forward * 1.2f, Color.cyan, 0.1f);
							}
							if (wallBehind) {
								float z = this.transform.position.z - (!this._characterDirection.Equals (RabbitDirection.Right) ? -0.1f : 0.1f);
								Vector3 position = this.transform.position;
								position.z = z;
								this.transform.position = position;
								if (this._characterState == RabbitState.Falling) {
									this.horizontalForce = 0;
								}
								Vector3 velocity11 = this.rigidbody.velocity;
								velocity11.z = 0;
								this.rigidbody.velocity = velocity11;
							} else if (wallAhead) {
								float z2 = this.transform.position.z + (!this._characterDirection.Equals (RabbitDirection.Right) ? -0.1f : 0.1f);
								Vector3 position2 = this.transform.position;
								position2.z = z2;
								this.transform.position = position2;
								if (this._characterState == RabbitState.Falling) {
									this.horizontalForce = 0;
								}
								Vector3 velocity12 = this.rigidbody.velocity;
								velocity12.z = 0;
								this.rigidbody.velocity = velocity12;
							} else if (!wallAheadMid) {
								float velocity13 = this.horizontalForce;
								Vector3 velocity14 = this.rigidbody.velocity;
								velocity14.z = velocity13;
								this.rigidbody.velocity = velocity14;
							}
						}
					}
					if (this.mainScript.GetControl() || this.mainScript.level == 28) {
						RabbitState rabbitState = this._characterState;
						if (rabbitState != RabbitState.Landing) {
							if (rabbitState == RabbitState.Jumping || rabbitState == RabbitState.Falling) {
								// Airborne press: it counts only if alternativo is set, more than
								// 0.35 s have passed since the last jump, and saltos is below 1.
								// && short-circuits, so checkAction consumes the press only when
								// the rest hold, and that call starts the new jump through Pulsar.
								// Otherwise gestionDelSalto continues the arc.
								if (Time.time - this.timeLastJump > 0.35f && saltos < 1 && alternativo && this.checkAction ()) {
									return;
								}
								gestionDelSalto ();
							} else if (rabbitState == RabbitState.Idle || rabbitState == RabbitState.Walking) {
								// Being back on the ground clears shape 2, which throws and
								// drowning set to full.
								if (this.shapekeys.GetBlendShapeWeight (2) > 0.1f) {
									this.shapekeys.SetBlendShapeWeight (2, 0);
								}
								// A press here has already started a jump through Pulsar, so the
								// step ends.
								if (this.soyYo() && this.checkAction()) {
									return;
								}
								if ((bool)this.animation) {
									// This 0.01 threshold is below soyYo2's 0.1, so small input
									// sets Walking without the velocity push above.
									if (Mathf.Abs (this.x) > 0.01f) {
										this._characterState = RabbitState.Walking;
										// On a bomb the z speed is limited to plus or minus 2.5,
										// the clip plays at half the z speed, and shape 5 fills at
										// 200 per second.
										if(onBomb)
										{
											float velocity18 = Mathf.Clamp(this.rigidbody.velocity.z, -2.5f, 2.5f);
											Vector3 velocity19 = this.rigidbody.velocity;
											velocity19.z = velocity18;
											this.rigidbody.velocity = velocity19;
											this.animation[walkOverBombAnim.name].speed = (float)(Mathf.Abs(this.rigidbody.velocity.z) * 0.5);
											this.animation.CrossFade(walkOverBombAnim.name);
											if (this.shapekeys.GetBlendShapeWeight(5) < 100.0f)
												this.shapekeys.SetBlendShapeWeight(5,Mathf.Clamp(this.shapekeys.GetBlendShapeWeight(5) + Time.fixedDeltaTime*200.0f,0f,100f));
										} else
										{
											if (this.shapekeys.GetBlendShapeWeight(5) > 0)
												this.shapekeys.SetBlendShapeWeight(5,Mathf.Clamp(this.shapekeys.GetBlendShapeWeight(5) - Time.fixedDeltaTime*200.0f,0f,100f));
											// Three tiers by z speed: above 5 uses walkAnimation
											// at 0.2 times the speed, 2.5 or below uses
											// slowWalkAnim2 at 0.4 times, and in between uses
											// slowWalkAnim at 0.25 times. A switch carries over
											// the playing clip's normalized time, so slowWalkAnim
											// at half its length starts walkAnimation at half its
											// length. All of this is skipped while pushing.
											if (Mathf.Abs (this.rigidbody.velocity.z) > 5f) {
												if (!pushAhead && !pushConfirmed) {
													if (this.animation.IsPlaying (this.idleAnimation.name)) {
														// Coming from idle, walkAnimation starts at idle's
														// time mod 0.5 plus 0.1, not at a normalized time.
														this.animation [walkAnimation.name].time = animation [idleAnimation.name].time % 0.5f + 0.1f;
													} else if (this.animation.IsPlaying (this.slowWalkAnim.name)) {
														this.animation [walkAnimation.name].time = this.animation[slowWalkAnim.name].time / this.animation[slowWalkAnim.name].length * this.animation[this.walkAnimation.name].length;
													}else if (this.animation.IsPlaying (this.slowWalkAnim2.name)) {
														this.animation [walkAnimation.name].time = this.animation[slowWalkAnim2.name].time / this.animation[slowWalkAnim2.name].length * this.animation[this.walkAnimation.name].length;
													}
													float speed = Mathf.Abs(this.transform.rigidbody.velocity.z * 0.2f);
													this.animation [this.walkAnimation.name].speed = speed;
													this.animation.CrossFade(this.walkAnimation.name,0.1f);
													// cyclePhase is the fractional part of the clip time. A
													// footstep fires once in the first half of each
													// cycle. lastStep is odd after a step in that half
													// and is raised to even in the second half, which
													// arms the next step.
													float cyclePhase = this.animation[this.walkAnimation.name].time - Mathf.Floor(this.animation[this.walkAnimation.name].time);
													// A clip whose name starts with "step" comes from
													// the slowest tier's set, so the counter restarts
													// for this set.
													if ((bool)this.audio.clip && this.audio.clip.name.StartsWith("step")) lastStep = 0;
													if (!(cyclePhase >= 0.5)) {
														if (lastStep % 2 == 0) {
															this.audio.volume = (Preferences.GetFXVolume() / 100f);
															lastStep++;
															// Integer Random.Range excludes its maximum, so
															// RandNum is 1..6 and every case can be chosen.
															int RandNum = Mathf.RoundToInt(Random.Range(1, 7));
															switch (RandNum) {
															case 1:
																this.audio.clip = paso1;
																break;
															case 2:
																this.audio.clip = paso2;
																break;
															case 3:
																this.audio.clip = paso3;
																break;
															case 4:
																this.audio.clip = paso4;
																break;
															case 5:
																this.audio.clip = paso5;
																break;
															case 6:
																this.audio.clip = paso6;
																break;
															}
															this.audio.Play();
															// Dust effect at the midpoint of the two foot bones,
															// turned according to the facing.
															Vector3 spawnPos = new Vector3((pieLeft.position.x + pieRight.position.x) / 2f, 
															                               (pieLeft.position.y + pieRight.position.y) / 2f,
															                               (pieLeft.position.z + pieRight.position.z) / 2f);
															if (this._characterDirection == RabbitDirection.Left)
																Instantiate(ghit, spawnPos, Quaternion.Euler(0, 180, 180));
															else
																Instantiate(ghit, spawnPos, Quaternion.Euler(0, 0, 180) );
														}
													} else {
														// Trace from 0: step to 1, arm to 2, step to 3, arm
														// to 4, step to 5, arm to 6, which becomes 1. In the
														// following first half an odd count fires nothing,
														// and the count resumes at 2.
														if (lastStep%2==1) lastStep++;
														if (lastStep == 6) lastStep = 1;
													}
												}
											} else if (Mathf.Abs (this.rigidbody.velocity.z) <= 2.5f) {
												if (!pushAhead && !pushConfirmed) {
													if (this.animation.IsPlaying (this.idleAnimation.name)) {
														this.animation [slowWalkAnim2.name].time = this.animation[idleAnimation.name].time / this.animation[idleAnimation.name].length * this.animation[this.slowWalkAnim2.name].length;
													} else if (this.animation.IsPlaying (this.slowWalkAnim.name)) {
														this.animation [slowWalkAnim2.name].time = this.animation[slowWalkAnim.name].time / this.animation[slowWalkAnim.name].length * this.animation[this.slowWalkAnim2.name].length;
													} else if (this.animation.IsPlaying (this.walkAnimation.name)) {
														this.animation [slowWalkAnim2.name].time = this.animation[walkAnimation.name].time / this.animation[walkAnimation.name].length * this.animation[this.slowWalkAnim2.name].length;
													}
													float speed = Mathf.Abs(this.transform.rigidbody.velocity.z * 0.4f);
													this.animation [this.slowWalkAnim2.name].speed = speed;
													this.animation.CrossFade(this.slowWalkAnim2.name);
													float cyclePhase = this.animation[this.slowWalkAnim2.name].time - Mathf.Floor(this.animation[this.slowWalkAnim2.name].time);
													// The slowest tier restarts the counter when the
													// current clip came from the "paso" set.
													if ((bool)this.audio.clip && this.audio.clip.name.StartsWith("paso")) lastStep = 0;
													if (!(cyclePhase >= 0.5)) {
														if (lastStep % 2 == 0) {
															this.audio.volume = (Preferences.GetFXVolume() / 100f);
															lastStep++;
															int RandNum = Mathf.RoundToInt(Random.Range(1, 7));
															switch (RandNum) {
															case 1:
																this.audio.clip = step1;
																break;
															case 2:
																this.audio.clip = step2;
																break;
															case 3:
																this.audio.clip = step3;
																break;
															case 4:
																this.audio.clip = step4;
																break;
															case 5:
																this.audio.clip = step5;
																break;
															case 6:
																this.audio.clip = step6;
																break;
															}
															this.audio.Play();
														}
													} else {
														if (lastStep % 2 == 1) lastStep++;
														if (lastStep == 6) lastStep = 1;
													}
												}
											} else {
												if (!pushAhead && !pushConfirmed) {
													if (this.animation.IsPlaying (this.idleAnimation.name)) {
														this.animation [slowWalkAnim.name].time = this.animation[idleAnimation.name].time / this.animation[idleAnimation.name].length * this.animation[this.slowWalkAnim.name].length;
													} else if (this.animation.IsPlaying (this.slowWalkAnim2.name)) {
														this.animation [slowWalkAnim.name].time = this.animation[slowWalkAnim2.name].time / this.animation[slowWalkAnim2.name].length * this.animation[this.slowWalkAnim.name].length;
													} else if (this.animation.IsPlaying (this.walkAnimation.name)) {
														this.animation [slowWalkAnim.name].time = this.animation[walkAnimation.name].time / this.animation[walkAnimation.name].length * this.animation[this.slowWalkAnim.name].length;
													}
													float speed = Mathf.Abs(this.transform.rigidbody.velocity.z * 0.25f);
													this.animation [this.slowWalkAnim.name].speed = speed;
													this.animation.CrossFade(this.slowWalkAnim.name);
													float cyclePhase = this.animation[this.slowWalkAnim.name].time - Mathf.Floor(this.animation[this.slowWalkAnim.name].time);
													if ((bool)this.audio.clip && this.audio.clip.name.StartsWith("step")) lastStep = 0;
													if (!(cyclePhase >= 0.5)) {
														if (lastStep % 2 == 0) {
															this.audio.volume = (Preferences.GetFXVolume() / 100f);
															lastStep++;
															int RandNum = Mathf.RoundToInt(Random.Range(1, 7));
															switch (RandNum) {
															case 1:
																this.audio.clip = paso1;
																break;
															case 2:
																this.audio.clip = paso2;
																break;
															case 3:
																this.audio.clip = paso3;
																break;
															case 4:
																this.audio.clip = paso4;
																break;
															case 5:
																this.audio.clip = paso5;
																break;
															case 6:
																this.audio.clip = paso6;
																break;
															}
															this.audio.Play();
															Vector3 spawnPos = new Vector3((pieLeft.position.x + pieRight.position.x) / 2f, 
															                               (pieLeft.position.y + pieRight.position.y) / 2f,
															                               (pieLeft.position.z + pieRight.position.z) / 2f);
															if (this._characterDirection == RabbitDirection.Left)
																Instantiate(ghit, spawnPos, Quaternion.Euler(0, 180, 180));
															else
																Instantiate(ghit, spawnPos, Quaternion.Euler(0, 0, 180) );
														}
													} else {
														// Here a count of 6 wraps to 0, an even value, so
														// the next first half fires a step.
														if (lastStep % 2 == 1) lastStep++;
														if (lastStep == 6) lastStep = 0;
													}
												}
											}
										}
									} else {
										// Standing still resets the footstep counter. On a turtle
										// or bomb the onTurtle clip plays; otherwise idle starts
										// from the walk clip's time plus 0.1, or from the slow
										// clip's normalized time shifted by 0.1. Z velocity is
										// zeroed unless the rabbit is on a turtle or kinematic.
										lastStep = 0;
										if (this.isOnTurtle || this.onBomb) {
											this.animation.CrossFade (this.onTurtleAnimation.name);
											if (this.shapekeys.GetBlendShapeWeight(5) > 0)
												this.shapekeys.SetBlendShapeWeight(5,Mathf.Clamp(this.shapekeys.GetBlendShapeWeight(5) - Time.fixedDeltaTime*200.0f,0f,100f));
										} else if (this.animation.IsPlaying (this.walkAnimation.name)) {
											this.animation [this.idleAnimation.name].time = this.animation[this.walkAnimation.name].time + 0.1f;
											this.animation.CrossFade (this.idleAnimation.name,0.1f);
										} else if (this.animation.IsPlaying (this.slowWalkAnim.name)) {
											this.animation [this.idleAnimation.name].time = (this.animation[this.slowWalkAnim.name].time + 0.1f) / this.animation[this.slowWalkAnim.name].length * this.animation[this.idleAnimation.name].length;
											this.animation.CrossFade (this.idleAnimation.name,0.1f);
										} else if (this.animation.IsPlaying (this.slowWalkAnim2.name)) {
											this.animation [this.idleAnimation.name].time = (this.animation[this.slowWalkAnim2.name].time + 0.1f) / this.animation[this.slowWalkAnim2.name].length * this.animation[this.idleAnimation.name].length;
											this.animation.CrossFade (this.idleAnimation.name,0.1f);
										} else {
											this.animation.CrossFade (this.idleAnimation.name);
										}
										this._characterState = RabbitState.Idle;
										if (!this.isOnTurtle && !this.rigidbody.isKinematic) {
											Vector3 velocity15 = this.transform.rigidbody.velocity;
											velocity15.z = 0;
											this.transform.rigidbody.velocity = velocity15;
										}
									}
								}
							}
						} else {
							// Landing becomes Idle once the landing clip has stopped.
							if (!this.animation.IsPlaying (this.landingAnimation.name)) {
								this._characterState = RabbitState.Idle;
							}
							if (this.soyYo() && this.checkAction()) {
								return;
							}
						}
					} else {
						// Without control, idle plays unless there is a defeat, the angry clip is
						// playing, or torito is pending through Invoke.
						if (this.introDone && !this.mainScript.GetDerrota() && !this.animation.IsPlaying (this.angryAnimation.name) && !IsInvoking("torito"))
							this.animation.CrossFade (this.idleAnimation.name);
						if (!this.mainScript.GetVictoria()) {
							if (!this.introDone) {
								if (this.alternativo){
									this.animation [this.idleAnimation.name].speed = 1f;
									this.animation.CrossFade (this.idleAnimation.name);
									this.introDone = true;
								}else{
									// The intro runs once per Init. On level 5 only the object
									// named "conejo1" gets torito, plus a salto 2 s later through
									// Invoke. Levels 2, 7 and 11 get torito at once, level 4 after
									// 0.4 s, level 25 after 1.4 s, and any other level gets idle.
									switch (this.mainScript.level) {
									case 5:
										if (this.transform.gameObject.name.Equals ("conejo1")) {
											this.torito ();
											Invoke ("salto", 2f);
										}
										this.introDone = true;
										break;
									case 2:
									case 7:
									case 11:
										this.torito ();
										this.introDone = true;
										break;
									case 4:
										Invoke ("torito", 0.4f);
										this.introDone = true;
										break;
									case 25:
										Invoke ("torito", 1.4f);
										this.introDone = true;
										break;
									default:
										this.animation [this.idleAnimation.name].speed = 1f;
										this.animation.CrossFade (this.idleAnimation.name);
										this.introDone = true;
										break;
									}
								}
							} else if (!this.mainScript.GetDerrota()) {
								// After the intro, even without control, jumps already in the air
								// keep following gestionDelSalto.
								if (this._characterState == RabbitState.Jumping || this._characterState == RabbitState.Falling) {
									this.gestionDelSalto ();
								}
							}
						}
						// The defeat launch runs once, guarded by derrotaDone, and only after the
						// explosion position is non-zero. Layer 19 is set and every constraint is
						// removed so x and rotation are free. Velocity is -10 in x, 15 up and 5 in
						// z away from the explosion: an explosion on the +z side gives -5.
						if (this.mainScript.GetDerrota() && !this.derrotaDone && this.mainScript.GetExplosion() != Vector3.zero) {
							Debug.Log ("Conejo derrota");
							this.transform.gameObject.transform.parent = null;
							this.transform.rigidbody.isKinematic = false;
							this.transform.collider.isTrigger = false;
							this.transform.gameObject.layer = 19;
							this.derrotaDone = true;
							this.rigidbody.constraints = RigidbodyConstraints.None;
							Vector3 explosion = this.mainScript.GetExplosion ();
							if (!(explosion.z <= this.transform.position.z)) {
								this.transform.rigidbody.velocity = new Vector3 (-10f, 15f, -5f);
							} else {
								this.transform.rigidbody.velocity = new Vector3 (-10f, 15f, 5f);
							}
							this.rigidbody.angularVelocity = new Vector3 (10f, 20f, 10f);
							this.animation.Play (this.stampingAnimation.name);
							this.shapekeys.SetBlendShapeWeight (2, 100f);
							this.transform.parent = null;
							this.transform.rigidbody.isKinematic = false;
							this.transform.collider.isTrigger = false;
						}
					}
					// Each step rotates by (now - timeLastFrame2) * 1700 degrees, clamped to land
					// exactly on -180 or 0. A 0.02 s step turns 34 degrees, so the full 180
					// degrees takes about six steps. A step of 34 from -170 is cut to 10.
					if (this._characterDirection.Equals (RabbitDirection.Left)) {
						if (!(this.angle <= -180f)) {
							float turnStep = (Time.time - this.timeLastFrame2) * 1700f;
							if (!(this.angle - turnStep >= -180f)) {
								turnStep = this.angle + 180;
							}
							this.transform.RotateAround (this.transform.position, this.transform.up, turnStep);
							this.angle -= turnStep;
							this.timeLastFrame2 = Time.time;
						} else {
							this.girando = false;
						}
					} else if (!(this.angle >= 0f)) {
						float turnStep = (Time.time - this.timeLastFrame2) * 1700f;
						if (!(this.angle + turnStep <= 0f)) {
							turnStep = -this.angle;
						}
						this.transform.RotateAround (this.transform.position, this.transform.up, -turnStep);
						this.angle += turnStep;
						this.timeLastFrame2 = Time.time;
					} else {
						this.girando = false;
					}
					if (!this.mainScript.GetDerrota()) {
						RaycastHit belowHit = default(RaycastHit);
						RaycastHit groundHit = default(RaycastHit);
						Vector3 backOrigin;
						Vector3 centerOrigin;
						Vector3 frontOrigin;
						// The back and front ray origins sit 0.5 along z and swap with the facing,
						// so the front one is always on the facing side. Right faces -z.
						if (this._characterDirection == RabbitDirection.Left) {
							backOrigin = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.5f);
							centerOrigin = this.transform.position;
							frontOrigin = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.5f);
						} else {
							backOrigin = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.5f);
							centerOrigin = this.transform.position;
							frontOrigin = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.5f);
						}
						if (this.debug) {
							Debug.DrawRay (backOrigin, -Vector3.up * 1.75f, Color.red, 5f);
							Debug.DrawRay (centerOrigin, -Vector3.up * 1.75f, Color.yellow, 5f);
							Debug.DrawRay (frontOrigin, -Vector3.up * 1.75f, Color.blue, 5f);
						}
						bool groundBehind = Physics.Raycast (backOrigin, -Vector3.up, 1.75f, this.layerMask);
						bool groundAhead = Physics.Raycast (frontOrigin, -Vector3.up, 1.75f, this.layerMask);
						bool groundBelow = Physics.Raycast (centerOrigin, -this.transform.up, out belowHit, 1.75f, this.layerMask);
						// A sphere cast of radius 1 reaching 1.15 down decides whether the rabbit
						// is grounded. It resets saltos and turns Falling into Landing with the
						// landing clip. A landing faster than 0.25 downward also spawns Puff 1
						// below and 0.25 ahead and plays hitSound.
						if (Physics.SphereCast (centerOrigin, 1f, -Vector3.up, out groundHit, 1.15f, this.layerMask)) {
							this.saltos = 0;
							if (((Rabbit.RabbitState)this._characterState).Equals (RabbitState.Falling)) {
								this._characterState = RabbitState.Landing;
								this.animation.Play (this.landingAnimation.name);
								if (!(this.rigidbody.velocity.y >= -0.25f)) {
									Vector3 puffPosition = new Vector3 (this.transform.position.x, this.transform.position.y - 1f, this.transform.position.z + (this._characterDirection != RabbitDirection.Right ? 0.25f : -0.25f));
									GameObject puff = Instantiate (Resources.Load ("Prefabs/Puff"), puffPosition, Quaternion.LookRotation (Vector3.right, Vector3.up)) as GameObject;
									puff.SetActive (true);
									this.audioSrc.PlayOneShot (this.hitSound, 0.6f * (Preferences.GetFXVolume() / 100f));
								}
								this.horizontalForce = 0;
							}
							// Over a "Bomba", an Idle or Walking rabbit more than 1.14 above the
							// hit is pulled toward the hit point by at most 2 units per second, in
							// y and z only. At 0.02 s steps that is 0.04 per step.
							if (!this.isOnTurtle && ( groundBelow && belowHit.collider.gameObject.tag == "Bomba" )) {
								float hitDistance = belowHit.distance;
								if (this._characterState == RabbitState.Idle || this._characterState == RabbitState.Walking) {
									if (!(hitDistance <= 1.14f)) {
										Vector3 pulledTo = Vector3.MoveTowards (this.transform.position, belowHit.point, (Time.deltaTime * 2f >= hitDistance) ? hitDistance : (Time.deltaTime * 2f));
										Vector3 position3 = this.transform.position;
										position3.y = pulledTo.y;
										this.transform.position = position3;
										Vector3 position4 = this.transform.position;
										position4.z = pulledTo.z;
										this.transform.position = position4;
									}
								}
							}
							// Over "Ground" flatter than 75 degrees, the same pull applies.
							// rotationTarget then points forward along the slope with up along the
							// surface normal. The target is reset only when it moves by more than
							// 3 degrees, so a turn already under way keeps its start time, and the
							// turn runs at rate 50.
							if (!this.isOnTurtle && ( groundBelow && (belowHit.collider.gameObject.tag == "Ground" && !(Vector3.Angle (Vector3.up, belowHit.normal) >= 75f) ))) {
								float hitDistance = belowHit.distance;
								if (this._characterState == RabbitState.Idle || this._characterState == RabbitState.Walking) {
									if (!(hitDistance <= 1.14f)) {
										Vector3 pulledTo = Vector3.MoveTowards (this.transform.position, belowHit.point, (Time.deltaTime * 2f >= hitDistance) ? hitDistance : (Time.deltaTime * 2f));
										Vector3 position3 = this.transform.position;
										position3.y = pulledTo.y;
										this.transform.position = position3;
										Vector3 position4 = this.transform.position;
										position4.z = pulledTo.z;
										this.transform.position = position4;
									}
								}
								if (!(Quaternion.Angle (this.rotationTarget, Quaternion.LookRotation (Vector3.Cross (this.transform.right, belowHit.normal), belowHit.normal)) <= 3f)) {
									this.rotationTarget = Quaternion.LookRotation (Vector3.Cross (this.transform.right, belowHit.normal), belowHit.normal);
									this.rotationStartTime = Time.time;
									this.rotationLength = Quaternion.Angle (this.transform.rotation, this.rotationTarget);
								}
								if (!(Quaternion.Angle (this.transform.rotation, this.rotationTarget) <= 3f)) {
									float turned = (Time.time - this.rotationStartTime) * 50f;
									float fraction = turned / this.rotationLength;
									this.transform.rotation = Quaternion.Lerp (this.transform.rotation, this.rotationTarget, fraction);
								}
							} else if (this.isOnTurtle && groundHit.collider.gameObject.tag == "Player3") {
								if (soyYo2()) {
									this.transform.gameObject.transform.parent = null;
									this.transform.rigidbody.isKinematic = false;
									this.transform.collider.isTrigger = false;
									this.rotationTarget = groundHit.collider.transform.rotation;
									this.rotationStartTime = Time.time;
									this.rotationLength = Quaternion.Angle (this.transform.rotation, this.rotationTarget);
									if (!(Quaternion.Angle (this.transform.rotation, this.rotationTarget) <= 3f)) {
										float turned = (Time.time - this.rotationStartTime) * 10f;
										float fraction = turned / this.rotationLength;
										this.transform.rotation = Quaternion.Lerp (this.transform.rotation, this.rotationTarget, fraction);
									}
								} else if (groundHit.collider.gameObject.name.StartsWith ("tortuga")) {
									this.transform.gameObject.transform.parent = groundHit.collider.transform;
									this.transform.rigidbody.isKinematic = true;
									this.transform.collider.isTrigger = true;
								} else {
									this.transform.gameObject.transform.parent = groundHit.collider.transform.parent;
									this.transform.rigidbody.isKinematic = true;
									this.transform.collider.isTrigger = true;
								}
							} else if (!this.isOnTurtle) {
								this.transform.gameObject.transform.parent = null;
								this.transform.rigidbody.isKinematic = false;
								this.transform.collider.isTrigger = false;
							}
						} else {
							// Not grounded: the state becomes Falling unless the rabbit is still
							// Jumping.
							if (this._characterState != RabbitState.Jumping) {
								this._characterState = RabbitState.Falling;
							}
							// A Falling rabbit with no wall ahead, no input and vertical speed
							// under 0.75 gets horizontalForce of plus or minus 5 to slide off. The
							// sign comes from the existing z motion first, then from which ground
							// probe hit.
							if (this._characterState == RabbitState.Falling && !wallAhead && this.x == 0) {
								if (!(Mathf.Abs (this.rigidbody.velocity.y) >= 0.75f)) {
									if (!(this.rigidbody.velocity.z <= 0f)) {
										this.horizontalForce = 5f;
									}else if(!(this.rigidbody.velocity.z >= 0f)) {
										this.horizontalForce = -5f;
									}else if(!groundAhead && groundBehind) {
										// Ground only behind, via backOrigin versus frontOrigin, pushes
										// along the facing. The probe order flips with the facing,
										// so "behind" is relative to it.
										this.horizontalForce = (!this._characterDirection.Equals (RabbitDirection.Right) ? 5f : -5f);
									}else if(groundAhead && !groundBehind) {
										this.horizontalForce = (!this._characterDirection.Equals (RabbitDirection.Right) ? -5f : 5f);
									}else {
										this.horizontalForce = (!this._characterDirection.Equals (RabbitDirection.Right) ? 5f : -5f);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Flattens the y scale to 0.05, which Init restores to 0.8, and makes the rabbit kinematic.
	/// Defeat is triggered only while playing and not yet won. The collider must be a
	/// CapsuleCollider for the cast below to succeed.
	/// </summary>
	public override void Aplastar(){
		Debug.Log("Aplastar a un conejo...");

		float scale = 0.05f;
		Vector3 sca = transform.localScale;
		sca.y = scale;
		transform.localScale = sca;

		this.transform.rigidbody.isKinematic = true;
		if (!this.mainScript.GetVictoria() && this.mainScript.GetControl()) this.mainScript.Derrota(Vector3.zero);
		((CapsuleCollider)this.collider).radius = 0.1f;
	}

	/// <summary>
	/// An airborne hit on a bomb while not on one replaces horizontalForce with a tiny 0.01 away
	/// from the bomb in z, which nearly cancels airborne steering. Contact with "Player3" before
	/// victory sets isOnTurtle and zeroes z velocity.
	/// </summary>
	public override void OnCollisionEnter (Collision collision){
		if (collision.gameObject.tag == "Bomba") {
			if (!IsOnBomb())
				if (this._characterState == RabbitState.Jumping || this._characterState == RabbitState.Falling) {
					if (collision.gameObject.transform.position.z < this.transform.position.z) {
						horizontalForce = 0.01f;
					} else {
						horizontalForce = -0.01f;
					}
				}
		} else if (collision.gameObject.tag == "Player3" && !this.mainScript.GetVictoria()) {
			this.isOnTurtle = true;
			Vector3 velocity2 = this.transform.rigidbody.velocity;
			velocity2.z = 0;
			this.transform.rigidbody.velocity = velocity2;
		}
	}

	/// <summary>
	/// Exits are ignored while kinematic, that is while riding as a trigger. isOnTurtle then stays
	/// set until a dynamic exit, Init, victory or a jump clears it.
	/// </summary>
	public override void OnCollisionExit (Collision collision){
		if (collision.gameObject.tag == "Player3" && !this.rigidbody.isKinematic) {
			Debug.Log("Deja de tocar la tortuga *********");
			this.isOnTurtle = false;
		}
	}

	/// <summary>
	/// For the first 0.5 s of a jump, vertical velocity is -((2t - 1.15)^3) * 20. At t = 0 that is
	/// about 30.4, at 0.25 about 5.49, and at 0.5 about 0.07. After 0.5 s, or when a ceiling is
	/// overhead, the state becomes Falling and vertical velocity is set to -0.1 if it was any
	/// higher, so the rabbit starts downward.
	/// </summary>
	public override void gestionDelSalto (){
		if (this._characterState == RabbitState.Jumping) {
			this.isOnTurtle = false;
			this.transform.parent = null;
			this.transform.rigidbody.isKinematic = false;
			this.transform.collider.isTrigger = false;
			this.animation.CrossFade (this.jumpAnimation.name);
			float sinceJump = Time.time - this.timeLastJump;
			if (!(sinceJump >= 0.5f) && !this.topaOrejas) {
				float y = -Mathf.Pow (sinceJump * 2f - 1.15f, 3f) * 20f;
				Vector3 velocity = this.rigidbody.velocity;
				velocity.y = y;
				this.rigidbody.velocity = velocity;
			} else {
				this._characterState = RabbitState.Falling;
				if (!(this.rigidbody.velocity.y <= -0.1f)) {
					float y2 = -0.1f;
					Vector3 velocity2 = this.rigidbody.velocity;
					velocity2.y = y2;
					this.rigidbody.velocity = velocity2;
				}
			}
		} else {
			this.animation.CrossFade (this.fallAnimation.name);
			if (this.topaOrejas && !(this.rigidbody.velocity.y <= -0.1f)) {
				float y3 = -0.1f;
				Vector3 velocity3 = this.rigidbody.velocity;
				velocity3.y = y3;
				this.rigidbody.velocity = velocity3;
			}
		}
		// On level 5 without control, z is held at 12 at most, with z motion and horizontalForce
		// stopped.
		if (!this.mainScript.GetControl() && this.mainScript.level == 5 && !(this.transform.position.z <= 12f)) {
			float z = 12f;
			Vector3 position = this.transform.position;
			position.z = z;
			this.transform.position = position;
			Vector3 velocity5 = this.rigidbody.velocity;
			velocity5.z = 0;
			this.rigidbody.velocity = velocity5;
			this.horizontalForce = 0;
		}
		// The facing target is reset only when it is off by more than 3 degrees, so a turn under
		// way keeps its timing. The turn runs at rate 30.
		Rabbit.RabbitDirection rabbitDirection = this._characterDirection;
		if (rabbitDirection == RabbitDirection.Right) {
			if (!(Quaternion.Angle (this.rotationTarget, Quaternion.LookRotation (-Vector3.forward, Vector3.up)) <= 3f)) {
				this.rotationTarget = Quaternion.LookRotation (-Vector3.forward, Vector3.up);
				this.rotationStartTime = Time.time;
				this.rotationLength = Quaternion.Angle (this.transform.rotation, this.rotationTarget);
			}
		} else if (rabbitDirection == RabbitDirection.Left && !(Quaternion.Angle (this.rotationTarget, Quaternion.LookRotation (Vector3.forward, Vector3.up)) <= 3f)) {
			this.rotationTarget = Quaternion.LookRotation (Vector3.forward, Vector3.up);
			this.rotationStartTime = Time.time;
			this.rotationLength = Quaternion.Angle (this.transform.rotation, this.rotationTarget);
		}
		if (!(Quaternion.Angle (this.transform.rotation, this.rotationTarget) <= 3f)) {
			float turned = (Time.time - this.rotationStartTime) * 30f;
			float fraction = turned / this.rotationLength;
			this.transform.rotation = Quaternion.Lerp (this.transform.rotation, this.rotationTarget, fraction);
		}
	}

	/// <summary>
	/// Counts the jump and stamps timeLastJump, which gestionDelSalto measures from. On a turtle it
	/// re-syncs angle and direction with the world rotation, which can change while parented to the
	/// turtle. It then enters Jumping with the jump sound and clears topando.
	/// </summary>
	public override void salto (){
		this.saltos++;
		this.timeLastJump = Time.time;
		Vector3 vector = new Vector3 (this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z);
		if (this.debug2) {
			Debug.DrawRay (vector, this.transform.up * 2f, Color.red, 5f);
		}
		if (this.isOnTurtle) {
			Quaternion a = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
			Vector3 eulerA = a.eulerAngles;
			eulerA.x = this.transform.rotation.eulerAngles.x;
			a.eulerAngles = eulerA;
			Quaternion b = Quaternion.LookRotation(Vector3.forward, Vector3.up);
			Vector3 eulerB = b.eulerAngles;
			eulerB.x = this.transform.rotation.eulerAngles.x;
			b.eulerAngles = eulerB;
			if (this.angle == 0f && !(Quaternion.Angle (this.transform.rotation, a) <= 5f)) {
				this.transform.rotation = Quaternion.identity;
				this.transform.rotation = b;
				this.angle = -180f;
				this._characterDirection = RabbitDirection.Left;
			} else if (this.angle == -180f && !(Quaternion.Angle (this.transform.rotation, b) <= 5f)) {
				this.transform.rotation = Quaternion.identity;
				this.transform.rotation = a;
				this.angle = 0f;
				this._characterDirection = RabbitDirection.Right;
			}
		}
		// Right faces -z, so Right gets -6. The jump starts moving forward at the full airborne
		// limit of 6.
		this.horizontalForce = 6f * (!this._characterDirection.Equals (RabbitDirection.Right) ? 1f : -1f);
		this._characterState = RabbitState.Jumping;
		this.audioSrc.PlayOneShot (this.jumpSound, 0.6f * (Preferences.GetFXVolume() / 100f));
		this.topando = false;
	}

}
