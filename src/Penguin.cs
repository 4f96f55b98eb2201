/*
 * Drives one playable character in a Unity scene. It picks animations, moves the rigidbody along
 * world Z, plays footstep sounds and spawns effects, and animates eight blend-shape weights on its
 * skinned mesh. A per-state method (Idle/Walking, Carrying, Swimming, Falling) runs for the
 * current `_characterState`, and each one may move the character into another state. `bomba` is
 * the object in front of or above the character, or the one being held; it is set by sphere casts
 * in Walking, used by Carrying and Throw, and cleared on every release path. BeforeCheckControl,
 * shapekeysControl and LateUpdate then layer the facial weights and the spine tilt on top of the
 * animated pose.
 */
using UnityEngine;

[System.Serializable]
public class Penguin : Player {

	/// <summary>
	/// Each clip's `name` is used as the key into `_animation`, so every clip assigned here is
	/// looked up by name rather than by reference.
	/// </summary>
	public AnimationClip fallAnimation;
	public AnimationClip pushAnimation;
	public AnimationClip liftAnimation;
	public AnimationClip carryAnimation;
	public AnimationClip throwAnimation;
	public AnimationClip lookAnimation;
	public AnimationClip scaryAnimation;
	public AnimationClip idleCarryAnimation;
	public AnimationClip borderAnimation;
	public AnimationClip danceAnimation;
	public AnimationClip swimAnimation;
	public AnimationClip swimFastAnimation;
	public AnimationClip fearAnimation;
	public AnimationClip empujadoAtrasAnim;
	public AnimationClip idleFearAnimation;
	public AnimationClip repelidoAnim;
	public AnimationClip runAnim;
	public AnimationClip carryRunAnim;

	/// <summary>
	/// Prefab spawned at a foot on each running step, turned 180 degrees about Y when the character
	/// faces left.
	/// </summary>
	public GameObject ghit;
	/// <summary>
	/// World rotation of `vertebra2`, captured by Throw at the moment of release; LateUpdate slerps
	/// from it back to the animated pose as the throw clip's time advances.
	/// </summary>
	public Quaternion lastVertebra2Rotation;
	public Transform vertebra2;
	public Transform manoRight;
	public Transform manoLeft;
	public Transform pieRight;
	public Transform pieLeft;

	public AudioClip takeSound;
	public AudioClip throwSound;
	public AudioClip punchedSound;
	/// <summary>
	/// `paso1`..`paso6` are chosen at random for run and carry-run steps; `step1`..`step6` are used
	/// for walking and carrying at lower speed.
	/// </summary>
	public AudioClip paso1;
	public AudioClip paso2;
	public AudioClip paso3;
	public AudioClip paso4;
	public AudioClip paso5;
	public AudioClip paso6;

	public AudioClip step1;
	public AudioClip step2;
	public AudioClip step3;
	public AudioClip step4;
	public AudioClip step5;
	public AudioClip step6;

	/// <summary>
	/// Footstep phase counter, kept in 0..6. An even value means the next step sounds in the first
	/// half of each second of clip time, and an odd value means it sounds in the second half.
	/// Incrementing on each sound alternates the halves, so one sound plays per half-second of clip
	/// time. The value 7 wraps back to 1.
	/// </summary>
	int lastStep = 0;


	
	/// <summary>
	/// Passed to SuperInit together with `_localScaleY` on every Init.
	/// </summary>
	private float _shapeAnimTimeOffset = 3.5f;
	private float _localScaleY = 1.0f;
	/// <summary>
	/// `canTake` and `bomba` are refreshed every moving or idle frame by the sphere casts in
	/// Walking. Taking needs both `canTake` and a non-null `bomba`.
	/// </summary>
	private bool canTake = false;
	private GameObject bomba = null;
	/// <summary>
	/// Fear envelope used by BeforeCheckControl. `scaryValue` is the 0..1 level. The sign of
	/// `scaryOffset` chooses the phase: positive means rising, negative means holding and then
	/// falling. `timeStamp` is when the envelope started.
	/// </summary>
	private bool scaryControl;
	private float scaryValue = .05f;
	private float scaryOffset = 1f;
	private float happyValue = 0f;
	/// <summary>
	/// `timeStamp` is shared by the fear envelope and by victoria's happy ramp. `timeLastFrame`
	/// holds victoria's previous call time and `timeLastFrame2` holds the turning methods' previous
	/// call time.
	/// </summary>
	private float timeStamp;
	private float timeLastFrame;
	private float timeLastFrame2;
	/// <summary>
	/// True while giroLeft or giroRight is still rotating. Carrying defers a throw requested during
	/// a turn until this is false again.
	/// </summary>
	public bool girando=false;
	/// <summary>
	/// Set when a throw is requested mid-turn; Carrying fires the held object as soon as `girando`
	/// clears.
	/// </summary>
	private bool throwWhenPossible=false;
	/// <summary>
	/// The value -200 acts as a sentinel: any value below -150 makes the Idle case of
	/// shapekeysControl restart the side-to-side eye sine from phase 0.
	/// </summary>
	private float eyesOffset = -200f;
	private float eyesSpeed = .1f;
	private float eyesStartTime;

	public Material peloNegroMaterial;
	public Material peloBlancoMaterial;
	public Material noPeloMaterial;
	public Material quemadoPeloMaterial;
	public Material quemadoNoPeloMaterial;

	public LayerMask takeLayerMask;
	public LayerMask paredLayerMask;

	/// <summary>
	/// Last rotation target that Swimming recorded. A new rotation timing starts only when the
	/// target moves more than 3 degrees from it.
	/// </summary>
	private Quaternion rotationTargetAnterior;

	public SkinnedMeshRenderer shapekeys;
	/// <summary>
	/// While true, Idle skips Walking entirely, so a PlaySusto reaction is not overwritten by
	/// movement or idle animations.
	/// </summary>
	private bool playSusto;
	
	/// <summary>
	/// True only while the lift clip is playing and its time is still under 1 second.
	/// </summary>
	public override bool IsLifting() {
		bool isLift = _animation.IsPlaying(liftAnimation.name);
		if(isLift)
			isLift = _animation[liftAnimation.name].time < 1;
		
		return isLift;
	}
	
	/// <summary>
	/// Returns the lift clip's raw time, not a normalized 0..1 value. LateUpdate uses it as the
	/// slerp factor, and slerp clamps it at 1.
	/// </summary>
	public override float GetLiftStep() {
		return _animation[liftAnimation.name].time;
	}

	public override float GetThrowStep() {
		return _animation[throwAnimation.name].time;
	}

	/// <summary>
	/// Runs the base SuperAwake first. It then sets several clips to hold their last frame and
	/// strips blend-shape curves from every clip, so the weights set by this script are not
	/// overwritten by animation playback.
	/// </summary>
	public override void Awake () {

		SuperAwake();

		if(!_animation)
			Debug.Log("The character you would like to control doesn't have animations. Moving her might look weird.");
		else {
			// ClampForever keeps these clips on their final pose after they end, so idle, lift,
			// throw and similar poses hold until another CrossFade replaces them.
			_animation[idleAnimation.name].wrapMode = WrapMode.ClampForever;
			_animation[fallAnimation.name].wrapMode = WrapMode.ClampForever;
			_animation[liftAnimation.name].wrapMode = WrapMode.ClampForever;
			_animation[lookAnimation.name].wrapMode = WrapMode.ClampForever;
			_animation[throwAnimation.name].wrapMode = WrapMode.ClampForever;
			_animation[idleCarryAnimation.name].wrapMode = WrapMode.ClampForever;
		}

		// `mesh` must carry a SkinnedMeshRenderer; every weight read or write in this class goes
		// through this reference.
		shapekeys = (SkinnedMeshRenderer)mesh.GetComponent(typeof(SkinnedMeshRenderer));

		// Sets the base class's `tshape_ini` and `tshape_fin` values to 30 and 70.
		tshape_ini = 30f;
		tshape_fin = 70f;

		foreach (var item in _animation) {
			if(item is AnimationState) {
				AnimationState animState = (AnimationState)item;
				AnimationClip clip = animState.clip;

				// Passing a null curve removes that binding from the clip. The eight blend shapes
				// on the "PenguinMesh" child are then driven only by the SetBlendShapeWeight calls
				// in this class.
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.Fear", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.Happy", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.Breath", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.Parpadeo", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.ScaredCenter", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.ScaredLeft", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.ScaredRight", null);
				clip.SetCurve("PenguinMesh", typeof(SkinnedMeshRenderer), "blendShape.ScaredUp", null);
				
				
			}
		}
	}

	/// <summary>
	/// Switches to the burnt look. It swaps in the burnt materials, parents a smoke effect to the
	/// character and drops the held reference. It also marks the defeat as done, sets a fixed
	/// expression, zooms the camera onto the character and holds the idle-carry pose.
	/// </summary>
	public override void ponerNegro() {
		
		// `renderer.materials` returns a copy of the array, so the edited array has to be assigned
		// back for the change to take effect. Index 0 gets the non-hair material, and indices 1
		// and 2 get the hair materials.
		Material[] materials = mesh.transform.renderer.materials;
		
		materials[0] = quemadoNoPeloMaterial;
		materials[1] = quemadoPeloMaterial;
		materials[2] = quemadoPeloMaterial;
		
		mesh.transform.renderer.materials = materials;
		
		GameObject smoke = Instantiate(Resources.Load("Prefabs/SmokePenguin"), transform.position, Quaternion.LookRotation(transform.forward, Vector3.up)) as GameObject;
		
		smoke.transform.parent = transform;
		bomba = null;
		derrotaDone = true;
		
		// Weights 4 and 7 go to 100 and all others go to 0, giving one fixed face for this state.
		shapekeys.SetBlendShapeWeight(0, 0);
		shapekeys.SetBlendShapeWeight(1, 0);
		shapekeys.SetBlendShapeWeight(2, 0);
		shapekeys.SetBlendShapeWeight(3, 0);
		shapekeys.SetBlendShapeWeight(4, 100);
		shapekeys.SetBlendShapeWeight(5, 0);
		shapekeys.SetBlendShapeWeight(6, 0);
		shapekeys.SetBlendShapeWeight(7, 100);
		
		mainScript.ZoomWithPlayer(transform);
		
		_animation.CrossFade(idleCarryAnimation.name);
	}

