/*
 * Drives a playable character: SuperInit resets physics, animation and shape-key timing and looks
 * up MainScript on the object at /Camera, which Update needs. Each frame Update skips pooled or
 * repelled characters, turns touch, controller or axis input into a horizontal step x, and calls
 * the handler for the current PlayerState. It then uses a downward sphere cast to land the
 * character on ground and eases its rotation toward the surface normal. The state handlers,
 * victory, defeat and turning hooks are empty overrides here.
 */
using UnityEngine;

public class Player : IBPlayer
{
	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
    /// <summary>
    /// Layers that the downward sphere cast in Update treats as ground.
    /// </summary>
    public LayerMask layerMask;
    public Animation _animation ;
    public AudioSource audioSrc;


    public GameObject mainCamera;
    public MainScript mainScript;
    public float speed =  5.0f;
    public float angle ;
    /// <summary>
    /// Simulated analog axis, kept between -1 and 1 in steps of 0.25.
    /// </summary>
    public float axisSimulation ;
    /// <summary>
    /// True once the action button has been released, so the next press can be reported.
    /// </summary>
    public bool sinPulsar;
    /// <summary>
    /// Horizontal step for this frame, computed in Update before the state handler runs.
    /// </summary>
    public float x;
    public GameObject mesh;

    private float timeLastTouch =  -1f;
	public bool derrotaDone;
    
    /// <summary>
    /// Update calls one handler per value, except Repelido, which makes Update return before doing
    /// anything.
    /// </summary>
    public enum PlayerState
    {
	    Idle,
		Walking,
		Hiding,
		Hidden,
		Leaving,
		Swimming,
		Jumping,
		Falling,
        Landing,
        Taking,
        Carrying,
        Throwing,
		Repelido
	}
    
	public PlayerState _characterState;

	public enum PlayerDirection
	{
		Left,
		Right,
	}

	public PlayerDirection _characterDirection;

    public bool introDone;

	public bool debug =  true;
	public bool debug2 =  true;

	public float rotationStartTime;
	public float rotationLength;
	/// <summary>
	/// Ground-aligned rotation being eased toward; rotationStartTime and rotationLength time that
	/// easing.
	/// </summary>
	public Quaternion rotationTarget =  Quaternion.identity;

	public float timeStartShapekeys;
	public float shapeValue;
	public bool shapeAlternative;
	public float shapeAlternativeProbability;

	public bool idleAnimInvoked;
	
	public float volumen;
	 
	// INSTANCIAS DE LAS SHAPEKEYS

    public float tshape_ini;
    public float tshape_fin;

    public int rayCastControl;
    public int rayCastFreq;

	
	// Use this for initialization
	public override void Start ()
	{
		// Adds a new AudioSource that does not loop or play on awake, at the volume set in
		// volumen.
		audioSrc = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioSrc.loop = false;
        audioSrc.playOnAwake = false;
		audioSrc.volume =  volumen;
        	
	}
	
	/// <summary>
	/// Always true on level 28 or on a won level 26; otherwise true with more than one player and
	/// playerNum above 0, or when this object is the selected character.
	/// </summary>
	public override bool soyYo (){
		if((mainScript.level == 26 && mainScript.GetVictoria()) || mainScript.level == 28){
			return true;
		}
		else{
			return (mainScript.numeroJugadores > 1 && playerNum > 0) || ((transform.gameObject) == mainScript.GetSelectedCharacter());
		}
	}

	/// <summary>
	/// The delay is a tenth of a random value in tshape_ini..tshape_fin; for example, a range of
	/// 10..30 gives 1 to 3 seconds. Random.Range(0,100) gives 0..99, so shapeAlternative is true
	/// when the roll is at most shapeAlternativeProbability, which acts as a percentage.
	/// </summary>
	public override void setNextShape ()
	{
		float randomTime = Random.Range(tshape_ini, tshape_fin);
	
		timeStartShapekeys = Time.time + randomTime/10;
		
		int prob = Random.Range(0,100);
		
		if(prob > shapeAlternativeProbability)
			shapeAlternative = false;
		else
			shapeAlternative = true;
	}
	
	public override void SuperAwake()
	{
		// An angle of 0 means facing right and -180 means facing left.
		angle = _characterDirection.Equals(PlayerDirection.Right)?0:-180;
        _animation = (Animation)GetComponent(typeof(Animation));
	}
	
