/*
 * Drives a bird enemy in one of two modes. With palomaNinja set, it flies in over three seconds to
 * a fixed perch. It then measures the rabbit and penguin distances to that perch every frame and
 * moves between Idle, Warning and Atacking, pushing players away through their Repeler calls,
 * playing sounds and turning toward whichever side they are on. A hit from a layer 11 collider
 * sends it into Huyendo and spawns a "Sol" object under it, which PonSol raises while it launches
 * the bomba. Without palomaNinja, it only flies and weaves its local x in half sine waves along
 * two z stretches. Start must run first, because it caches the pose, direction and state that
 * Reset restores.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public partial class Paloma : MonoBehaviour
{
    
    enum PalomaDirection {
    	Left,
    	Right
    }
    
    /// <summary>
    /// Flying is the state Start sets before caching initialState, so every Reset replays the intro
    /// flight.
    /// </summary>
    enum PalomaState {
        Idle,
        Warning,
        Atacking,
        Huyendo,
		Flying = 5,
    }
    
    public bool palomaNinja;
    public AnimationClip idleAnim 				= null;
    public AnimationClip warningAnim 			= null;
    public AnimationClip attackAnim 			= null;
	public AnimationClip doubleWarningAnim 		= null;
    public AnimationClip doubleAttackAnim 		= null;
    public AnimationClip golpeadaAnim 			= null;
	public AnimationClip volarAnim	 			= null;	
    
    public AudioClip huhSound					= null;
    public AudioClip preHuhSound				= null;
    public AudioClip hitSound					= null;
    
	/// <summary>
	/// Only the non-ninja weave reads this; true subtracts the sine offset from x, false adds it.
	/// </summary>
	public bool palomaDerecha		= false; //true es derecha, false es izquierda
	/// <summary>
	/// Selects the double warning and attack clips; the two-player logic sets it when the rabbit
	/// and penguin are on opposite sides of the bird.
	/// </summary>
	public bool doubleWA			= false;
    
    private PalomaState _characterState = PalomaState.Idle;
    /// <summary>
    /// Only read to choose the sign of sideOffsetZ in Idle and Warning, and by Reset to decide on a
    /// 180 degree turn.
    /// </summary>
    private PalomaDirection _characterDirection;
    /// <summary>
    /// Captured once in Start and restored by every Reset.
    /// </summary>
    private PalomaDirection initialDirection;
    private PalomaState initialState;
    GameObject conejo = null;
    GameObject penguin = null;
    Quaternion initialRotation;
    /// <summary>
    /// Fixed world perch shared by all instances: the target of the intro flight, the origin of
    /// both distance measurements and the base for Idle and Warning heights.
    /// </summary>
    Vector3 initialPosition;
    /// <summary>
    /// A world position for ninja birds and a local position for the others, matching how each mode
    /// moves.
    /// </summary>
    Vector3 initialIntroPosition;
    Quaternion targetRotation;
    
    MainScript mainScript;
    /// <summary>
    /// Lerp state shared by the Girar methods, which start a turn, and Update, which advances it.
    /// </summary>
    bool rotating = false;
    float timeStartRotation = 0.0f;
    Quaternion startRotation;
    /// <summary>
    /// Start of Huyendo; both Update and PonSol hold still for 0.75 s after it.
    /// </summary>
    float timeStartHuir;
    
	
    /// <summary>
    /// Both thresholds are compared against distances from initialPosition, not from the bird's
    /// current position.
    /// </summary>
    static float WARNING_DISTANCE = 8.5f;
    static float ATTACK_DISTANCE = 5.0f;
	
	/// <summary>
	/// Drives the 0.75 s attack hold and the 3 s period during which Warning persists after an
	/// attack.
	/// </summary>
	float timeLastAttack;
	float timeComienzo;
	GameObject bomba = null;
	
	/// <summary>
	/// Makes each IgnoreCollision call happen once; Reset clears it so the call repeats after every
	/// reset.
	/// </summary>
	private bool collisionIgnored = false;
    
    /// <summary>
    /// GameObject.Find returns null when no root object has that name; Update calls this again each
    /// frame until both are found.
    /// </summary>
    void findConejoYPenguin() {
    	conejo = GameObject.Find("/conejo1");
        penguin = GameObject.Find("/penguin1");
    }
    
	public virtual void Start () {
	
		// Ninja birds move in world space. The others use local space and start their flight clip
		// at a random point between 0 and 1 s, so separate birds do not flap in step.
		if(palomaNinja) {
		    findConejoYPenguin();    
		    
		    initialRotation = transform.rotation;
		    
		    initialIntroPosition = transform.position;
		} else {
			animation[volarAnim.name].time = UnityEngine.Random.Range( 0.0f, 1.0f );
			initialRotation = transform.localRotation;
			initialIntroPosition = transform.localPosition;
		}
		
		// Must precede the capture of initialState below; otherwise Reset would restore Idle and
		// skip the intro.
		_characterState = PalomaState.Flying;
	    
	    mainScript = MainScript.Instance();
	    initialPosition = new Vector3(-27.46353f, 27.44982f, 26.53868f);
		
	    initialDirection = _characterDirection;
	    initialState = _characterState;
	
	    // The object is handed to MainScript as resetable, then Reset applies the cached pose once
	    // right away.
	    mainScript.AddResetableGameObject(gameObject);
	    Reset();
	}
	
	/// <summary>
	/// Returns the bird to its cached pose and state and makes the rigidbody kinematic again,
	/// undoing the fall started in Update. For ninja birds it also restores layer 28, restarts the
	/// intro timer, removes any "Sol" child spawned by OnCollisionEnter and clears bomba so PonSol
	/// will look it up again.
	/// </summary>
	public virtual void Reset ()
	{
		collisionIgnored = false;
		
		if(rigidbody != null) {
	    	rigidbody.isKinematic = true;
	    	rigidbody.useGravity  = false;	
	    }
	    
	    if(palomaNinja) {
		    transform.position				= initialIntroPosition;
		    transform.rotation 				= initialRotation;
		    _characterDirection				= initialDirection;
		    _characterState					= initialState;
		    
	    	// With the default direction, Left, no turn is made; Right turns 180 degrees about the
	    	// bird's own up axis.
	    	if(_characterDirection == PalomaDirection.Right)
	            transform.RotateAround(transform.position, transform.up, 180);
	                
	    	// Keeps the lerp target equal to the restored heading.
	    	targetRotation 					= transform.rotation;
		    
		    gameObject.layer 				= 28;
		    
		    Transform solInicial = transform.Find("Sol");
		    GameObject sol 					= null;
		    if(solInicial != null) {
		    	sol							= transform.Find("Sol").gameObject;
		    
		    	if(sol != null)
		    		Destroy(sol);
		    	
		    }
		    
		    timeComienzo					= Time.time;
		    
		    timeLastAttack					= Time.time;
		    
		    bomba							= null;
		    
		    doubleWA 						= false;
	    } else {
			transform.localPosition 		= initialIntroPosition;
			transform.localRotation 			 = initialRotation;
			_characterDirection				= initialDirection;
	    	_characterState					= initialState;
	    	
	    
	    	if(_characterDirection == PalomaDirection.Right)
	            transform.RotateAround(transform.position, transform.up, 180);
		}
	}

	/// <summary>
	/// Builds the right-facing target by briefly applying initialRotation, turning it 180 degrees
	/// about its up axis and saving the result. It then restores the previous rotation, so nothing
	/// jumps visibly, and Update lerps toward the target from there.
	/// </summary>
	public virtual void GirarALaDerecha()
	{
		Quaternion previousRotation = transform.rotation;
		
		transform.rotation = initialRotation;
        transform.RotateAround(transform.position, transform.up, 180);
        targetRotation = transform.rotation;
        
        transform.rotation = previousRotation;
        
        rotating = true;
        timeStartRotation = Time.time;
        startRotation = transform.rotation;
	}
	
	public virtual void GirarALaIzquierda()
	{
        // Facing left is simply the cached initial rotation, so no temporary rotation is needed.
        targetRotation = initialRotation;
        rotating = true;
        timeStartRotation = Time.time;
        startRotation = transform.rotation;
	}

    public virtual float GetConejoDistance()
    {
		// Only a rabbit at y 27.5 or higher counts; below that, 100 is returned, which exceeds
		// both thresholds. While the rabbit jumps only the z gap is used, so a rabbit 3 units
		// above the perch at the same z measures 0.
		if(conejo.transform.position.y >= 27.5f)
			return ((Rabbit) conejo.GetComponent(typeof(Rabbit))).IsJumping() ?
	            Mathf.Abs(initialPosition.z - conejo.transform.position.z) :
	            Vector3.Distance(initialPosition, conejo.transform.position);
		return 100.0f;
    }

    public virtual float GetPenguinDistance()
    {
        // Unlike the rabbit, the penguin has no height gate and is always measured in full 3D.
        return Vector3.Distance(initialPosition, penguin.transform.position);
    }

	public virtual void Update () 
	{
		if(rotating) {
			// Multiplying by 4 makes a turn last 0.25 s; for example, 0.1 s in gives 0.4 of the
			// way. Past 1 the rotation snaps to the target and the turn ends.
			float fracComplete = (Time.time - timeStartRotation) * 4;
	    	if(fracComplete <= 1) {
	    		transform.rotation = Quaternion.Lerp(startRotation,
	                                             targetRotation,
	                                             fracComplete);
	    	} else {
	    		transform.rotation 	= targetRotation;
				rotating 			= false; 	
	    	}
		}
	    
	    
		if (palomaNinja) {
			
			// Stops the bird and bomba 0 from colliding once both colliders exist and are enabled.
			if(!collisionIgnored && collider.enabled && mainScript.GetBomba(0) && mainScript.GetBomba(0).collider.enabled) {
					collisionIgnored = true;
					
					Physics.IgnoreCollision(mainScript.GetBomba(0).collider, collider, true);	
			}
			
			// On defeat with a nonzero explosion point, the bird becomes a thrown physics body
			// with fixed velocity and spin. Because isKinematic is then false, later frames return
			// at the check below until Reset.
			if(rigidbody.isKinematic && mainScript.derrota && mainScript.explosion != Vector3.zero) {
				rigidbody.isKinematic 								= false;
				rigidbody.useGravity 								= true;
				transform.gameObject.layer 							= 19;
				transform.rigidbody.velocity 						= new Vector3(-10, 15, 0);
				rigidbody.angularVelocity 							= new Vector3(10,20,10);
				animation.CrossFade(volarAnim.name);
			} else {
				
				if(!rigidbody.isKinematic)
					return;
				
				// After the 0.75 s hit pause the bird climbs at 5 units per second. Nothing here
				// ends Huyendo; only Reset does.
				if(_characterState == PalomaState.Huyendo) {
					
					if(Time.time <= timeStartHuir + 0.75f)
				 		return;
				 		
				 	animation.CrossFade(volarAnim.name);
				 		float avance			= transform.position.y + (Time.deltaTime * 5);
					 	Vector3 newPosition		= transform.position;
					 	newPosition.y			= avance;
					 	transform.position		= newPosition;
					return;
				} else if(_characterState == PalomaState.Flying) {
					
					animation.CrossFade(volarAnim.name);
					
					// Lerps from the intro position to the perch over 3 s; for example, 1.5 s in
					// places it halfway. After that it switches to Idle, leaving the position from
					// the last lerp frame.
					float tiempo						= Time.time - timeComienzo;
					
					if(tiempo <= 3.0f) {
						float fraction						= tiempo / 3.0f;
						transform.position				= Vector3.Lerp(initialIntroPosition, initialPosition, fraction);
					} else
						_characterState 				= PalomaState.Idle;
					
					return;
					
				}
			   
			    if(conejo == null || penguin == null) {
			    	findConejoYPenguin();
			    	return;
			    }
			    
			    // During the 0.75 s after an attack, a single player returns at once and the
			    // attack pose holds. With two players, processing continues only if a player who
			    // is not Repelido is inside ATTACK_DISTANCE, so the other player can still be
			    // struck.
			    if(_characterState == PalomaState.Atacking) {
			    	if(Time.time - timeLastAttack < 0.75f) {
			    		if(mainScript.numeroJugadores == 1)
							return;
			    		
			    		Penguin pj 					= (Penguin) penguin.GetComponent(typeof(Penguin));
						Rabbit rj  					= (Rabbit) conejo.GetComponent(typeof(Rabbit));
						
						if(!((pj._characterState != Player.PlayerState.Repelido &&
						    GetPenguinDistance() <= ATTACK_DISTANCE) ||
						   (rj._characterState != Rabbit.RabbitState.Repelido &&
						    GetConejoDistance() <= ATTACK_DISTANCE)))
							return;
					}
			    }
				
			   // One player: the selected character is compared to the rabbit, and any other
			   // choice takes the penguin branch. Attack applies within 5 when not already
			   // attacking. Warning applies within 8.5 or for 3 s after an attack. Otherwise the
			   // bird is Idle.
			   if(mainScript.numeroJugadores == 1) {
				   if (mainScript.GetSelectedCharacter() == conejo)
				   { // Con 1 SOLO JUGADOR CONEJO
				        if((_characterState != PalomaState.Atacking) && GetConejoDistance() < ATTACK_DISTANCE)
				      	{
				      		_characterState				= PalomaState.Atacking;
				      		audio.clip					= huhSound;
				      		audio.volume				= Preferences.GetFXVolume() / 100.0f;
							audio.Play();
							timeLastAttack				= Time.time;
				      		
							// The player is pushed right when its z is below the bird's and left
							// otherwise; the same rule turns the bird in Warning.
							if(conejo.transform.position.z < transform.position.z)
				           		((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerDerecha();
				     		else
				        		((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerIzquierda();
				      	}
				      	else if(Time.time < timeLastAttack + 3.0f || GetConejoDistance() < WARNING_DISTANCE)
				      	{
				      		// The pre-attack sound plays only on the change from Idle, not on
				      		// every Warning frame.
				      		if(_characterState == PalomaState.Idle)
				      		{
				      			audio.clip 		= preHuhSound;
				      			audio.volume 	= Preferences.GetFXVolume() / 100.0f;
				      			audio.Play();
				      		}
				      		_characterState				= PalomaState.Warning;
				      		
				      		if(conejo.transform.position.z < transform.position.z)
				           		GirarALaDerecha();
				     		else
				        		GirarALaIzquierda();
				      	}
					  	else 
					    {
					      	_characterState				= PalomaState.Idle;
					    }
				   }
				   else
				   { // Con 1 SOLO JUGADOR PINGUINO
				      if((_characterState != PalomaState.Atacking) && GetPenguinDistance() < ATTACK_DISTANCE)
				      {
				      	_characterState					= PalomaState.Atacking;
				      	audio.clip						= huhSound;
				      	audio.volume 					= Preferences.GetFXVolume() / 100.0f;
						audio.Play();
				      	timeLastAttack 					= Time.time;
				      		
				        if(penguin.transform.position.z < transform.position.z)
				           ((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerDerecha();
				        else
				           ((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerIzquierda();
				      }
				      else if(Time.time < timeLastAttack + 3.0f || GetPenguinDistance() < WARNING_DISTANCE)
				      {
						if(_characterState == PalomaState.Idle)
				      	{
				      		audio.clip 					= preHuhSound;
				      		audio.volume				= Preferences.GetFXVolume() / 100.0f;
				      		audio.Play();
				      	}
						_characterState = PalomaState.Warning;
				      		
				        if(penguin.transform.position.z < transform.position.z)
				           GirarALaDerecha();
				        else
				           GirarALaIzquierda();
				      }
				      else
				      {
				      	_characterState = PalomaState.Idle;
				      }
				   }
			   }
			   else
			   {
			   		// Both players close, with the penguin allowed 1.25 × 5 = 6.25: this branch
			   		// skips the Atacking check, so it restarts timeLastAttack each time it fires.
			   		// Opposite sides set doubleWA. Same sides push both players the same way, and
			   		// equal z values fall into the final left-push case.
			   		if(GetPenguinDistance() < ATTACK_DISTANCE * 1.25f && GetConejoDistance() < ATTACK_DISTANCE)
			      	{
				      	_characterState					= PalomaState.Atacking;
				      	audio.clip						= huhSound;
				      	audio.volume 					= Preferences.GetFXVolume() / 100.0f;
						audio.Play();
				      	timeLastAttack 					= Time.time;
				      		
				      	if(conejo.transform.position.z < transform.position.z && penguin.transform.position.z > transform.position.z) {
					        ((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerDerecha();
							((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerIzquierda();
							doubleWA					= true;
						} else if(conejo.transform.position.z > transform.position.z && penguin.transform.position.z < transform.position.z) {
					        ((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerIzquierda();
							((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerDerecha();
							doubleWA					= true;
						} else if(conejo.transform.position.z < transform.position.z && penguin.transform.position.z < transform.position.z) {
							((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerDerecha();
							((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerDerecha();
							doubleWA					= false;
						} else {
							((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerIzquierda();
							((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerIzquierda();
							doubleWA					= false;
						}
				        
			   		} else if(_characterState != PalomaState.Atacking && GetConejoDistance() < ATTACK_DISTANCE) {
			      	
			      		_characterState						= PalomaState.Atacking;
			      		audio.clip							= huhSound;
			      		audio.volume						= Preferences.GetFXVolume() / 100.0f;
						audio.Play();
				      	timeLastAttack 						= Time.time;
				      	
				      	if(conejo.transform.position.z < transform.position.z) {
				           GirarALaDerecha();
				           ((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerDerecha();
				        } else {
				           GirarALaIzquierda();
				           ((Rabbit) conejo.GetComponent(typeof(Rabbit))).RepelerIzquierda();
				        }
				        doubleWA						= false;
				        
				        
				        
			      	} else if(_characterState != PalomaState.Atacking && GetPenguinDistance() < ATTACK_DISTANCE) {
			      	
			      		_characterState						= PalomaState.Atacking;
			      		audio.clip							= huhSound;
			      		audio.volume						= Preferences.GetFXVolume() / 100.0f;
						audio.Play();
				      	timeLastAttack 						= Time.time;
				      		
				        if(penguin.transform.position.z < transform.position.z) {
				           ((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerDerecha();
				           GirarALaDerecha();
				        } else {
				           ((Penguin) penguin.GetComponent(typeof(Penguin))).RepelerIzquierda();
				           GirarALaIzquierda();
				        }
				        doubleWA							= false;
				        
			      	} else if(GetConejoDistance() < WARNING_DISTANCE && GetPenguinDistance() < WARNING_DISTANCE ) {
			      		if(_characterState == PalomaState.Idle)
				      	{
				      		audio.clip 						= preHuhSound;
				      		audio.volume 					= Preferences.GetFXVolume() / 100.0f;
				      		audio.Play();
				      	}
						_characterState 					= PalomaState.Warning;
				      		
			      		if(conejo.transform.position.z < transform.position.z && penguin.transform.position.z > transform.position.z) {
				            GirarALaIzquierda();
				            doubleWA						= true;
						} else if(conejo.transform.position.z > transform.position.z && penguin.transform.position.z < transform.position.z) {
				            GirarALaIzquierda();
				            doubleWA						= true;
						} else if(conejo.transform.position.z > transform.position.z && penguin.transform.position.z > transform.position.z) {
							 GirarALaIzquierda();
							 doubleWA						= false;
						} else if(conejo.transform.position.z < transform.position.z && penguin.transform.position.z < transform.position.z) {
							 GirarALaDerecha();
							 doubleWA						= false;
						}
				        
				    } else if(GetConejoDistance() < WARNING_DISTANCE) {
			      		if(_characterState == PalomaState.Idle)
				      	{
				      		audio.clip 						= preHuhSound;
				      		audio.volume					= Preferences.GetFXVolume() / 100.0f;
				      		audio.Play();
				      	}
						_characterState 					= PalomaState.Warning;
				      		
				        if(conejo.transform.position.z < transform.position.z)
				           GirarALaDerecha();
				        else
				           GirarALaIzquierda();
				        
				        doubleWA							= false;
				           
			      	} else if(GetPenguinDistance() < WARNING_DISTANCE) {
			      		if(_characterState == PalomaState.Idle)
				      	{
				      		audio.clip						= preHuhSound;
				      		audio.volume					= Preferences.GetFXVolume() / 100.0f;
				      		audio.Play();
				      	}
						_characterState						= PalomaState.Warning;
				      		
				        if(penguin.transform.position.z < transform.position.z)
				           GirarALaDerecha();
				        else
				           GirarALaIzquierda();
				           
				         doubleWA								= false;
				        
			      	} else if(Time.time >= timeLastAttack + 3.0f) {
			      		_characterState						= PalomaState.Idle;
			      		doubleWA							= false;
			      	} else {
			      		_characterState						= PalomaState.Warning;
			      	}
			   }
			
			    // Vertical and sideways movement per frame, at 5 units per second.
			    float mult					= Time.deltaTime * 5.0f;
			
			    switch(_characterState) {
			      // Idle sinks toward the perch height, clamped between perch.y and perch.y +
			      // 1.2222.
			      case PalomaState.Idle:
			      {
			      	animation.CrossFade(idleAnim.name);
			      	if(transform.position.y > initialPosition.y) {
			      		float avance		= transform.position.y - mult;
					 	Vector3 newPosition	= transform.position;
					 	newPosition.y		= avance;
					 	transform.position	= newPosition;
			      	
			      		float newPalomaY				= Mathf.Clamp(transform.position.y, initialPosition.y, initialPosition.y + 1.2222f);
				 		Vector3 newPaloma				= transform.position;
				 		newPaloma.y						= newPalomaY;
				 		transform.position				= newPaloma;
			      	}
					
					// Facing Left gives +0.27275, otherwise -0.27275; Warning leans toward perch.z
					// + sideOffsetZ and Idle moves back.
					float sideOffsetZ		= _characterDirection != PalomaDirection.Left ? -0.27275f : 0.27275f;
					// The clamp lands exactly on initialPosition.z, which ends this test. For
					// example, facing left at z0 + 0.1 with a step of 0.08 gives z0 + 0.02, and
					// the next step's z0 - 0.06 clamps to z0.
					if(transform.position.z != initialPosition.z) {
						float avance				= transform.position.z - (mult * Mathf.Sign(sideOffsetZ));
					 	Vector3 newPalomaPos		= transform.position;
					 	newPalomaPos.z				= avance;
					 	transform.position			= newPalomaPos;
					
						float newPalomaZ			= Mathf.Clamp(transform.position.z, Mathf.Min(initialPosition.z, initialPosition.z + sideOffsetZ), Mathf.Max(initialPosition.z, initialPosition.z + sideOffsetZ));
				 		Vector3 newPaloma		= transform.position;
				 		newPaloma.z				= newPalomaZ;
				 		transform.position				= newPaloma;
					}
			      }
			      break;
			      // Warning rises to perch.y + 1.2222 and leans sideways by sideOffsetZ.
			      case PalomaState.Warning:
			      {
			      	if(!doubleWA)
			      		animation.CrossFade(warningAnim.name);
			      	else
			      		animation.CrossFade(doubleWarningAnim.name);
			      	
			      	if(transform.position.y < initialPosition.y + 1.2222f) {
			      		float avance		= transform.position.y + mult;
					 	Vector3 newPosition	= transform.position;
					 	newPosition.y		= avance;
					 	transform.position	= newPosition;
					 	
					 	float newPalomaY		= Mathf.Clamp(transform.position.y, initialPosition.y, initialPosition.y + 1.2222f);
					 	Vector3 newPaloma		= transform.position;
					 	newPaloma.y				= newPalomaY;
					 	transform.position		= newPaloma;
					 	
			      	}

					float sideOffsetZ		= _characterDirection != PalomaDirection.Left ? -0.27275f : 0.27275f;
					// Multiplying both sides by the offset's sign lets one test cover both
					// directions. Facing left, it reads z < z0 + 0.27275, so z increases; facing
					// right, it reads -z < -(z0 - 0.27275), so z decreases.
					if(transform.position.z * Mathf.Sign(sideOffsetZ) < (initialPosition.z + sideOffsetZ) * Mathf.Sign(sideOffsetZ)) {
						float avance					= transform.position.z + (mult * Mathf.Sign(sideOffsetZ));
					 	Vector3 newPalomaPos			= transform.position;
					 	newPalomaPos.z					= avance;
					 	transform.position				= newPalomaPos;
					
						float newPalomaZ				= Mathf.Clamp(transform.position.z, Mathf.Min(initialPosition.z, initialPosition.z + sideOffsetZ), Mathf.Max(initialPosition.z, initialPosition.z + sideOffsetZ));
				 		Vector3 newPaloma			= transform.position;
				 		newPaloma.z					= newPalomaZ;
				 		transform.position					= newPaloma;
					}
			      }
			      break;
			      // Atacking only changes the animation; the position stays where Warning left it.
			      case PalomaState.Atacking:
			      	if(!doubleWA)
			      		animation.CrossFade(attackAnim.name);
			      	else
			      		animation.CrossFade(doubleAttackAnim.name);
			      	
			      break;
			    }
				
				return;
			}
		} else {
			animation.CrossFade(volarAnim.name);
			
			// The lookup runs every frame, but the collision is ignored once, when the object, its
			// collider and the bird's collider are all present.
			GameObject sol 				= GameObject.Find("/Level22/Sol");
			if(!collisionIgnored && sol && sol.collider && collider) {
				collisionIgnored 						= true;
				Physics.IgnoreCollision(sol.collider, collider, true);

			}
			
			// Weaving happens only while the parent's local x exceeds 5.
			if(transform.parent.localPosition.x > 5.0f) {
				
				if(transform.position.z >= -3.33f && transform.position.z <= 16.0f) {
					// Maps z from -3.33 to 16, a length of 19.33, onto 0 to π, so the sine goes 0,
					// 1, 0. For example, z = 6.335 gives sin(π/2) = 1, a full 6-unit offset.
					float mult				= ((transform.position.z + 3.33f) / 19.33f) * Mathf.PI;
					if(palomaDerecha) {
						float auxX					= initialIntroPosition.x - (Mathf.Sin(mult) * 6.0f);
						Vector3 nPos				= transform.localPosition;
						nPos.x						= auxX;
						transform.localPosition		= nPos;
					} else {
						float auxX					= initialIntroPosition.x + (Mathf.Sin(mult) * 6.0f);
						Vector3 nPos				= transform.localPosition;
						nPos.x						= auxX;
						transform.localPosition		= nPos;
					}
				} else if(transform.position.z >= 32.67f && transform.position.z <= 52.0f) {
					// The second stretch runs from 32.67 to 52, half a sine wave as the first.
					float mult				= ((transform.position.z - 32.67f) / 19.33f) * Mathf.PI;
					if(palomaDerecha) {
						float auxX					= initialIntroPosition.x - (Mathf.Sin(mult) * 6.0f);
						Vector3 nPos				= transform.localPosition;
						nPos.x						= auxX;
						transform.localPosition		= nPos;
					} else {
						float auxX					= initialIntroPosition.x + (Mathf.Sin(mult) * 6.0f);
						Vector3 nPos				= transform.localPosition;
						nPos.x						= auxX;
						transform.localPosition		= nPos;
					}
					
				} else {
					// Outside both stretches x snaps back to the starting value.
					float auxX					= initialIntroPosition.x;
					Vector3 nPos				= transform.localPosition;
					nPos.x						= auxX;
					transform.localPosition		= nPos;
				}
				
			}
			return;
		}
		
	}
	
	public virtual void OnCollisionEnter (Collision other)
	{
		// Only a ninja bird reacts, and not while fleeing or attacking, so an attacking bird
		// cannot be struck.
		if(palomaNinja && other.collider.gameObject.layer == 11 &&
		   _characterState != PalomaState.Huyendo && _characterState != PalomaState.Atacking) {
			
			_characterState = PalomaState.Huyendo;
			animation.CrossFade(golpeadaAnim.name);
			audio.clip 				= hitSound;
			audio.volume 			= Preferences.GetFXVolume() / 100.0f;
			audio.Play();
			timeStartHuir 			= Time.time;
			
			gameObject.layer 		= 19;
			
			GameObject newObj;
			// The prefab is chosen by MainScript.TengoYaElSol() and spawned at the bird, facing
			// along -x.
			if(mainScript.TengoYaElSol())
				newObj = Instantiate(Resources.Load("Prefabs/SolCogido"), transform.position, Quaternion.LookRotation(-Vector3.right, Vector3.up)) as GameObject;
			else
				newObj = Instantiate(Resources.Load("Prefabs/Sol"), transform.position, Quaternion.LookRotation(-Vector3.right, Vector3.up)) as GameObject;		
			
			// The spawned object must not collide with bomba 0, matching the bird's own setting.
			Physics.IgnoreCollision(mainScript.GetBomba(0).collider, newObj.collider, true);
			
			// Parented to the bird, so it moves with the flight; placed 2.5 units below, with a
			// fixed local z.
			newObj.transform.parent 		= transform;
			Vector3 localPosition 			= newObj.transform.localPosition;
			localPosition.y 				= -2.5f;
			newObj.transform.localPosition 	= localPosition;
			localPosition.z 				= 0.4470975f;
			newObj.transform.localPosition 	= localPosition;
			 
			// Both Find calls assume the prefab has children named "Luz" and "Circle"; a missing
			// one makes .gameObject throw.
			Destroy(newObj.transform.Find("Luz").gameObject);
			 
			Destroy(newObj.transform.Find("Circle").gameObject.GetComponent("Halo"));
			 
			// This name is what Reset looks for when it removes the object.
			newObj.name = "Sol";
			StartCoroutine(PonSol(newObj));
		}	
	}
	
	/// <summary>
	/// After the same 0.75 s pause as Huyendo, raises the object at 8 units per second in local y
	/// until it reaches 0.3142987. From -2.5 that is about 2.81 units, roughly 0.35 s. It then sets
	/// the object's layer to 18.
	/// </summary>
	public virtual IEnumerator PonSol(GameObject sol)
	{
		while(sol.transform.localPosition.y < 0.3142987f) {
			
			if(Time.time <= timeStartHuir + 0.75f) {
				yield return null;
				continue;
			}
			
			float distY = sol.transform.localPosition.y + Time.deltaTime * 8;
			
			sol.transform.localPosition = new Vector3(sol.transform.localPosition.x, distY, sol.transform.localPosition.z);
			
			// The lookup is retried each frame until found; because the result is cached, the
			// launch below happens at most once per Reset.
			if(bomba == null) {
				bomba = GameObject.Find("/bomba1");
				
				if(bomba != null) {
					sol.layer = 19;
					bomba.layer = 19;
					
					((Bomba) bomba.GetComponent(typeof(Bomba))).Invoke("aSuLayer", 0.5f);
					
					// Two assignments: the first sets z to -5, the second sets y to 10, and x is
					// kept.
					bomba.rigidbody.velocity = new Vector3(bomba.rigidbody.velocity.x, bomba.rigidbody.velocity.y, -5.0f);
					bomba.rigidbody.velocity = new Vector3(bomba.rigidbody.velocity.x, 10.0f, bomba.rigidbody.velocity.z);
				}
			}
			
			yield return null;
		}
		
		
		
		sol.layer = 18;
		yield break;
	}
	
	
}