	/// <summary>
	/// Restores the three normal materials in the same slot order that ponerNegro uses.
	/// </summary>
	public override void colorNormal() {
		
		Material[] materials = mesh.transform.renderer.materials;
		
		materials[0] = noPeloMaterial;
		materials[1] = peloNegroMaterial;
		materials[2] = peloBlancoMaterial;
		
		mesh.transform.renderer.materials = materials;
	}
	/// <summary>
	/// Resets per-life state after the base SuperInit. It clears the held object, turning and throw
	/// flags, zeroes all eight weights, restores the normal materials and re-arms the eye and
	/// rotation trackers.
	/// </summary>
	public override void Init () {
		SuperInit(_shapeAnimTimeOffset, _localScaleY);
		
		bomba = null;
		canTake = false;
		girando = false;
		throwWhenPossible = false;
		
		scaryValue = .05f;
		// A positive offset puts the fear envelope into its rising phase the next time
		// `scaryControl` is switched on.
		scaryOffset = .05f;
		
		happyValue = 0f;
		
		shapekeys.SetBlendShapeWeight(0, 0);
		shapekeys.SetBlendShapeWeight(1, 0);
		shapekeys.SetBlendShapeWeight(2, 0);
		shapekeys.SetBlendShapeWeight(3, 0);
		shapekeys.SetBlendShapeWeight(4, 0);
		shapekeys.SetBlendShapeWeight(5, 0);
		shapekeys.SetBlendShapeWeight(6, 0);
		shapekeys.SetBlendShapeWeight(7, 0);

		colorNormal();

		// Identity is almost always more than 3 degrees from Swimming's first target, so the first
		// swim frame starts a fresh rotation timing.
		rotationTargetAnterior = Quaternion.identity;

		eyesOffset = -200f;
	}

	/// <summary>
	/// Starts the level opening. Levels 1, 8 and 25 play the look clip and then a right scare after
	/// 1 s. Level 3 plays look and then a left scare after 1.5 s. Level 6 plays look and then a
	/// right scare after 2.75 s. Level 21 waits 1.75 s before looking and scares at 3.5 s. Any
	/// other level goes straight to the fearful idle.
	/// </summary>
	public override void intro() {

		switch (mainScript.level) {
		case 1:
		case 8:
		case 25:
			_animation[lookAnimation.name].speed = 1;
			_animation.CrossFade(lookAnimation.name);

			// Invoke calls the method by its string name, so renaming ScaredRight, ScaredLeft or
			// PreIntro breaks these calls silently.
			Invoke ("ScaredRight",1.0f);

			break;
		case 3:
			_animation[lookAnimation.name].speed = 1;
			_animation.CrossFade(lookAnimation.name);
			
			Invoke ("ScaredLeft",1.5f);
			
			break;
		case 6:
			_animation[lookAnimation.name].speed = 1;
			_animation.CrossFade(lookAnimation.name);
			
			Invoke ("ScaredRight",2.75f);
			break;
		case 21:
			
			Invoke ("PreIntro",1.75f);
			Invoke ("ScaredRight",3.5f);
			
			break;
		default:
			_animation.CrossFade(idleFearAnimation.name);
			break;
		}

		// Set at once, before the scheduled Invoke calls fire. From here on, every idle choice in
		// this class uses `idleFearAnimation` instead of `idleAnimation`.
		introDone = true;
	}

	public override void PreIntro() {
		_animation[lookAnimation.name].speed = 1;
		_animation.CrossFade(lookAnimation.name);
	}

	/// <summary>
	/// Runs the facial blend shapes each frame. Weight 4 ramps toward 100, weight 2 follows a sine,
	/// and weight 3 runs timed pulses. Weights 5, 6 and 7 move according to `_characterState`.
	/// </summary>
	public override void shapekeysControl() {
		// Weight 4 rises at 400 per second and is capped at 100. From 0 it reaches full in 0.25 s,
		// for example after fear has zeroed it.
		if(shapekeys.GetBlendShapeWeight(4) < 100) {
			float w = shapekeys.GetBlendShapeWeight(4);
			
			w += Time.deltaTime * 400f;
			
			if(w > 100)
				w = 100f;
			
			shapekeys.SetBlendShapeWeight(4, w);
		}
		
		// |sin(Time.time)| repeats every π seconds, so weight 2 swings 0→100→0 about once every
		// 3.14 s.
		shapekeys.SetBlendShapeWeight(2, ( Mathf.Abs(Mathf.Sin(Time.time)) ) * 100);

		// Pulses run only after `timeStartShapekeys` has passed and while weight 4 is above 0. A
		// single pulse rises 0→100 over 0.15 s and falls back over the next 0.15 s; for example,
		// 0.225 s in gives 100 − 0.5·100 = 50. After 0.3 s, setNextShape is called and the weight
		// drops to 0.
		if( Time.time > timeStartShapekeys && shapekeys.GetBlendShapeWeight(4) > 0 ) {
			if(!shapeAlternative) {
				if( Time.time - timeStartShapekeys <= 0.15f )
					shapeValue = ( Time.time - timeStartShapekeys ) / 0.15f * 100f;
				else if( Time.time - timeStartShapekeys <= 0.3f ) 
					shapeValue = 100f - ( Time.time - timeStartShapekeys - 0.15f ) / 0.15f * 100f;
				else {
					setNextShape();
					shapeValue = 0;
				}
				
				shapekeys.SetBlendShapeWeight(3, shapeValue);
			} else {
				// The alternative form plays two back-to-back pulses over 0.6 s, for example 0.4 s
				// in gives (0.1/0.15)·100 ≈ 67, and then calls setNextShape.
				if( Time.time - timeStartShapekeys <= 0.15f )
					shapeValue = ( Time.time - timeStartShapekeys ) / 0.15f * 100f;
				else if( Time.time - timeStartShapekeys <= 0.3f ) 
					shapeValue = 100f - ( Time.time - timeStartShapekeys - 0.15f ) / 0.15f * 100f;
				else if( Time.time - timeStartShapekeys <= 0.45f )
					shapeValue = ( Time.time - timeStartShapekeys - 0.3f ) / 0.15f * 100f;
				else if( Time.time - timeStartShapekeys <= 0.6f ) 
					shapeValue = 100f - ( Time.time - timeStartShapekeys - 0.45f ) / 0.15f * 100f;
				else {
					setNextShape();
					shapeValue = 0;
				}
				shapekeys.SetBlendShapeWeight(3, shapeValue);
			}
		}

		// Weights 5 and 6 are used as a pair of opposite eye offsets and weight 7 is a separate
		// offset; the current state decides how they move.
		switch (_characterState) {
		case PlayerState.Idle:

			// When Idle starts from the sentinel value, the sine restarts at phase 0 and speed 1,
			// so the eyes start centered.
			if(eyesOffset < -150) {
				eyesOffset = 0;
				eyesStartTime = Time.time;
				eyesSpeed = 1f;
			}

			// At 1 radian per second the offset completes one left-right cycle every 2π ≈ 6.3 s.
			// Negative values drive weight 5 and positive values drive weight 6, so only one of
			// them is non-zero at a time.
			float phase = (Time.time - eyesStartTime) * eyesSpeed;

			eyesOffset = Mathf.Sin(phase) * 100f;
			if(eyesOffset < 0) {
				shapekeys.SetBlendShapeWeight(5, Mathf.Abs(eyesOffset));
				shapekeys.SetBlendShapeWeight(6, 0);
			} else {
				shapekeys.SetBlendShapeWeight(6, eyesOffset);
				shapekeys.SetBlendShapeWeight(5, 0);				
			}

			shapekeys.SetBlendShapeWeight(7, 0);
			
			break;
		case PlayerState.Carrying:
			// The sentinel is reset here so that returning to Idle restarts the sine. Weights 5
			// and 6 first fall at 200 per second; only once both reach 0 does weight 7 rise at 400
			// per second to 100.
			eyesOffset = -200f;

			float eyesLeft = shapekeys.GetBlendShapeWeight(5);
			float eyesRight = shapekeys.GetBlendShapeWeight(6);

			if(eyesLeft > 0 || eyesRight > 0) {
				if(eyesLeft > 0)
					eyesLeft -= Time.deltaTime * 200f;
				if(eyesLeft < 0)
					eyesLeft = 0f;
				if(eyesRight > 0)
					eyesRight -= Time.deltaTime * 200f;
				if(eyesRight < 0)
					eyesRight = 0f;
				
				shapekeys.SetBlendShapeWeight(5, eyesLeft);
				shapekeys.SetBlendShapeWeight(6, eyesRight);
			} else {
				float eyesUp = shapekeys.GetBlendShapeWeight(7);
				
				if(eyesUp < 100) {
					eyesUp += Time.deltaTime * 400f;
					
					if(eyesUp > 100)
						eyesUp = 100f;
					
					shapekeys.SetBlendShapeWeight(7, eyesUp);
				}
			}
			break;
		default:
			// Every other state fades weights 5, 6 and 7 toward 0 at 200 per second. A weight at
			// 100 clears in 0.5 s.
			eyesOffset = -200f;
			
			float fadeLeft = shapekeys.GetBlendShapeWeight(5);
			float fadeRight = shapekeys.GetBlendShapeWeight(6);
			float fadeUp = shapekeys.GetBlendShapeWeight(7);

			if(fadeLeft > 0)
				fadeLeft -= Time.deltaTime * 200f;
			if(fadeLeft < 0)
				fadeLeft = 0f;
			if(fadeRight > 0)
				fadeRight -= Time.deltaTime * 200f;
			if(fadeRight < 0)
				fadeRight = 0f;

			if(fadeUp > 0)
				fadeUp -= Time.deltaTime * 200f;
			if(fadeUp < 0)
				fadeUp = 0f;
			
			shapekeys.SetBlendShapeWeight(5, fadeLeft);
			shapekeys.SetBlendShapeWeight(6, fadeRight);
			shapekeys.SetBlendShapeWeight(7, fadeUp);

			break;
		}
		
	}
	/// <summary>
	/// Steps the fear envelope. It first writes the previous frame's `scaryValue` into weights 0
	/// and 4, then computes the next value from the time since `timeStamp`, so the weights lag the
	/// computed value by one frame.
	/// </summary>
	public override void BeforeCheckControl ()  
	{
		if(scaryControl) {
			// The rising phase ends at 1 by flipping `scaryOffset` negative. Reaching 0 turns the
			// envelope off and restores weight 4 to 100.
			if(scaryValue >= 1) {
				scaryOffset = -1;
				scaryValue = 1;
				shapekeys.SetBlendShapeWeight(0, 100);
			} else if(scaryValue <= 0) {
				scaryControl = false;
				scaryValue = 0;
				shapekeys.SetBlendShapeWeight(0, 0);							
				shapekeys.SetBlendShapeWeight(4, 100);
			} else {
				shapekeys.SetBlendShapeWeight(0, scaryValue * 100f);
				// During the falling phase weight 4 mirrors weight 0, for example `scaryValue` 0.3
				// gives 30 and 70.
				if(scaryOffset < 0)
					shapekeys.SetBlendShapeWeight(4, 100f - scaryValue * 100f);
			}
			
			float t = Time.time - timeStamp;
			
			// Rising reaches 1 at t = 0.05 s. Falling holds 1 until t = 1 s, then drops linearly
			// and reaches 0 at t = 1.5 s; for example t = 1.25 gives 1 − 0.25/0.5 = 0.5.
			if(scaryOffset > 0)
				scaryValue = t / 0.05f;
			else if(t <= 1)
				scaryValue = 1f;
			else
				scaryValue = 1f - ((t - 1f) / 0.5f);
			
		}
	}
	/// <summary>
	/// Starts a scare: crossfades to the fear clip, arms the fear envelope from now, and spawns a
	/// Surprise effect 3.5 units above the character's position.
	/// </summary>
	public override void Scared () {
		
		_animation.CrossFade(fearAnimation.name);
		
		scaryControl = true;
		timeStamp = Time.time;
		
		Vector3 startPos = new Vector3(transform.position.x, transform.position.y + 3.5f, transform.position.z);
		
		Instantiate(Resources.Load("Prefabs/Surprise"), startPos, Quaternion.LookRotation(transform.forward, Vector3.up));
	}
	