	/// <summary>
	/// Resets the character for reuse: cancels pending Invoke calls, clears the intro and defeat
	/// flags, stops motion, sets the y scale and restarts shape-key timing.
	/// </summary>
	public override void SuperInit(float shapeAnimOffset, float localScaleY)
	{
		CancelInvoke();

        transform.gameObject.layer = 11;

		introDone = false;
		
		derrotaDone = false;
		
		// Locks x position and all physics rotation, so physics moves the character only in the
		// y-z plane while Update sets the rotation itself.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
		
		// A missing camera leaves mainScript unchanged, and a camera without MainScript sets it to
		// null; both cases only log.
		mainCamera =  GameObject.Find("/Camera");
		
		if(!mainCamera){
			Debug.Log("No Camera found");
		}
		else{
			mainScript = (MainScript)mainCamera.GetComponent(typeof(MainScript));			
			if(!mainScript){
				Debug.Log("No MainScript found");
			}
		}

		rayCastControl = 0;
		rayCastFreq = 1;
	
	    angle = _characterDirection.Equals(PlayerDirection.Right)?0:-180;
		transform.rigidbody.isKinematic = false;
		_characterState = PlayerState.Idle;
		_animation.CrossFade(idleAnimation.name);
		
		transform.rigidbody.velocity = Vector3.zero;
		transform.rigidbody.angularVelocity = Vector3.zero;
		
		Vector3 newScale = transform.localScale;
		newScale.y = localScaleY;
		transform.localScale = newScale;
		
		// shapeAnimOffset delays the first shape-key start; the roll below works the same way as
		// in setNextShape.
		timeStartShapekeys = Time.time + shapeAnimOffset;
		
		shapeValue = 0;
		int prob = Random.Range(0,100);
		if(prob > shapeAlternativeProbability)
			shapeAlternative = false;
		else
			shapeAlternative = true;
		
		idleAnimInvoked = false;

		Debug.Log(transform.name + " initialized at " + Time.realtimeSinceStartup);
	}
	
	public override void Init() {}