	/// <summary>
	/// When the look clip is playing, the fear clip is first jumped to one third of its length, and
	/// then Scared runs.
	/// </summary>
	public override void ScaredLeft() {
		_animation[scaryAnimation.name].speed = 1;
		
		if(_animation.IsPlaying(lookAnimation.name))
			_animation[fearAnimation.name].time = _animation[fearAnimation.name].length * 0.33333f;
		
		Scared();
	}
	
	/// <summary>
	/// Same as ScaredLeft, but the fear clip is jumped to about five sixths of its length.
	/// </summary>
	public override void ScaredRight() {
		_animation[scaryAnimation.name].speed = 1;
		
		if(_animation.IsPlaying(lookAnimation.name))
			_animation[fearAnimation.name].time = _animation[fearAnimation.name].length * 0.8333f;
		
		Scared();
	}
	
	/// <summary>
	/// Plays the dance and builds the happy weight (1) while spinning the character. It uses the
	/// time since its previous call, so the callers are expected to call it every frame.
	/// </summary>
	public override void victoria ()	
	{		
		_animation[danceAnimation.name].speed = 1;
		
		shapekeys.SetBlendShapeWeight(0, 0);
		shapekeys.SetBlendShapeWeight(2, 0);
		shapekeys.SetBlendShapeWeight(3, 0);
		shapekeys.SetBlendShapeWeight(4, 0);
		shapekeys.SetBlendShapeWeight(5, 0);
		shapekeys.SetBlendShapeWeight(6, 0);
		shapekeys.SetBlendShapeWeight(7, 0);

		_animation.CrossFade(danceAnimation.name);
		
		// Values below 0.0001 mean a first call, for example after Init reset the value to 0. The
		// first call stores the start time and seeds a tiny value so that later calls accumulate.
		if(happyValue < 0.0001f) {
			timeStamp = Time.time;
			timeLastFrame = timeStamp;
			happyValue = 0.0002f;
		} else {
			// Each call adds the total time since the first call divided by 0.5, so the increments
			// grow. At 60 frames per second the sum passes 1 within about eight calls and is then
			// held at 1.
			happyValue += (Time.time - timeStamp) / 0.5f;
			if(happyValue > 1)
				happyValue = 1;
		}
			
		shapekeys.SetBlendShapeWeight(1, happyValue * 100f);
		
		// Spins 30 degrees per second about the character's own up axis, clockwise or
		// counter-clockwise depending on `_characterDirection`. For example, 0.02 s since the last
		// call turns 0.6 degrees.
		transform.RotateAround(transform.position, transform.up, _characterDirection != PlayerDirection.Right ? (Time.time - timeLastFrame) * -30 : (Time.time - timeLastFrame) * 30);
		timeLastFrame = Time.time;
	}
	
	/// <summary>
	/// Turns until `angle` reaches −180 at 1500 degrees per second. The first call only starts the
	/// timer, and each later call rotates by the elapsed time.
	/// </summary>
	public override void giroLeft() {
		if(angle>-180) {
			if(!girando) {
				girando=true;
				timeLastFrame2 = Time.time;
			} else {
				float angVel;
				// For example, 0.02 s since the last call gives 30 degrees.
				angVel = ((Time.time - timeLastFrame2) * 1500);
				// Clamps the last step so that `angle` lands exactly on −180. For example, at
				// `angle` −170 a 30-degree step becomes 10, and Walking's movement check requires
				// exactly 0 or −180.
				if(angle-angVel<-180)
					angVel = angle+180;
				transform.RotateAround(transform.position, transform.up, angVel);
				angle -= angVel;
				
				/* ROTAR ATADO A LA BOMBA*/
				if(_characterState == PlayerState.Carrying)
					if(bomba) {
						// While a held object turns with the character, its trajectory display is
						// turned off; Bomba is checked first, then Takeable.
						Bomba bb = (Bomba)bomba.GetComponent(typeof(Bomba));
						if(bb)
							bb.disableTrajectory();
						else {
							Takeable bt = (Takeable)bomba.GetComponent(typeof(Takeable));
							if(bt)
								bt.disableTrajectory();
						}
					}
				
				timeLastFrame2 = Time.time;
			}
		} else {
			// When the turn has finished and the game is not lost, the held object's trajectory is
			// shown again for the new facing.
			girando = false;
			
			if(_characterState == PlayerState.Carrying)
				if(!mainScript.GetDerrota())
					if(bomba) {
					Bomba bb = (Bomba)bomba.GetComponent(typeof(Bomba));
					if(bb)
						bb.enableTrajectoryLeft();
					else {
						Takeable bt = (Takeable)bomba.GetComponent(typeof(Takeable));
						if(bt)
							bt.enableTrajectoryLeft();
					}
				}

		}
	}
	
	/// <summary>
	/// Mirror of giroLeft: turns `angle` back up to 0, rotating by −angVel, and clamps the final
	/// step with −angle. For example, at `angle` −20 a 30-degree step becomes 20.
	/// </summary>
	public override void giroRight() {
		if(angle<0) {
			
			if(!girando) {
				girando=true;
				timeLastFrame2 = Time.time;
			} else {
				float angVel;
				angVel = ((Time.time - timeLastFrame2) * 1500);
				if(angle+angVel>0)
					angVel = -angle;
				transform.RotateAround(transform.position, transform.up, -angVel);
				angle += angVel;
				
				/* ROTAR ATADO A LA BOMBA*/
				if(_characterState == PlayerState.Carrying)
					if(bomba) {
						Bomba bb = (Bomba)bomba.GetComponent(typeof(Bomba));
						if(bb)
							bb.disableTrajectory();
						else {
							Takeable bt = (Takeable)bomba.GetComponent(typeof(Takeable));
							if(bt)
								bt.disableTrajectory();
						}
					}
				
				timeLastFrame2 = Time.time;
			}
			
		} else {
			girando = false;

			if(_characterState == PlayerState.Carrying)
				if(!mainScript.GetDerrota())
					if(bomba) {
					Bomba bb = (Bomba)bomba.GetComponent(typeof(Bomba));
					if(bb)
						bb.enableTrajectoryRight();
					else {
						Takeable bt = (Takeable)bomba.GetComponent(typeof(Takeable));
						if(bt)
							bt.enableTrajectoryRight();
					}
				}
		}
	}
	
	
	/// <summary>
	/// Enters the Repelido state at once, applies the hit 0.25 s later through reizq, and returns
	/// to idle after 1 s through parado.
	/// </summary>
	public override void RepelerIzquierda() {
		
		_characterState=PlayerState.Repelido;
		Invoke ("reizq",0.25f);
		Invoke("parado",1f);
	}
	