	/// <summary>
	/// Faces the character along +Z with angle 0 and then calls Init, which is empty here.
	/// </summary>
	public override void InitRight() 
	{
		transform.rotation = Quaternion.identity;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,Vector3.up);
		_characterDirection = PlayerDirection.Right;
		angle = 0;
		Init();
	}
	public override void InitLeft() 
	{
		transform.rotation = Quaternion.identity;
		transform.rotation = Quaternion.LookRotation(-Vector3.forward,Vector3.up);
		_characterDirection = PlayerDirection.Left;		
		angle = -180;
		Init();
	}

	/// <summary>
	/// Detects the moment of a press so that a held button fires only once. While sinPulsar is
	/// false, it waits for a release: no touches or A not pressed on iPhone, or no IBInput action
	/// elsewhere. Once sinPulsar is true, the next press calls Pulsar and returns true.
	/// </summary>
	public override bool checkAction()
	{
		if(!sinPulsar)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(mainScript.mogaConnected)
	        	{
					if(!IBInput.Instance().GetAction(playerNum))
						sinPulsar = true;
				}
				else
				{
					if(Input.touchCount == 0)
						sinPulsar = true;
					else
						sinPulsar = !mainScript.isAPressed;
				}
			}
			else
			{
	            if(!IBInput.Instance().GetAction(playerNum))
	            {
	                sinPulsar = true;
	            }
			}
		}
		else
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(mainScript.mogaConnected)
	        	{
					if(IBInput.Instance().GetAction(playerNum))
		            {
			            Pulsar();
						return true;
		            }
				}
				else
				{
					if(mainScript.isAPressed)
		            {
			            Pulsar();
						return true;
		            }
				}
			}
			else
			{
	            if(IBInput.Instance().GetAction(playerNum))
	            {
		            Pulsar();
					return true;
	            }
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Re-arms the press detection: checkAction reports nothing more until a release sets sinPulsar
	/// again.
	/// </summary>
	public override void Pulsar()
    {
	    sinPulsar = false;
    }

	public override void Aplastar(){
	}
	
	public override void Update()
	{
		// Pooled characters, a missing mainScript and the Repelido state skip the whole frame,
		// including turning and the z nudge at the end.
		if((transform.parent && transform.parent.name == "Pool") || !mainScript || (_characterState == PlayerState.Repelido))
			return;

		// On level 25, dropping below y -5 starts defeat once, and rising above 44.3 calls
		// Aplastar.
		if(mainScript.level == 25){
			if(transform.position.y < -5 && !mainScript.GetDerrota()){
	             mainScript.Derrota(Vector3.zero);
	         }
	         else if(transform.position.y > 44.3f){
				 Aplastar();
	         }
         }
		
		// After victory, an idle or walking character runs victoria and ends the frame, except on
		// level 26, where play continues.
		if(mainScript.GetVictoria()){
			if(_characterState == PlayerState.Idle || _characterState == PlayerState.Walking){
				if(mainScript.level != 26){
					victoria();
					return;
				}
			}
		}
		
		BeforeCheckControl();
		
		// This runs while control is granted, after defeat, on a won level 26, or on level 28;
		// otherwise intro runs until introDone is set.
		if(mainScript.GetControl() || derrotaDone || (mainScript.GetVictoria() && mainScript.level == 26) || mainScript.level == 28)
		{
			if(!derrotaDone){
				shapekeysControl();
			
				if(soyYo())
				{
					enviarSiTaking();
					
					// Touch has no analog axis, so axisSimulation steps by 0.25 toward -1 or 1
					// while a side is held, drops to 0 first when the direction reverses, and
					// steps back toward 0 on release. For example, 0.5*0.025*5 gives x = 0.0625 at
					// the default speed.
					if(!mainScript.mogaConnected && Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(mainScript.isLeft)
						{
							if(axisSimulation > 0)
								axisSimulation = 0;
							else if(axisSimulation > -1)
								axisSimulation -= 0.25f;
							
							x =  axisSimulation*0.025f*speed;
						}
						else if(mainScript.isRight)
						{
							if(axisSimulation < 0)
								axisSimulation = 0;
							else if(axisSimulation < 1)
								axisSimulation += 0.25f;
							
							x =  axisSimulation*0.025f*speed;
						}
						else
						{
							if(axisSimulation < 0)
								axisSimulation += 0.25f;
							else if(axisSimulation > 0)
								axisSimulation -= 0.25f;
						
							x =  axisSimulation*0.025f*speed;
						}
					}
					else
					{
	                    // The real axis sets x. With mogaConnected, axisSimulation still follows
	                    // the direction, and at zero axis x comes from the decaying simulation,
	                    // which eases the stop.
	                    float axis = IBInput.Instance().GetHorizontal(playerNum);
						x =  axis*0.025f*speed;
						
						if(mainScript.mogaConnected)
						{
							if(axis < 0)
							{
								if(axisSimulation > 0)
									axisSimulation =  0;
								else if(axisSimulation > -1)
									axisSimulation -= 0.25f;
							}
							else if(axis > 0)
							{
								if(axisSimulation < 0)
									axisSimulation =  0;
								else if(axisSimulation < 1)
									axisSimulation += 0.25f;
							}
							else
							{
								if(axisSimulation < 0)
									axisSimulation += 0.25f;
								else if(axisSimulation > 0)
									axisSimulation -= 0.25f;
							
								x =  axisSimulation*0.025f*speed;
							}
						}
					}
				}
				else
				{
					// A character this player does not control only eases back to rest.
					if(axisSimulation < 0)
						axisSimulation += 0.25f;
					else if(axisSimulation > 0)
						axisSimulation -= 0.25f;
				
					x =  axisSimulation*0.025f*speed;
				}
			
				if(_characterState == PlayerState.Idle)
					Idle();
				else if(_characterState == PlayerState.Walking)
					Walking();
				else if(_characterState == PlayerState.Hiding)
					Hiding();
				else if(_characterState == PlayerState.Hidden)
					Hidden();
				else if(_characterState == PlayerState.Leaving)
					Leaving();
				else if(_characterState == PlayerState.Swimming)
					Swimming();
				else if(_characterState == PlayerState.Jumping)
					Jumping();
				else if(_characterState == PlayerState.Falling)
					Falling();
				else if(_characterState == PlayerState.Landing)
					Landing();
				else if(_characterState == PlayerState.Taking)
					Taking();
				else if(_characterState == PlayerState.Carrying)
					Carrying();
				else if(_characterState == PlayerState.Throwing)
					Throwing();
						
			}
			
			RaycastHit hit =  new RaycastHit();
			RaycastHit hitPlat =  new RaycastHit();
			
            // The probe starts 0.85 above the pivot; the debug ray shows 2 units of it.
            Vector3 transformPos = new Vector3((transform.position.x), (transform.position.y+0.85f), (transform.position.z));

			if(debug)
				Debug.DrawRay(transformPos, -Vector3.up*2, Color.red, 5f);
			
			// A 0.75-radius sphere swept 2.5 units down counts as ground and lands a falling or
			// swimming character in Idle; with no hit, caer runs unless defeated.
			if(Physics.SphereCast (transformPos, 0.75f, -Vector3.up , out hitPlat, 2.5f, layerMask))
			{
				if(!derrotaDone){
					if(_characterState == PlayerState.Falling || _characterState == PlayerState.Swimming){
						_characterState = PlayerState.Idle;
						_animation.CrossFade(idleAnimation.name);
					}
                }
                // A thin ray 2 units long, on layer 8 only, supplies the surface used for the
                // height cap and the tilt.
                if(Physics.Raycast (transformPos, -Vector3.up, out hit,2,(1 << 8)))
				{
					if(hit.collider.gameObject.name.Equals("woodPlat"))
					{
						// Caps height at 0.4459 above the platform's origin; for example, a
						// platform at y 3 limits the character to 3.4459.
						if(transform.position.y - hit.collider.transform.position.y > 0.4459f)
						{
							transform.position = new Vector3(transform.position.x, hit.collider.transform.position.y + 0.4459f, transform.position.z);
						}
					}
					
					// Only surfaces within 60 degrees of up tilt the character. A new target is
					// taken only when it differs by more than 5 degrees, so the easing does not
					// restart every frame.
					if(Vector3.Angle(Vector3.up, hit.normal) < 60)
					{
						if(Quaternion.Angle(rotationTarget, Quaternion.LookRotation(Vector3.Cross(transform.right,hit.normal), hit.normal)) > 5)
						{
							rotationTarget = Quaternion.LookRotation(Vector3.Cross(transform.right,hit.normal), hit.normal);
							rotationStartTime = Time.time;
							rotationLength =  Quaternion.Angle(transform.rotation, rotationTarget);
						}
						
						// fracJourney grows by 10 degrees per second over rotationLength; for a
						// 20-degree turn it reaches 0.5 after 1 s. Lerp starts from the current
						// rotation each frame, and easing stops within 3 degrees.
						if(Quaternion.Angle(transform.rotation, rotationTarget) > 3)
						{
							float distCovered =  (Time.time - rotationStartTime) * 10.0f;
							float fracJourney =  distCovered / rotationLength;
							transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, fracJourney);
						}
					}
				}
			}
			else
			{
				if(!derrotaDone)
					caer();
			}
			
		}
		else
		{
			if(!mainScript.GetVictoria() && !introDone)
				intro();
		}

		// Defeat handling needs a nonzero explosion point and is called while derrotaDone stays
		// false.
		if(mainScript.GetDerrota() && !derrotaDone && mainScript.GetExplosion() != Vector3.zero)
		{
			derrota();
		}
		
		if(_characterDirection == PlayerDirection.Left)
			giroLeft();
		else
			giroRight();

		// Adds 0.000001 to z on every frame that reaches here, about 0.00006 per second at 60
		// frames per second.
		transform.position =	transform.position + new Vector3(0,0,0.000001f);
	}
	
	/// <summary>
	/// Hooks that Update calls at the points shown above; each does nothing in this class.
	/// </summary>
	public override void derrota() {}
	public override void caer() {}
	public override void giroLeft() {}
	public override void giroRight() {}
	public override void intro() {}
	public override void shapekeysControl (){}
	public override void victoria(){}


	// estados del personaje

	public override void Idle(){}
	/// <summary>
	/// Handlers that Update dispatches for each PlayerState; all are empty in this class.
	/// </summary>
	public override void Walking(){}
	public override void Hiding(){}
	public override void Hidden(){}
	public override void Leaving(){}
	public override void Swimming(){}
	public override void Jumping(){}
	public override void Falling(){}
	public override void Landing(){}
	public override void Taking(){}
	public override void Carrying(){}
	public override void Throwing(){}
	
	// fin - estados del personaje
	public override void BeforeCheckControl (){}

	/// <summary>
	/// Called only for a character that soyYo accepts and that is not defeated, before input is
	/// read.
	/// </summary>
	public override void enviarSiTaking(){}
}