	/// <summary>
	/// Applies a hit from one side. It drops any held object, spawns a GolpePaloma effect 2 units
	/// up, pushes the body along +Z at 10 units per second, and starts a fear reaction with the
	/// punched sound.
	/// </summary>
	public override void reizq () 
	{
		if(bomba) {
			if(bomba.GetComponent(typeof(Bomba)) as Bomba != null)
				((Bomba)bomba.GetComponent(typeof(Bomba))).UnTake();
			else
				((Takeable)bomba.GetComponent(typeof(Takeable))).UnTake(true);
			bomba=null;
		}
		
		Vector3 p=transform.position;
		p.y+=2;
		
		Instantiate(Resources.Load("Prefabs/GolpePaloma"), p, Quaternion.identity);
		
		_animation.CrossFade(repelidoAnim.name);
		
		
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 10);
		
		/* Expresion de miedo */
		shapekeys.SetBlendShapeWeight(3, 100);
		// Starts the envelope in its falling phase with `timeStamp` set one second back. On the
		// next frames t is about 1, so the value reads about full and then fades to 0 over about
		// 0.5 s.
		shapekeys.SetBlendShapeWeight(0, 50);
		scaryControl = true;
		scaryValue = .5f;
		scaryOffset = -1;
		timeStamp = Time.time - 1;
		// The weight-3 pulses are delayed 0.5 s and switched to the double-pulse form.
		timeStartShapekeys = Time.time + 0.5f;
		shapeAlternative = true;
		
		audio.clip = punchedSound;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play();
	}
	
	/// <summary>
	/// Mirror of RepelerIzquierda, applying the hit through reder.
	/// </summary>
	public override void RepelerDerecha() {
		
		_characterState=PlayerState.Repelido;
		Invoke ("reder",0.25f);
		Invoke("parado",1f);
	}
	
	/// <summary>
	/// Same as reizq but pushes along −Z at 10 units per second. It also calls UnTake, which sets
	/// Idle and an idle clip before the crossfade to `repelidoAnim` below replaces it.
	/// </summary>
	public override void reder () 
	{
		if(bomba) {
			if(bomba.GetComponent(typeof(Bomba)) as Bomba != null)
				((Bomba)bomba.GetComponent(typeof(Bomba))).UnTake();
			else
				((Takeable)bomba.GetComponent(typeof(Takeable))).UnTake(true);
			bomba=null;
		}
		UnTake ();
		
		Vector3 p=transform.position;
		p.y+=2;
		
		Instantiate(Resources.Load("Prefabs/GolpePaloma"), p, Quaternion.identity);
		
		_animation.CrossFade(repelidoAnim.name);
		
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, -10);
		
		/* Expresion de miedo */
		shapekeys.SetBlendShapeWeight(3, 100);
		shapekeys.SetBlendShapeWeight(0, 50);
		scaryControl = true;
		scaryValue = .5f;
		scaryOffset = -1;
		timeStamp = Time.time - 1;
		timeStartShapekeys = Time.time + 0.5f;
		shapeAlternative = true;
		
		audio.clip = punchedSound;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play();
	}
	
	/// <summary>
	/// Runs after the animation pass each frame, so the spine tilt written here replaces the
	/// animated pose rather than being overwritten by it. Nothing happens unless the main script
	/// grants control and an object is held or targeted, or a throw has just let it go.
	/// </summary>
	public override void LateUpdate ()
	{
		if(mainScript && mainScript.GetControl()) {
			
			if(bomba) {
				
				Quaternion vertebra2RotationAnterior;
				
				if(bomba.GetComponent(typeof(Bomba)) as Bomba!=null) {

					if(_characterState == PlayerState.Carrying) {
						// Spine tilt follows the held object's roll: z/1.5 − 32.603. For example,
						// z = 90 gives 27.397 degrees and z = 0 gives −32.603. Because
						// eulerAngles.z is in 0..360, z = 350 gives about 200.73.
						float tilt = ((Bomba)bomba.GetComponent(typeof(Bomba))).GetRotation().eulerAngles.z / 1.5f - 32.603f;
						
						Quaternion vertebra2Rotation = vertebra2.localRotation;
						Vector3 rotacion = vertebra2Rotation.eulerAngles;
						rotacion.z = tilt;
						vertebra2Rotation.eulerAngles = rotacion;
						
						vertebra2.localRotation = vertebra2Rotation;
					} else if(_characterState == PlayerState.Taking) {
						// While lifting, the tilted pose is blended in from the pose before the
						// tilt, using the lift clip time as the blend factor. At time 0 the spine
						// keeps the pre-tilt pose, and from 1 onward it takes the full tilt.
						vertebra2RotationAnterior = vertebra2.rotation;
						
						float tilt = ((Bomba)bomba.GetComponent(typeof(Bomba))).GetRotation().eulerAngles.z / 1.5f - 32.603f;
						
						Quaternion vertebra2Rotation = vertebra2.localRotation;
						Vector3 rotacion = vertebra2Rotation.eulerAngles;
						rotacion.z = tilt;
						vertebra2Rotation.eulerAngles = rotacion;
						
						vertebra2.localRotation = vertebra2Rotation;
						
						vertebra2.rotation = Quaternion.Slerp(vertebra2RotationAnterior, vertebra2.rotation, GetLiftStep());
					} else if(_characterState == PlayerState.Throwing) {
						// While throwing, the spine eases from the rotation saved at release
						// toward the animated pose as the throw clip time goes from 0 to 1.
						vertebra2RotationAnterior = vertebra2.rotation;
						vertebra2.rotation = Quaternion.Slerp(lastVertebra2Rotation, vertebra2.rotation, GetThrowStep());
					}
					
				} else if(bomba.GetComponent(typeof(Takeable)) as Takeable!=null) {

				
					if(_characterState == PlayerState.Carrying) {
						float tilt = ((Takeable)bomba.GetComponent(typeof(Takeable))).GetRotation().eulerAngles.z / 1.5f - 32.603f;
						
						Quaternion vertebra2Rotation = vertebra2.localRotation;
						Vector3 rotacion = vertebra2Rotation.eulerAngles;
						rotacion.z = tilt;
						vertebra2Rotation.eulerAngles = rotacion;
						
						vertebra2.localRotation = vertebra2Rotation;
					} else if(_characterState == PlayerState.Taking) {
						vertebra2RotationAnterior = vertebra2.rotation;
						
						float tilt = ((Takeable)bomba.GetComponent(typeof(Takeable))).GetRotation().eulerAngles.z / 1.5f - 32.603f;
						
						Quaternion vertebra2Rotation = vertebra2.localRotation;
						Vector3 rotacion = vertebra2Rotation.eulerAngles;
						rotacion.z = tilt;
						vertebra2Rotation.eulerAngles = rotacion;
						
						vertebra2.localRotation = vertebra2Rotation;
						
						vertebra2.rotation = Quaternion.Slerp(vertebra2RotationAnterior, vertebra2.rotation, GetLiftStep());
					} else if(_characterState == PlayerState.Throwing) {
						vertebra2RotationAnterior = vertebra2.rotation;
						vertebra2.rotation = Quaternion.Slerp(lastVertebra2Rotation, vertebra2.rotation, GetThrowStep());
					}
					
				}
			} else if(_characterState == PlayerState.Throwing) {
				// Throw has already set `bomba` to null, so this branch is the one that normally
				// completes the throw blend.
				vertebra2.rotation = Quaternion.Slerp(lastVertebra2Rotation, vertebra2.rotation, GetThrowStep());
			}
		}
	}
	/// <summary>
	/// Squashes the character. It releases any held object, flattens the Y scale to 0.05, freezes
	/// physics except on level 25, reports a defeat if the round is neither won nor out of control,
	/// and zooms the camera onto the character.
	/// </summary>
	public override void Aplastar () {
		
		if(bomba)
			if(bomba.GetComponent(typeof(Bomba)) as Bomba != null)
				((Bomba)bomba.GetComponent(typeof(Bomba))).UnTake();
			else
				((Takeable)bomba.GetComponent(typeof(Takeable))).UnTake(true);
		
		UnTake();
		
		Debug.Log ("Aplastar2");
		
		transform.localScale = new Vector3(transform.localScale.x, .05f, transform.localScale.z);
		
		if(mainScript.level!=25)
			transform.rigidbody.isKinematic = true;
		
		// The GetControl check keeps a second defeat from being reported once control is gone;
		// `Vector3.zero` is passed as the defeat position.
		if(!mainScript.GetVictoria() && mainScript.GetControl()) {
			mainScript.Derrota(Vector3.zero);
		}
		
		mainScript.ZoomWithPlayer(transform);
	}
	
	/// <summary>
	/// Idle delegates all of its work to Walking unless a PlaySusto reaction is active.
	/// </summary>
	public override void Idle ()
	{
		if(playSusto)
			return;

		Walking();
	}

	/// <summary>
	/// Plays the scare with the fear clip jumped to about five sixths of its length. It blocks Idle
	/// until StopSusto is called.
	/// </summary>
	public override void PlaySusto() {
		playSusto = true;

		_animation[scaryAnimation.name].speed = 1;
		_animation[fearAnimation.name].time = _animation[fearAnimation.name].length * 0.8333f;

		scaryValue = .05f;
		scaryOffset = .05f;
		Scared();
		// This runs after Scared, so it overrides Scared's timestamp: t starts at 0.1, past the
		// 0.05 s rise, and the envelope reaches full on the next frame.
		timeStamp = Time.time - 0.1f;
	}

	public override void StopSusto() {
		playSusto = false;
	}
	
	/// <summary>
	/// Ground movement and idle handling. It starts a lift when one is possible. When `x` is above
	/// 0.01 it moves, selects the walk, run or push clip, plays footsteps and looks for something
	/// to take. Otherwise it looks for something to take and chooses among idle, the ledge clip and
	/// push reactions.
	/// </summary>
	public override void Walking ()
	{
		// Velocity is driven only when not mid-turn (`angle` exactly 0 or −180). Z velocity
		// becomes −x, so x = 3 gives z = −3, and a positive `x` therefore moves the character
		// toward −Z.
		if(angle==0||angle==-180){	
			if(Mathf.Abs(x)>0.01f){
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, -x);
			}
		}
		
		// After a win, and always on level 28, Z speed is clamped to ±5.
		if(mainScript.GetVictoria() || mainScript.level == 28) {
			transform.rigidbody.velocity = new Vector3(transform.rigidbody.velocity.x, transform.rigidbody.velocity.y, Mathf.Clamp(transform.rigidbody.velocity.z, -5, 5));
		}
		
		if(_animation) {
		
			// A lift starts when a target was found on an earlier frame and checkAction approves.
			// The lift clip plays at double speed and the held object's own Take receives this
			// GameObject.
			if(canTake && soyYo() && checkAction()) {
				_animation[liftAnimation.name].speed=2;
				_animation.CrossFade(liftAnimation.name);
				_characterState=PlayerState.Taking;
				
				Bomba b = (Bomba)bomba.GetComponent(typeof(Bomba));
				Takeable t = (Takeable)bomba.GetComponent(typeof(Takeable));

				if(b)
					b.Take(transform.gameObject);
				else if(t) {
					// A Takeable, and its Resetable if present, are enabled before taking, so the
					// pick-up does not depend on them being enabled already.
					t.enabled = true;
					Debug.Log(t.enabled);
					t.Take(transform.gameObject);
					Resetable resetable = (Resetable)bomba.GetComponent(typeof(Resetable));

					if(resetable)
						resetable.enabled = true;
				}

				Debug.Log(b + ", " + t);

				// The take sound plays and `canTake` clears only if the target actually had a
				// Bomba or a Takeable; otherwise the lift can be tried again next frame.
				if(b || t) {
					audioSrc.PlayOneShot(takeSound);
					audioSrc.volume = Preferences.GetFXVolume()/100.0f;
					
					canTake=false;
					
					Debug.Log ("Taking");
				}
			}
			else  {
			
				if(Mathf.Abs(x)>0.01f) {

					RaycastHit rayHit = new RaycastHit();
					Vector3 start = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
					if(debug)
						Debug.DrawRay(start, -transform.forward, Color.red, 5);

					// A wall within 1.5 units at hip height in the direction of travel stops Z
					// motion and plays the push clip at 0.6 speed. This check is skipped while
					// `rayCastControl` is non-zero.
					if(rayCastControl == 0 && Physics.Raycast(start, -transform.forward,out rayHit,1.5f, paredLayerMask)) { 
						_characterState=PlayerState.Walking;
						_animation[pushAnimation.name].speed=0.6f;
						_animation.CrossFade(pushAnimation.name);
						
						rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
						
					} else if(rayCastControl == 0) {
						
						_characterState=PlayerState.Walking;

						// Below 6 units per second the walk clip plays at half the speed, for
						// example 4 units per second gives speed 2. At 6 or more the run clip
						// takes over, but only once the walk clip is past 0.5 s or the run clip is
						// already playing; otherwise the walk clip stays.
						if(Mathf.Abs(rigidbody.velocity.z) < 6) {
							_animation[walkAnimation.name].speed = Mathf.Abs(transform.rigidbody.velocity.z * 0.5f);
							_animation.CrossFade(walkAnimation.name);

							// Fractional part of the clip's time in seconds, used to split each
							// second into two halves for the alternating step sounds.
							float animationTime = _animation[walkAnimation.name].time - Mathf.Floor(_animation[walkAnimation.name].time);

							// If the last clip played has a name starting with "paso", `lastStep`
							// resets to 0, so the walking steps start again on the first half.
							if(audio.clip && audio.clip.name.StartsWith("paso"))
								lastStep = 0;

							if(animationTime > 0.5f) {
								if(lastStep%2==1) {
									audio.volume = Preferences.GetFXVolume()/100.0f;
									++lastStep;	
									
									// With two integers Random.Range excludes the upper bound, so
									// r is 1..6 and every case sets a clip.
									int r = Mathf.RoundToInt(Random.Range(1,7));
									
									switch(r){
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
								if(lastStep%2==0) {
									audio.volume = Preferences.GetFXVolume()/100.0f;
									
									++lastStep;	
									
									if(lastStep==7)
										lastStep = 1;	
									
									int r = Mathf.RoundToInt(Random.Range(1,7));
									
									switch(r) {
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
							
						} else if((_animation.IsPlaying(walkAnimation.name) && _animation[walkAnimation.name].time > 0.5f) || _animation.IsPlaying(runAnim.name)) {
							// Run clip speed is 0.15 × |Z speed|, for example 8 units per second
							// gives 1.2. These steps use the `paso` clips and reset `lastStep`
							// after a `step` clip.
							_animation[runAnim.name].speed = Mathf.Abs(transform.rigidbody.velocity.z * 0.15f);
							_animation.CrossFade(runAnim.name);
							
							float animationTime = _animation[runAnim.name].time - Mathf.Floor(_animation[runAnim.name].time);
							
							if(audio.clip && audio.clip.name.StartsWith("step"))
								lastStep = 0;
							
							if(animationTime > 0.5f) {
								if(lastStep%2==1) {
									audio.volume = Preferences.GetFXVolume()/100.0f;
									++lastStep;	
									
									int r = Mathf.RoundToInt(Random.Range(1,7));
									
									switch(r){
									case 1:
										audio.clip = paso1;
										break;
									case 2:
										audio.clip = paso2;
										break;
									case 3:
										audio.clip = paso3;
										break;
									case 4:
										audio.clip = paso4;
										break;
									case 5:
										audio.clip = paso5;
										break;
									case 6:
										audio.clip = paso6;
										break;
									}
									
									audio.Play();
									// The second-half step spawns `ghit` at the left foot; the
									// first-half step below spawns it at the right foot.
									if(_characterDirection == PlayerDirection.Left)
										Instantiate (ghit, pieLeft.transform.position, Quaternion.Euler(0,180,180));
									else
										Instantiate (ghit, pieLeft.transform.position, Quaternion.Euler(0,0,180));
									
								}
								
							} else {
								if(lastStep%2==0) {
									audio.volume = Preferences.GetFXVolume()/100.0f;
									++lastStep;	
									
									if(lastStep==7)
										lastStep = 1;	
									
									int r = Mathf.RoundToInt(Random.Range(1,7));
									
									switch(r){
									case 1:
										audio.clip = paso1;
										break;
									case 2:
										audio.clip = paso2;
										break;
									case 3:
										audio.clip = paso3;
										break;
									case 4:
										audio.clip = paso4;
										break;
									case 5:
										audio.clip = paso5;
										break;
									case 6:
										audio.clip = paso6;
										break;
									}
									
									audio.Play();
									if(_characterDirection == PlayerDirection.Left)
										Instantiate (ghit, pieRight.transform.position, Quaternion.Euler(0,180,180));
									else
										Instantiate (ghit, pieRight.transform.position, Quaternion.Euler(0,0,180));
									
								}
							}
						} else {
							// Fallback for fast motion before the run clip is allowed: the walk
							// clip and its step sounds play as in the slow case.
							_animation[walkAnimation.name].speed = Mathf.Abs(transform.rigidbody.velocity.z * 0.5f);
							_animation.CrossFade(walkAnimation.name);

							float animationTime = _animation[walkAnimation.name].time - Mathf.Floor(_animation[walkAnimation.name].time);

							if(audio.clip && audio.clip.name.StartsWith("paso"))
								lastStep = 0;

							if(animationTime > 0.5f) {
								if(lastStep%2==1) {
									audio.volume = Preferences.GetFXVolume()/100.0f;
									++lastStep;	
									
									int r = Mathf.RoundToInt(Random.Range(1,7));
									
									switch(r){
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
								if(lastStep%2==0) {
									audio.volume = Preferences.GetFXVolume()/100.0f;
									
									++lastStep;	
									
									if(lastStep==7)
										lastStep = 1;	
									
									int r = Mathf.RoundToInt(Random.Range(1,7));
									
									switch(r){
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
						}
					}

					// Sphere cast of radius 1 over 1 unit, from 1.05 units up, in the direction of
					// travel, against `takeLayerMask`, to find a takeable object in front.
					start = new Vector3(transform.position.x, transform.position.y + 1.05f, transform.position.z);

					RaycastHit hit = new RaycastHit();

					if (Physics.SphereCast(start, 1.0f, -transform.forward, out rayHit, 1.0f, takeLayerMask)) {

						_characterState=PlayerState.Walking;

						// A hit counts only if it lies on the side being faced: facing Right needs
						// the hit's Z below our own, and facing Left needs it above. The object
						// becomes the target and the character switches to pushing it, with Z
						// motion stopped.
						if(_characterDirection == PlayerDirection.Right) {
							if(rayHit.transform.position.z < transform.position.z) {
								canTake = true;
								bomba = rayHit.transform.gameObject;
								
								_animation[pushAnimation.name].speed=0.6f;
								_animation.CrossFade(pushAnimation.name);
								
								rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
							}
							else {
								canTake = false;
								bomba = null;
								
							}
						} else {
							if(rayHit.transform.position.z > transform.position.z) {
								canTake = true;
								bomba = rayHit.transform.gameObject;
								
								_animation[pushAnimation.name].speed=0.6f;
								_animation.CrossFade(pushAnimation.name);
								
								rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
							}
							else {
								canTake = false;
								bomba = null;
							}
						}
					} else if(Physics.SphereCast(start, 1.0f, transform.up, out hit, 1.0f, takeLayerMask)) {
						// If nothing is in front, an object directly overhead can also be taken.
						canTake = true;
						bomba = hit.transform.gameObject;
					} else {
						canTake = false;
						bomba = null;
					}
					
					// Facing comes from the sign of `x`; this branch runs only when |x| is above
					// 0.01, so `x` is never 0 here.
					if(x>=0) {
						_characterDirection = PlayerDirection.Right;
					} else {
						_characterDirection = PlayerDirection.Left;
					}
					
				} else {

					// Standing still: resets the footstep phase and repeats the front or overhead
					// take search without pushing. It then probes both sides and the floor just
					// ahead.
					if(rayCastControl == 0) {

						lastStep = 0;


						RaycastHit rayHit_ = new RaycastHit();
						RaycastHit rayHit_izda = new RaycastHit();
						RaycastHit rayHit_dcha = new RaycastHit();

						Vector3 start = new Vector3(transform.position.x, transform.position.y + 1.05f, transform.position.z);
						Vector3 start_borde;
						Vector3 start_lados = new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z);
						// The floor probe starts 0.9 units ahead in the facing direction (Left is
						// +Z, Right is −Z) and 0.5 units up.
						if(_characterDirection == PlayerDirection.Left) {
							start_borde = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z + 0.9f);
						} else {
							start_borde = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z - 0.9f);
						}

						if(debug)
							Debug.DrawRay(start, -transform.forward, Color.red, 0.1f);

						if (Physics.SphereCast(start, 1.0f, -transform.forward, out rayHit_, 1.0f, takeLayerMask)) {

							if(_characterDirection == PlayerDirection.Right) {
								if(rayHit_.transform.position.z < transform.position.z) {
									canTake = true;
									bomba = rayHit_.transform.gameObject;
								} else {
									canTake = false;
									bomba = null;							
								}
							} else {
								if(rayHit_.transform.position.z > transform.position.z) {
									canTake = true;
									bomba = rayHit_.transform.gameObject;
								} else {
									canTake = false;
									bomba = null;							
								}
							}
						}
						else if (Physics.SphereCast(start, 1.0f, transform.up, out rayHit_, 1.0f, takeLayerMask)) {
							canTake = true;
							bomba = rayHit_.transform.gameObject;
						} else {
							canTake = false;
							bomba = null;
						}

						if(debug) {
							Debug.DrawRay(start_borde, -transform.up, Color.blue, 5f);
							Debug.DrawRay(start_lados, transform.forward, Color.green, 5f);
						}

						// Both rays start from start_lados, 1 unit up, and probe 1.5 units each way
						// against layer mask 2048.
						bool rayHit_dchaBool = Physics.Raycast(start_lados, transform.forward, out rayHit_dcha, 1.5f, 2048);
						bool rayHit_izdaBool = Physics.Raycast(start_lados, -transform.forward, out rayHit_izda, 1.5f, 2048);
						
						// When nearly stopped with nothing at either side, a missing floor within
						// 1 unit under the probe point (mask 256) plays the ledge clip. Otherwise
						// the idle clip plays and Z velocity is zeroed.
						if(Mathf.Abs(rigidbody.velocity.z) < 0.15f && !(rayHit_dchaBool || rayHit_izdaBool)) {
							if(!Physics.Raycast(start_borde, -transform.up,out rayHit_,1.0f, 256)) {
								_characterState=PlayerState.Idle;
								_animation[borderAnimation.name].speed = 1;
								_animation.CrossFade(borderAnimation.name);
							} else {
								// When coming out of the fear clip, the fearful idle blends in
								// over 1.1 s instead of the default fade.
								if(introDone) {
									if(_animation.IsPlaying(fearAnimation.name)) 
										_animation.CrossFade(idleFearAnimation.name, 1.1f);
									else
										_animation.CrossFade(idleFearAnimation.name);
								} else {
									_animation.CrossFade(idleAnimation.name);
								}
								
								_characterState=PlayerState.Idle;
								
								rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
							}
						} else if(rayHit_dchaBool || rayHit_izdaBool) {
							// Still moving with something at a side: a hit at +forward with a wall
							// within 1.8 units in the travel direction plays the push clip. A hit
							// tagged "Player2" plays the pushed-back clip instead.
							if(Mathf.Abs(rigidbody.velocity.z) > 0.15f) {
								if(rayHit_dchaBool) {
									if(Physics.Raycast(start, -transform.forward,out rayHit_,1.8f, paredLayerMask)) {
										_animation[pushAnimation.name].speed=0.6f;
										_animation.CrossFade(pushAnimation.name);
										
										// Replaces Z speed with a small 0.1 opposite to its sign,
										// for example +2 becomes −0.1.
										rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0.1f * -Mathf.Sign(rigidbody.velocity.z));
									} else if(rayHit_dcha.collider.tag == "Player2") {
										_animation.CrossFade(empujadoAtrasAnim.name);
										_characterState=PlayerState.Idle;
									}
								} else {
									if(!rayHit_izdaBool)
										return;

									// Only the −forward side was hit; contact with "Player2" plays
									// the push clip and sets Idle.
									if(rayHit_izda.collider.tag == "Player2") {
										_animation[pushAnimation.name].speed=0.6f;
										_animation.CrossFade(pushAnimation.name);
										_characterState=PlayerState.Idle;
									}
								}
								
							} else {
								//Idle animation
								if(introDone)
									_animation.CrossFade(idleFearAnimation.name);
								else
									_animation.CrossFade(idleAnimation.name);

								_characterState=PlayerState.Idle;
								
								rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// World positions of the hand bones, for callers that need to place things at the hands.
	/// </summary>
	public override Vector3 GetManoRightCoords() {
		return manoRight.position;
	}

	public override Vector3 GetManoLeftCoords() {
		return manoLeft.position;
	}
	/// <summary>
	/// Water movement. It picks an upright target facing ±Z, tilted when swimming with `x` under
	/// control, and turns toward it with a time-based lerp. Z velocity is half of −x, and the fast
	/// or slow swim clip is chosen.
	/// </summary>
	public override void Swimming ()
	{
		if(_characterDirection==PlayerDirection.Right) {
			if(Mathf.Abs(x)>0.01f && soyYo() && mainScript.GetControl() && !mainScript.GetVictoria() && !mainScript.GetDerrota()) {
				rotationTarget = Quaternion.LookRotation(Vector3.forward, Vector3.up);
				Quaternion orientation = Quaternion.LookRotation(-Vector3.up, Vector3.forward);
				// A negative step makes RotateTowards move away from `orientation`, so the target
				// is tilted 35 degrees away from the downward-looking rotation.
				rotationTarget = Quaternion.RotateTowards(rotationTarget, orientation, -35);
			} else {
				rotationTarget = Quaternion.LookRotation(Vector3.forward, Vector3.up);
			}

			// A new target more than 3 degrees from the last recorded one restarts the turn timing
			// from the current angle to the new target.
			if(Quaternion.Angle(rotationTarget, rotationTargetAnterior) > 3f) {
				rotationStartTime = Time.time;
				rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
				rotationTargetAnterior = rotationTarget;
			}
				
		}else if(_characterDirection==PlayerDirection.Left){
			if(Mathf.Abs(x)>0.01f && soyYo() && mainScript.GetControl() && !mainScript.GetVictoria() && !mainScript.GetDerrota()) {
				rotationTarget = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
				Quaternion orientation = Quaternion.LookRotation(-Vector3.up, -Vector3.forward);
				rotationTarget = Quaternion.RotateTowards(rotationTarget, orientation, -35);
			} else {
				rotationTarget = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
			}

			if(Quaternion.Angle(rotationTarget, rotationTargetAnterior) > 3f) {
				rotationStartTime = Time.time;
				rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
				rotationTargetAnterior = rotationTarget;
			}
		}


		// The fraction is elapsed × 10 divided by the total angle, for example 0.5 s into a
		// 35-degree turn gives 5/35 ≈ 0.14. Each frame lerps from the current rotation, so
		// progress compounds; it stops within 3 degrees.
		if(Quaternion.Angle(transform.rotation, rotationTarget) > 3f) {
			float distCovered = (Time.time - rotationStartTime) * 10f;
			float fractionRotado = distCovered / rotationLength;
			
			transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, fractionRotado);
		}
		
		if(soyYo() && mainScript.GetControl() && !mainScript.GetVictoria() && !mainScript.GetDerrota()) {
			if(angle==0||angle==-180){	
				if(Mathf.Abs(x)>0.01f){
					// For example, x = 4 gives Z velocity −2.
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y,-x/2);
				}
			}

			RaycastHit rayHit = new RaycastHit();
			Vector3 start = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
			if(debug)
				Debug.DrawRay(start, -transform.forward, Color.red, 5);
			
			// A wall within 1 unit ahead stops Z motion.
			if(rayCastControl == 0 && Physics.Raycast(start, -transform.forward,out rayHit,1, paredLayerMask)) { 
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
			}
			
			if(Mathf.Abs(x)>0.01f){
				// The fast swim clip's speed follows |Z speed|, held between 1 and 2.
				animation[swimFastAnimation.name].speed = Mathf.Clamp(Mathf.Abs(rigidbody.velocity.z), 1, 2);
				_animation.CrossFade(swimFastAnimation.name);
				
				if(x>=0) {
					_characterDirection=PlayerDirection.Right;
				} else {				
					_characterDirection=PlayerDirection.Left;
				}
			} else {
				animation[swimAnimation.name].speed = 1;
				_animation.CrossFade(swimAnimation.name);
			}
		} else {
			animation[swimAnimation.name].speed = 1;
			_animation.CrossFade(swimAnimation.name);
		}
	}
	
	/// <summary>
	/// Airborne handling. It switches to Swimming on touching layer 4 (mask 16, the same layer
	/// OnTriggerEnter checks). It also turns upright toward the facing, keeps some Z motion, and
	/// pushes the body away from nearby walls.
	/// </summary>
	public override void Falling ()
	{
		if(Physics.CheckSphere(transform.position,0.75f, 16)) {
			_characterState=PlayerState.Swimming;
		}
		
		_animation.CrossFade(fallAnimation.name);
		
		//ROTACION CUERPO EN AIRE
		
		if(_characterDirection == PlayerDirection.Right){
			// The target changes only when it differs from the desired upright facing by more than
			// 3 degrees, which restarts the turn timing used below.
			if(Quaternion.Angle(rotationTarget, Quaternion.LookRotation(Vector3.forward, Vector3.up)) > 3f) {
				rotationTarget = Quaternion.LookRotation(Vector3.forward, Vector3.up);
				rotationStartTime = Time.time;
				rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
			}
		} else if(_characterDirection == PlayerDirection.Left){
			if(Quaternion.Angle(rotationTarget, Quaternion.LookRotation(-Vector3.forward, Vector3.up)) > 3f) {
				rotationTarget = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
				rotationStartTime = Time.time;
				rotationLength = Quaternion.Angle(transform.rotation, rotationTarget);
			}
		}
	
		if(Quaternion.Angle(transform.rotation, rotationTarget) > 3f) {
			float distCovered = (Time.time - rotationStartTime) * 10f;
			float fractionRotado = distCovered / rotationLength;
			
			transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, fractionRotado);
		}
		
		
		// A nearly vertical fall (|Z| under 1) gets a drift of 2 units per second in the facing
		// direction, −Z when facing Right. Otherwise, when not mid-turn, `x` steers at half speed.
		if(Mathf.Abs(transform.rigidbody.velocity.z) < 1) {
			float drift;
			if(_characterDirection != PlayerDirection.Right)
				drift = 2f;
			else
				drift = -2f;

			rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y,drift);
		} else if(angle==0||angle==-180){	
			if(Mathf.Abs(x)>0.01f){
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y,-x/2);
			}
		}
		
		if(Mathf.Abs(x)>0.01f){
			if(x>=0) {
				_characterDirection=PlayerDirection.Right;
			} else {				
				_characterDirection=PlayerDirection.Left;
			}
		}
		
		//Controlando para que el player no entre a la pared
		Vector3 start = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
		bool rayDcha = false, rayIzda = false;
		// The rays are cast along world Z, 1.4 units each way at 0.5 units up. For either facing,
		// a wall hit moves the position 0.125 units per frame away from that wall.
		switch(_characterDirection){
			case PlayerDirection.Left:
				rayDcha = Physics.Raycast(start, Vector3.forward,1.4f, paredLayerMask);
				rayIzda = Physics.Raycast(start, Vector3.back,1.4f, paredLayerMask);
				
				if(debug) {
					Debug.DrawRay(start, Vector3.forward * 1.4f, Color.green, 0.1f);
					Debug.DrawRay(start, Vector3.back * 1.4f, Color.blue, 0.1f);
				}
				
				if(rayDcha) {
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .125f);
				}
				if(rayIzda) {
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .125f);
				}
				break;
			case PlayerDirection.Right:
				rayDcha = Physics.Raycast(start, Vector3.back,1.4f, paredLayerMask);
				rayIzda = Physics.Raycast(start, Vector3.forward,1.4f, paredLayerMask);
				
				if(debug) {
					Debug.DrawRay(start, Vector3.back * 1.4f, Color.green, 0.1f);
					Debug.DrawRay(start, Vector3.forward * 1.4f, Color.blue, 0.1f);
				}
				
				if(rayDcha) {
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .125f);
				}
				if(rayIzda) {
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .125f);
				}
				break;
		}
	}
			
	public override void Landing ()
	{
	}
	
	public override void Taking ()
	{
	}
	
	/// <summary>
	/// Carrying movement. Z velocity is −x/1.25, so x = 5 gives −4. Below 4.75 units per second the
	/// carry clip plays with `step` sounds, and above that the carry-run clip plays with `paso`
	/// sounds and foot effects. Walls stop Z motion, and checkAction throws the held object.
	/// </summary>
	public override void Carrying ()
	{
		if(angle==0||angle==-180){	
			if(Mathf.Abs(x)>0.01f){
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y,-x/1.25f);
			}
		}
		
		if(Mathf.Abs(x)>0.01f){
			if(Mathf.Abs(rigidbody.velocity.z) < 4.75f) {
				_animation[carryAnimation.name].speed = Mathf.Abs(transform.rigidbody.velocity.z * 0.5f);
				_animation.CrossFade(carryAnimation.name);
				
				float animationTime = _animation[carryAnimation.name].time - Mathf.Floor(_animation[carryAnimation.name].time);
				
				if(audio.clip && audio.clip.name.StartsWith("paso"))
					lastStep = 0;

				if(animationTime > 0.5f) {
					if(lastStep%2==1) {
						audio.volume = Preferences.GetFXVolume()/100.0f;
						++lastStep;	
						
						int r = Mathf.RoundToInt(Random.Range(1,7));
						
						switch(r){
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
					if(lastStep%2==0) {
						audio.volume = Preferences.GetFXVolume()/100.0f;
						
						++lastStep;	
						
						if(lastStep==7)
							lastStep = 1;	
						
						int r = Mathf.RoundToInt(Random.Range(1,7));
						
						switch(r){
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
				
			} else if((_animation.IsPlaying(carryAnimation.name) && _animation[carryAnimation.name].time > 0.5f) || _animation.IsPlaying(carryRunAnim.name)) {
				_animation[carryRunAnim.name].speed = Mathf.Abs(transform.rigidbody.velocity.z * 0.15f);
				_animation.CrossFade(carryRunAnim.name);
				
				float animationTime = _animation[carryRunAnim.name].time - Mathf.Floor(_animation[carryRunAnim.name].time);
				
				if(audio.clip && audio.clip.name.StartsWith("step"))
					lastStep = 0;
				
				if(animationTime > 0.5f) {
					if(lastStep%2==1) {
						audio.volume = Preferences.GetFXVolume()/100.0f;
						++lastStep;	
						
						int r = Mathf.RoundToInt(Random.Range(1,7));
						
						switch(r){
						case 1:
							audio.clip = paso1;
							break;
						case 2:
							audio.clip = paso2;
							break;
						case 3:
							audio.clip = paso3;
							break;
						case 4:
							audio.clip = paso4;
							break;
						case 5:
							audio.clip = paso5;
							break;
						case 6:
							audio.clip = paso6;
							break;
						}
						
						audio.Play();
						if(_characterDirection == PlayerDirection.Left)
							Instantiate (ghit, pieLeft.transform.position, Quaternion.Euler(0,180,180));
						else
							Instantiate (ghit, pieLeft.transform.position, Quaternion.Euler(0,0,180));
						
					}
					
				} else {
					if(lastStep%2==0) {
						audio.volume = Preferences.GetFXVolume()/100.0f;
						
						++lastStep;	
						
						if(lastStep==7)
							lastStep = 1;	
						
						int r = Mathf.RoundToInt(Random.Range(1,7));
						
						switch(r){
						case 1:
							audio.clip = paso1;
							break;
						case 2:
							audio.clip = paso2;
							break;
						case 3:
							audio.clip = paso3;
							break;
						case 4:
							audio.clip = paso4;
							break;
						case 5:
							audio.clip = paso5;
							break;
						case 6:
							audio.clip = paso6;
							break;
						}
						
						audio.Play();
						if(_characterDirection == PlayerDirection.Left)
							Instantiate (ghit, pieRight.transform.position, Quaternion.Euler(0,180,180));
						else
							Instantiate (ghit, pieRight.transform.position, Quaternion.Euler(0,0,180));
						
					}
				}
			} else {
				_animation[carryAnimation.name].speed = Mathf.Abs(transform.rigidbody.velocity.z * 0.5f);
				_animation.CrossFade(carryAnimation.name);
				
				float animationTime = _animation[carryAnimation.name].time - Mathf.Floor(_animation[carryAnimation.name].time);

				if(audio.clip && audio.clip.name.StartsWith("paso"))
					lastStep = 0;

				if(animationTime > 0.5f) {
					if(lastStep%2==1) {
						audio.volume = Preferences.GetFXVolume()/100.0f;
						++lastStep;	
						
						int r = Mathf.RoundToInt(Random.Range(1,7));
						
						switch(r){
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
					if(lastStep%2==0) {
						audio.volume = Preferences.GetFXVolume()/100.0f;
						
						++lastStep;	
						
						if(lastStep==7)
							lastStep = 1;	
						
						int r = Mathf.RoundToInt(Random.Range(1,7));
						
						switch(r){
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
			}
			
			if(x>=0) {
				_characterDirection = PlayerDirection.Right;
			} else {
				_characterDirection = PlayerDirection.Left;
			}
			
		} else {
			// Without input, the idle-carry pose starts only once Z speed is under 0.05; the
			// character then stops fully and the footstep phase resets.
			if(Mathf.Abs(rigidbody.velocity.z) < 0.05f) {
				_animation.CrossFade(idleCarryAnimation.name);
				
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y,0);
				
				lastStep = 0;
				
			}
		}
		
		
		RaycastHit rayHit = new RaycastHit();
		Vector3 start = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
		// An obstacle within 1.5 units ahead on mask 1024 or 256 stops Z motion while carrying.
		if((Physics.Raycast(start, -transform.forward,out rayHit,1.5f,1024)||Physics.Raycast(start, -transform.forward,out rayHit,1.5f,256))){ 
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y,0);
		}
		
		
		if(soyYo()) {
			if(checkAction()) {
				if(!girando) {
					// FireProjectile runs before Throw because Throw clears `bomba`; reversing the
					// order would dereference null.
					Bomba b = (Bomba)bomba.GetComponent(typeof(Bomba));
					if(b != null)
						b.FireProjectile();
					else {
						Takeable t = (Takeable)bomba.GetComponent(typeof(Takeable));
						if(t != null)
							t.FireProjectile();
					}
					
					Throw();
				} else {
					// A throw requested during a turn is deferred rather than dropped.
					throwWhenPossible = true;
				}
				
			}
			
			// This also runs later in the same frame the turn ends, so the deferred throw fires as
			// soon as `girando` is false.
			if(throwWhenPossible && !girando) {
				
				Bomba b = (Bomba)bomba.GetComponent(typeof(Bomba));
				if(b != null)
					b.FireProjectile();
				else {
					Takeable t = (Takeable)bomba.GetComponent(typeof(Takeable));
					if(t != null)
						t.FireProjectile();
				}
				
				Throw();
				
				throwWhenPossible = false;
			}
		}
	}
	
	public override void Throwing ()
	{
	}
		
	/// <summary>
	/// Falling while carrying drops the held object and resets to Idle first. A Swimming character
	/// keeps Swimming; any other state becomes Falling.
	/// </summary>
	public override void caer ()
	{	
		//Caer eh soltar la bomba, y llamar por lo tanto a UnTake (o similares, como SoltarBomba)
		if(_characterState == PlayerState.Carrying) {
			if(bomba) {
				if(bomba.GetComponent(typeof(Bomba)) as Bomba != null) {
					((Bomba)bomba.GetComponent(typeof(Bomba))).UnTake();
				} else
					((Takeable)bomba.GetComponent(typeof(Takeable))).UnTake(true);
			}
			UnTake ();
		}
		
		if(_characterState != PlayerState.Swimming)
			_characterState=PlayerState.Falling;
	}
	
	/// <summary>
	/// Sets the held object and enters Carrying directly, without the Taking step.
	/// </summary>
	public override void Carry (GameObject b)
	{
		bomba=b;
		_characterState=PlayerState.Carrying;
	}
	
	/// <summary>
	/// Releases the held object. The throw clip speed scales with the object's force: (force + 1) ×
	/// 0.75, so a force of 1 gives 1.5 and a force of 0 gives 0.75. The spine pose is saved for
	/// LateUpdate's blend and Idle returns after 0.4 s.
	/// </summary>
	public override void Throw ()
	{
		
		_characterState=PlayerState.Throwing;
		
		float force;
		Bomba b = (Bomba)bomba.GetComponent(typeof(Bomba));
		Takeable t = (Takeable)bomba.GetComponent(typeof(Takeable));
		if(b != null) force = b.getForce(); else force = t.getForce();
		_animation[throwAnimation.name].speed = (force + 1) * 0.75f;
		
		lastVertebra2Rotation = vertebra2.rotation;
		
		bomba = null;
		
		_animation.CrossFade(throwAnimation.name);
		
		audioSrc.volume = Preferences.GetFXVolume()/100.0f;
		audioSrc.PlayOneShot(throwSound);
		
		Invoke("parado", .4f);
	}
	
	/// <summary>
	/// Clears `idleAnimInvoked`, then plays the look clip only when idle, under control, not at a
	/// ledge, and not after a win.
	/// </summary>
	public override void look ()
	{
		idleAnimInvoked = false;
		if(!_animation.IsPlaying(borderAnimation.name) && !mainScript.GetVictoria() && mainScript.GetControl() && _characterState == PlayerState.Idle) {
			_animation[lookAnimation.name].speed=1;
			_animation.CrossFade(lookAnimation.name);
		}
	}
	
	/// <summary>
	/// Drops the held reference, sets Idle, resets both idle clip speeds to 1, and crossfades to
	/// the fearful or normal idle depending on `introDone`.
	/// </summary>
	public override void UnTake ()
	{
		bomba=null;
		_characterState=PlayerState.Idle;
		_animation[idleAnimation.name].speed = 1;
		_animation[idleFearAnimation.name].speed = 1;

		if(introDone)
			_animation.CrossFade(idleFearAnimation.name);
		else
			_animation.CrossFade(idleAnimation.name);
	}

	public override void parado() {
		_characterState=PlayerState.Idle;

		if(introDone)
			_animation.CrossFade(idleFearAnimation.name);
		else
			_animation.CrossFade(idleAnimation.name);
	}
	
	/// <summary>
	/// While taking, carrying or throwing, contact with a "Cuerda"-tagged object or with the held
	/// object is disabled for that collider pair. Nothing in this class turns it back on.
	/// </summary>
	public override void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag == "Cuerda" || (bomba && collision.gameObject == bomba))
			if(_characterState == PlayerState.Taking || _characterState == PlayerState.Carrying || _characterState == PlayerState.Throwing)
				Physics.IgnoreCollision(collision.collider, collider);
	}

	/// <summary>
	/// Forwards the value unchanged to the main script.
	/// </summary>
	public override void SetLob(float lob) {
		mainScript.SetLob(lob);
	}

	
	/// <summary>
	/// Defeat reaction. It releases any held object, moves to layer 19, frees all rigidbody
	/// constraints, and launches and spins the body away from the explosion. It also plays the
	/// ledge clip and sets weight 0 to full with all others at 0.
	/// </summary>
	public override void derrota () 
	{	
		if(_characterState == PlayerState.Carrying) {
			Bomba b = (Bomba)bomba.GetComponent(typeof(Bomba));
			
			if(b)
				b.UnTake();
			else {
				Takeable t = (Takeable)bomba.GetComponent(typeof(Takeable));
				// A Takeable is released with `false` here, where the other release paths pass
				// `true`.
				t.UnTake(false);
			}
			
			UnTake ();
		}
		
		transform.gameObject.layer = 19;
		derrotaDone = true;
		rigidbody.constraints = RigidbodyConstraints.None;
		
		// The Z component points away from the explosion, for example an explosion at larger Z
		// gives −5.
		if(mainScript.GetExplosion().z > transform.position.z)
			transform.rigidbody.velocity = new Vector3(-10, 15, -5);	
		else
			transform.rigidbody.velocity = new Vector3(-10, 15, 5);	
		
		rigidbody.angularVelocity = new Vector3(10, 20, 10);
		
		_animation.CrossFade(borderAnimation.name);
		
		shapekeys.SetBlendShapeWeight(0, 100);
		shapekeys.SetBlendShapeWeight(1, 0);
		shapekeys.SetBlendShapeWeight(2, 0);
		shapekeys.SetBlendShapeWeight(3, 0);
		shapekeys.SetBlendShapeWeight(4, 0);
		shapekeys.SetBlendShapeWeight(5, 0);
		shapekeys.SetBlendShapeWeight(6, 0);
		shapekeys.SetBlendShapeWeight(7, 0);
		
	}
	
	/// <summary>
	/// Casts the held object to Bomba, so it only works while a Bomba is held.
	/// </summary>
	public override void machacaLob(float l) {
		((Bomba)bomba.GetComponent(typeof(Bomba))).machacaLob(l);
	}
	
	/// <summary>
	/// Taking is reported as taking only, while Carrying is reported as both taking and carrying.
	/// </summary>
	public override void enviarSiTaking() {
		mainScript.SetIsTaking(_characterState == PlayerState.Taking || _characterState == PlayerState.Carrying);
		mainScript.SetIsCarrying(_characterState == PlayerState.Carrying);
	}

	/// <summary>
	/// Entering any trigger on layer 4 switches to Swimming, whatever the current state is.
	/// </summary>
	public override void OnTriggerEnter(Collider other) {

		if(other.gameObject.layer == 4) {
			Debug.Log ("En el agua...");
			_characterState = PlayerState.Swimming;
		}

	}

	/// <summary>
	/// Leaving a layer-4 trigger always returns to Idle; the next frame's state method takes over
	/// from there.
	/// </summary>
	public override void OnTriggerExit(Collider other) {

		if(other.gameObject.layer == 4) {
			Debug.Log ("Saliendo del agua...");
			_characterState = PlayerState.Idle;
		}
	}
}
