/*
 * Drives a hanging spider as a per-frame state machine: it idles with random blend-shape
 * expressions, sphere-casts below itself to detect and grab objects, then rises back toward where
 * it started. Awake caches the LineRenderer and the child "Spider" SkinnedMeshRenderer, and Start
 * resets pose, physics, materials and expression values; Update calls Start again as a periodic
 * restart. Each Update runs the branch for the current state, which sets velY, the z sway and the
 * tilt, and then adds velY to y and writes six blend-shape weights. Espacio and its Left and Right
 * variants count presses that shake a grabbed object, while ponerNegro and the derrota block
 * switch the spider into its end-of-round looks.
 */
using UnityEngine;

[System.Serializable]
public class Spider : MonoBehaviour {
	public AnimationClip idleAnimation;
	public AnimationClip locatedAnimation;
	public AnimationClip takingAnimation;
	public LayerMask layerMask;
	/// <summary>
	/// Current mode, switched only inside Update, Idle and ponerNegro; Start sets it to Idle.
	/// </summary>
	private SpiderState state;
	private bool debug = true;
	/// <summary>
	/// Rest pose, recorded on the first Start only; later Starts move the spider back to it. Every
	/// state uses it as the y target for rising and the z target for recentring.
	/// </summary>
	private Vector3 startPosition = Vector3.zero;
	private Vector3 startRotation = Vector3.zero;
	/// <summary>
	/// velSubida is the target of the rising lerp, but every rising branch clamps velY to 0.75–1.5,
	/// so 2.5 is never reached. velBajada is the drop speed in Located. velY is added to y at the
	/// end of Update.
	/// </summary>
	public float velSubida = 2.5f;
	public float velBajada = -5.0f;
	private float velY = 0.0f;
	/// <summary>
	/// Set false when the spider leaves Idle to drop or release. Idle recentres z and tilt before
	/// it resumes swaying.
	/// </summary>
	private bool centrada = true;
	/// <summary>
	/// Phase origin of the Idle sine sway, so the sway starts from zero offset.
	/// </summary>
	private float timeStamp = 0.0f;
	private LineRenderer line;
	private SkinnedMeshRenderer shapeKeys;
	/// <summary>
	/// Blend-shape weights in the 0–100 range, written to indices 0–5 at the end of Update.
	/// </summary>
	private float happyValue = 0.0f;
	private float ohValue = 0.0f;
	private float hardValue = 0.0f;
	
	private float ojoIzqValue = 0.0f;
	private float ojoDerValue = 0.0f;
	private float pinzasValue = 0.0f;
	/// <summary>
	/// 0 means no random expression; 1, 2 or 3 picks which of ojoIzqValue, ojoDerValue or
	/// pinzasValue Idle animates.
	/// </summary>
	private int shapeAleatorio = 0;
	private float shapeStartTime = 0.0f;
	private float shapeDuration = 0.0f;
	
	private float nextShape = 0.0f;
	
	private GameObject takenObject;
	private float takenTime = 0.0f;
	/// <summary>
	/// Time of the last press and the press count, used by TakingHard to shake, release and spawn
	/// Gotas.
	/// </summary>
	private float lastPataleo = 0.0f;
	private int pataleos = 0;
	
	/// <summary>
	/// Restart timer origin; Update restarts the spider 10 s after this while the intro runs.
	/// </summary>
	private float restartedTime = 0.0f;
	private float timeLocated = 0.0f;	
	
	public virtual void
	startShapeAleatorio () {
		// rnd1 falls in [0,3], and the upper bound of each third is inclusive, so exactly 1.0
		// picks 1. The duration of 1–2.5 s is split by Idle into a rising quarter, a held half and
		// a falling quarter.
		var rnd1 = Random.Range(0.0f,3.0f);
		if(rnd1 <= 1){
			shapeAleatorio = 1;
		} else if(rnd1 <= 2){
			shapeAleatorio = 2;
		} else if(rnd1 <= 3){
			shapeAleatorio = 3;
		}
		
		shapeDuration = Random.Range(1.0f,2.5f);
		shapeStartTime = Time.time;
	}
	
	public GameObject mainCamera;
	private MainScript mainScript;
	
	private bool started = false;
	
	/// <summary>
	/// Z shake distance; every press flips its sign, so successive presses push to opposite sides.
	/// </summary>
	private float offset = 0.75f;	

	public Material ojosSpider;	
	public Material cuerpoSpider;	
	public Material negroSpider;	

	/// <summary>
	/// Spider 2 uses a 0.75 sphere-cast radius and the others use 1.5. The number is also appended
	/// to Gotas names so each spider tracks its own instance.
	/// </summary>
	public int spiderNumber;
	public bool isNegro = false;
	/// <summary>
	/// Floor for y, enforced every frame unless derrota.
	/// </summary>
	public float alturaMinima;
	
	/// <summary>
	/// Swaps the first material of the child "Spider" for negroSpider, sets hardValue to 100 and
	/// moves to Waiting, where it decays. It spawns smoke parented to the spider and asks
	/// MainScript to zoom on it. It needs mainScript, which Start fills in.
	/// </summary>
	public virtual void ponerNegro(){
		var materials = gameObject.transform.Find("Spider").renderer.materials;
		materials[0] = negroSpider;
		gameObject.transform.Find("Spider").renderer.materials = materials;
		hardValue = 100.0f;
		state = SpiderState.Waiting;
		GameObject smoke = Instantiate(Resources.Load("Prefabs/SmokePenguin"), transform.position, Quaternion.LookRotation(transform.forward, Vector3.up)) as GameObject;
		smoke.transform.parent = transform;
		mainScript.ZoomWithPlayer(transform);
		isNegro = true;			
	}
	
	/// <summary>
	/// Original parent, recorded on the first Start before detaching. Update destroys the spider
	/// once this object is gone.
	/// </summary>
	private GameObject myParent;
	
	public virtual void Start() {
		// Relies on Awake having cached line.
		line.SetWidth(0.15f, 0.15f);
		rigidbody.useGravity = false;
		// FreezeAll keeps physics from moving the spider, since all motion comes from direct
		// transform writes until the derrota block frees it.
		transform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		transform.gameObject.layer = 8;
		transform.rigidbody.angularVelocity = Vector3.zero;
		transform.rigidbody.velocity = Vector3.zero;
		state = SpiderState.Idle;
		// Only the first Start has a parent to read, because the next line clears it.
		if(!myParent)
			myParent = transform.parent.gameObject;
		// Detached so that its own world-space movement is independent of the parent.
		transform.parent = null;
		isNegro = false;
		var materials = gameObject.transform.Find("Spider").renderer.materials;
		materials[0] = cuerpoSpider;
		gameObject.transform.Find("Spider").renderer.materials = materials;

		nextShape = Time.time + Random.Range(1.0f,3.0f);

		// A restart puts the pose back. The first run records it and sets both line ends at a
		// fixed offset above the spider; end 0 then stays fixed and Update moves end 1.
		if(started){
			transform.position = startPosition;
			transform.eulerAngles = startRotation;
		} else {
			startPosition = transform.position;
			startRotation = transform.rotation.eulerAngles;

			Vector3 p1 = new Vector3(transform.position.x + 3.22783f, transform.position.y + 2.84886f, transform.position.z);
			Vector3 p2 = new Vector3(transform.position.x + 3.22783f, transform.position.y + 2.2162f, transform.position.z);
			line.SetPosition(0, p1);
			line.SetPosition(1, p2);
		}
		
		timeStamp = Time.time;
		restartedTime = timeStamp;
		pataleos = 0;

		takenTime = 0.0f;
		takenObject = null;
		
		// Looks up the root object "/Camera"; mainScript is fetched only if it is not cached yet.
		mainCamera = GameObject.Find("/Camera");
		if(!mainCamera) 
			Debug.Log("No Camera found");
		else if(!mainScript) {
			mainScript = (MainScript)mainCamera.GetComponent(typeof(MainScript));
			if(!mainScript)				
				Debug.Log("No MainScript found");			
		}
		
		happyValue = 0;
		ohValue = 0;
		hardValue = 0;
		ojoIzqValue = 0;
		ojoDerValue = 0;
		pinzasValue = 0;		
		
		started = true;
	}
	
	public virtual void Awake() {		
		// Awake runs before Start, so line and shapeKeys are ready when Start and Update use them.
		// It needs a child named "Spider".
		line = GetComponent(typeof(LineRenderer)) as LineRenderer;

		Transform spider = gameObject.transform.Find("Spider");		
		shapeKeys = spider.GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;				
	}

	public virtual void Idle() {
		state = SpiderState.Idle;
	}
	
	/// <summary>
	/// Each press records its time, counts itself and flips offset. The first press while in Taking
	/// switches to TakingHard and zeroes the count, so it ends at 1.
	/// </summary>
	public virtual void Espacio() {
		lastPataleo = Time.time;
		if (state == SpiderState.Taking) {
			pataleos = 0;
			state = SpiderState.TakingHard;
			takenTime = Time.time;
		}		
		offset *= -1;
		pataleos++;
	}
	
	/// <summary>
	/// Same behaviour as Espacio.
	/// </summary>
	public virtual void EspacioLeft() {
		lastPataleo = Time.time;
		if (state == SpiderState.Taking) {
			pataleos = 0;
			state = SpiderState.TakingHard;
			takenTime = Time.time;
		}		
		offset *= -1;
		pataleos++;
	}
	
	/// <summary>
	/// Same behaviour as Espacio.
	/// </summary>
	public virtual void EspacioRight() {
		lastPataleo = Time.time;
		if (state == SpiderState.Taking) {
			pataleos = 0;
			state = SpiderState.TakingHard;
			takenTime = Time.time;
		}		
		offset *= -1;
		pataleos++;
	}

	public virtual void Update() {
		// Unity defers Destroy to the end of the frame, so the rest of this Update still runs.
		if(!myParent)
			Destroy(gameObject);

		// Moves the line's lower end with the spider while end 0 stays at the anchor.
		Vector3 lineEnd = new Vector3(transform.position.x + 3.22783f, transform.position.y + 2.2162f, transform.position.z);
		line.SetPosition(1, lineEnd);
		
		// While the intro runs and neither victory nor defeat is set, Start reruns every 10 s,
		// because Start resets restartedTime.
		if(mainScript)
			if(!mainScript.GetVictoria() && !mainScript.GetDerrota() && mainScript.introRunning) 
				if(Time.time - restartedTime > 10.0f) { 
					Debug.Log("Spider restarted...");
					Start();
				}
		// The spider only survives on levels 5 and 23.
		if(mainScript.level != 5 && mainScript.level != 23)		
			Destroy(transform.gameObject);

		if(!mainScript.GetDerrota())
			if(gameObject.transform.position.y < alturaMinima)
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, alturaMinima, gameObject.transform.position.z);
		
		// Sphere-cast radius shared by the detect and grab casts below.
		var radius = spiderNumber == 2 ? 0.75f : 1.5f;
		
		switch (state) 
		{
			// Waiting follows ponerNegro or a release. Expressions decay at rate deltaTime*10, and
			// the spider rises toward its start y unless derrota is set.
			case SpiderState.Waiting:
				shapeAleatorio = 0;
				ojoIzqValue = 0;
				ojoDerValue = 0;
				pinzasValue = 0;
				
				happyValue = Mathf.Lerp(happyValue, 0, Time.deltaTime * 10);
				if(!mainScript.derrota) {
					ohValue = Mathf.Lerp(ohValue, 0, Time.deltaTime * 10);
					hardValue = Mathf.Lerp(hardValue, 0, Time.deltaTime * 10);
				}
				// Lerp toward velSubida, clamped so that from rest the first frame already moves
				// at 0.75 and speed never exceeds 1.5.
				if(!mainScript.derrota && Mathf.Abs(transform.position.y - startPosition.y) > 0.05f)
					velY = Mathf.Clamp(Mathf.Lerp(velY, velSubida, Time.deltaTime), 0.75f, 1.5f);
				else
					velY = 0;
				
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y, 
				                                 Mathf.Lerp(transform.position.z, startPosition.z, Time.deltaTime));
				
				// eulerAngles.z lies in [0,360). Up to 350 it eases to 0; above that it eases to
				// 359.99, so a tilt of 355 settles upright without sweeping back through 180.
				transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,
				                                    transform.rotation.eulerAngles.y,
				                                    Mathf.Lerp(transform.rotation.eulerAngles.z, transform.rotation.eulerAngles.z <= 350 ? 0 : 359.99f, Time.deltaTime * 5));
				
				break;
				
			// Holding a "con" object with a happy face while rising; this state lasts until a
			// press switches it to TakingHard.
			case SpiderState.Taking:
				shapeAleatorio = 0;
				ojoIzqValue = 0;
				ojoDerValue = 0;
				pinzasValue = 0;
				
				hardValue = Mathf.Lerp(hardValue, 0, Time.deltaTime * 10);
				happyValue = Mathf.Lerp(happyValue, 100, Time.deltaTime * 5);
				ohValue = Mathf.Lerp(ohValue, 0, Time.deltaTime * 10);
				animation.CrossFade(takingAnimation.name);
				
				// Stops once within 0.05 of the start y.
				if(Mathf.Abs(transform.position.y - startPosition.y) <= 0.05f)
					velY = 0;
				else
					velY = Mathf.Clamp(Mathf.Lerp(velY, velSubida, Time.deltaTime), 0.75f, 1.5f);
				
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y, 
				                                 Mathf.Lerp(transform.position.z, startPosition.z, Time.deltaTime));
				
				transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,
				                                    transform.rotation.eulerAngles.y,
				                                    Mathf.Lerp(transform.rotation.eulerAngles.z, transform.rotation.eulerAngles.z <= 350 ? 0 : 359.99f, Time.deltaTime * 5));				
				
				break;
				
			// Shaking state. pos holds the z target, which defaults to the start z.
			case SpiderState.TakingHard:
				shapeAleatorio = 0;
				ojoIzqValue = 0;
				ojoDerValue = 0;
				pinzasValue = 0;
				
				Vector3 pos = startPosition;
				var velSubidaMultiplicador = 1.0f;
				
				// takenObject was set by the grab that led here.
				if(takenObject.name.StartsWith("con")) {
					// More than 1 s without a press falls back to Taking.
					if(Time.time - lastPataleo > 1.0f) {
						state = SpiderState.Taking;
						return;
					}
					
					// More than 8 presses with hardValue above 80 releases the object. The spider
					// waits, then Invoke returns it to Idle after 1 s.
					if(pataleos > 8 && hardValue > 80) {
						state = SpiderState.Waiting;
						Invoke("Idle", 1.0f);				
						animation.CrossFade(locatedAnimation.name);
						if(takenObject != null) takenObject.SendMessage("UnTakeBySpider");
						takenObject = null;
						centrada = false;
						pataleos = 0;
						return;
					}
					
					// Within 0.3 s of a press the z target is start − offset for the first 0.15 s
					// and start + offset afterwards, and hardValue eases toward 100.
					if(Time.time - lastPataleo < 0.3f) {
						if(Time.time - lastPataleo < 0.15f)
							pos.z = startPosition.z - offset;				
						else
							pos.z = startPosition.z + offset;
						hardValue = Mathf.Lerp(hardValue, 100, Time.deltaTime);
						
						// On every third press, spawns Gotas unless one exists. Instantiate names
						// it "Gotas(Clone)" plus spiderNumber, which is the name Find matches, so
						// each spider has at most one at a time.
						if(pataleos % 3 == 0 && GameObject.Find("/Gotas(Clone)" + spiderNumber) == null) {
							Vector3 pGotas = new Vector3(transform.position.x - 0.2f, transform.position.y + 0.1f, transform.position.z);
							GameObject gotas = Instantiate(Resources.Load("Prefabs/Gotas"), pGotas, Quaternion.LookRotation(-Vector3.up, Vector3.forward)) as GameObject;
							gotas.name = gotas.name + spiderNumber;
						}
					} else {
						hardValue = Mathf.Lerp(hardValue, 0, Time.deltaTime);					
						pos = startPosition;
					}
				} else if (takenObject.name.StartsWith("bom")) {
					hardValue = Mathf.Lerp(hardValue, 100, Time.deltaTime * 5);
					pataleos = 0;
					velSubidaMultiplicador = 0.5f;
					
					// After 0.75 s Gotas spawns if absent. While one exists, the else branch
					// checks the timeout: 5 s, or 8 s on level 23. Then it releases and returns to
					// Idle after 2 s.
					if(Time.time - takenTime > 0.75f && GameObject.Find("/Gotas(Clone)" + spiderNumber) == null) {
						Vector3 pGotas = new Vector3(transform.position.x - 0.2f, transform.position.y + 0.1f, transform.position.z);
						GameObject gotas = Instantiate(Resources.Load("Prefabs/Gotas"), pGotas, Quaternion.LookRotation(-Vector3.up, Vector3.forward)) as GameObject;
						gotas.name = gotas.name + spiderNumber;
					}
					
					else if (Time.time - takenTime > (mainScript.level != 23 ? 5.0f : 8f)) {
						state = SpiderState.Waiting;
						Invoke("Idle", 2.0f);				
						animation.CrossFade(locatedAnimation.name);
						if(takenObject != null) takenObject.SendMessage("UnTakeBySpider");
						takenObject = null;
						centrada = false;
						return;
					}
				}
				
				happyValue = Mathf.Lerp(happyValue, 0, Time.deltaTime * 10);
				ohValue = Mathf.Lerp(ohValue, 0, Time.deltaTime * 10);

				animation.CrossFade(takingAnimation.name);
				
				// Rises only with pataleos at 0. A "con" grab in TakingHard has at least one press
				// counted, so it holds its height.
				if(Mathf.Abs(transform.position.y - startPosition.y) > 0.05f && pataleos == 0)
					velY = Mathf.Clamp(Mathf.Lerp(velY, velSubida, Time.deltaTime * velSubidaMultiplicador), 0.75f, 1.5f);
				else
					velY = 0;
				
				// Eases z to pos.z ten times faster than the other states, so the shake is
				// visible.
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y, 
				                                 Mathf.Lerp(transform.position.z, pos.z, Time.deltaTime * 10));
				
				transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,
				                                    transform.rotation.eulerAngles.y,
				                                    Mathf.Lerp(transform.rotation.eulerAngles.z, transform.rotation.eulerAngles.z <= 350 ? 0 : 359.99f, Time.deltaTime * 5));				
				
				break;				
				
			// Idle plays the random expression, recentres or sways, and casts for targets.
			case SpiderState.Idle:
				// Starts a new expression once none is active and nextShape has passed; nothing
				// else is animated on that frame.
				if(shapeAleatorio == 0 && nextShape < Time.time) {
					startShapeAleatorio();
				} else if(Time.time <= shapeStartTime + shapeDuration/4) {
					switch (shapeAleatorio) {
						case 1: ojoIzqValue = ((Time.time - shapeStartTime)/(shapeDuration/4)) * 100; ojoDerValue = 0; pinzasValue = 0; break;
						case 2: ojoIzqValue = 0; ojoDerValue = ((Time.time - shapeStartTime)/(shapeDuration/4)) * 100; pinzasValue = 0; break;
						case 3: ojoIzqValue = 0; ojoDerValue = 0; pinzasValue = ((Time.time - shapeStartTime)/(shapeDuration/4)) * 100; break;
					}
				} else if(Time.time <= shapeStartTime + shapeDuration * 0.75f) {
					switch (shapeAleatorio) {
						case 1: ojoIzqValue = 100; ojoDerValue = 0; pinzasValue = 0; break;
						case 2: ojoIzqValue = 0; ojoDerValue = 100; pinzasValue = 0; break;
						case 3: ojoIzqValue = 0; ojoDerValue = 0; pinzasValue = 100; break;
					}
				} else if(Time.time <= shapeStartTime + shapeDuration) {
					switch (shapeAleatorio) {
						// Falling quarter. With duration 2, 1.75 s in gives 100 − (0.25/0.5)×100 =
						// 50.
						case 1: ojoIzqValue = 100-((Time.time - shapeStartTime - shapeDuration * 0.75f)/(shapeDuration/4)) * 100; ojoDerValue = 0; pinzasValue = 0; break;
						case 2: ojoIzqValue = 0; ojoDerValue = 100-((Time.time - shapeStartTime - shapeDuration * 0.75f)/(shapeDuration/4)) * 100; pinzasValue = 0; break;
						case 3: ojoIzqValue = 0; ojoDerValue = 0; pinzasValue = 100-((Time.time - shapeStartTime - shapeDuration * 0.75f)/(shapeDuration/4)) * 100; break;
					}
				} else {
					// When the expression ends, it clears it and schedules the next one 1–3 s
					// later.
					if(shapeAleatorio > 0) {
						shapeAleatorio = 0;
						nextShape = Time.time + Random.Range(1.0f,3.0f);
					}
					ojoIzqValue = 0; ojoDerValue = 0; pinzasValue = 0;
				}
						
				animation.CrossFade(idleAnimation.name);
				
				happyValue = Mathf.Lerp(happyValue, 0, Time.deltaTime * 10);
				ohValue = Mathf.Lerp(ohValue, 0, Time.deltaTime * 10);
				hardValue = Mathf.Lerp(hardValue, 0, Time.deltaTime * 10);
				
				// Recentres whenever the spider is off its start y or not yet centred; otherwise
				// it sways.
				if(Mathf.Abs(transform.position.y - startPosition.y) > 0.05f || !centrada) {
					if(Mathf.Abs(transform.position.y - startPosition.y) <= 0.05f)
						velY = 0;
					else
						velY = Mathf.Clamp(Mathf.Lerp(velY, velSubida, Time.deltaTime), 0.75f, 1.5f);
					
					transform.position = new Vector3(transform.position.x, 
					                                 transform.position.y, 
					                                 Mathf.Lerp(transform.position.z, startPosition.z, Time.deltaTime));
					
					transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,
					                                    transform.rotation.eulerAngles.y,
					                                    Mathf.Lerp(transform.rotation.eulerAngles.z, transform.rotation.eulerAngles.z <= 350 ? 0 : 359.99f, Time.deltaTime * 5));
					
					// Centred once near start z with the tilt within 0.15 degrees of upright.
					if(Mathf.Abs(transform.position.z - startPosition.z) < 0.15f && 
					   (transform.rotation.eulerAngles.z > 359.85f || transform.rotation.eulerAngles.z < 0.15f)) {
						centrada = true;
						timeStamp = Time.time;
					}
				} else {
					velY = 0;
					// Sway of ±0.75 in z and ±5 degrees of tilt around the start pose, with the
					// sine taken from timeStamp.
					transform.position = new Vector3(transform.position.x, 
					                                 transform.position.y, 
					                                 startPosition.z + Mathf.Sin(Time.time - timeStamp) * 0.75f );
					
					transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,
					                                    transform.rotation.eulerAngles.y,
					                                    startRotation.z + Mathf.Sin(Time.time - timeStamp) * 5 );
				}
				
				// p2 casts only 0.25 down from the current position, to grab. p1 casts 20 down
				// from the start position, to detect. Both are shifted +2 in x.
				RaycastHit hit = new RaycastHit();
				Vector3 p1 = new Vector3(startPosition.x + 2, startPosition.y + 0.5f, startPosition.z);
				Vector3 p2 = new Vector3(transform.position.x + 2, transform.position.y + 0.5f, transform.position.z);
				
				if (debug) Debug.DrawRay(p1, -Vector3.up * 5, Color.red, 5);
				
				// A "con" hit is taken through Rabbit into Taking. A "bom" hit is taken through
				// Bomba straight into TakingHard. Hits with other names change nothing.
				if(Physics.SphereCast(p2, radius, -Vector3.up, out hit, 0.25f, layerMask)) {	
					if(hit.transform.gameObject.name.StartsWith("con")) {
						state = SpiderState.Taking;
						
						(hit.transform.gameObject.GetComponent(typeof(Rabbit)) as Rabbit).TakeBySpider(transform.gameObject);
						takenObject = hit.transform.gameObject;
						takenTime = Time.time;
					} else if (hit.transform.gameObject.name.StartsWith("bom")) {
						state = SpiderState.TakingHard;
						
						(hit.transform.gameObject.GetComponent(typeof(Bomba)) as Bomba).TakeBySpider(transform.gameObject);
						takenObject = hit.transform.gameObject;
						takenTime = Time.time;
					}
				} else if (Physics.SphereCast(p1, radius, -Vector3.up, out hit, 20.0f, layerMask)) {
					state = SpiderState.Located;
					centrada = false;
					timeLocated = Time.time;
				}
				
				break;
				
			// Drop toward a detected object with an open-mouth expression.
			case SpiderState.Located:
				shapeAleatorio = 0;
				ojoIzqValue = 0;
				ojoDerValue = 0;
				pinzasValue = 0;
				
				animation.CrossFade(locatedAnimation.name);

				ohValue = Mathf.Lerp(ohValue, 100, Time.deltaTime * 5);
				
				happyValue = Mathf.Lerp(happyValue, 0, Time.deltaTime * 10);
				hardValue = Mathf.Lerp(hardValue, 0, Time.deltaTime * 10);

				// For the first second the lerp factor is the elapsed time, so velY reaches
				// velBajada at 1 s and then keeps that value.
				var diff = Time.time - timeLocated;
				
				if(diff <= 1.0f)
					velY = Mathf.Lerp(velY, velBajada, diff);				
				
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y, 
				                                 Mathf.Lerp(transform.position.z, startPosition.z, Time.deltaTime));
				
				transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,
				                                    transform.rotation.eulerAngles.y,
				                                    Mathf.Lerp(transform.rotation.eulerAngles.z, transform.rotation.eulerAngles.z <= 350 ? 0 : 359.99f, Time.deltaTime * 5));	
				
				// This detect cast starts at the start y without the +0.5 lift used in Idle.
				p1 = new Vector3(startPosition.x + 2, startPosition.y, startPosition.z);
				p2 = new Vector3(transform.position.x + 2, transform.position.y + 0.5f, transform.position.z);
				
				if (debug) Debug.DrawRay(p2, -Vector3.up * 0.1f, Color.blue, 5);				
				
				// Returns to Idle when the drop reaches alturaMinima or nothing remains below. The
				// grab check below runs afterwards and can still override this.
				if(transform.position.y <= alturaMinima || !Physics.SphereCast(p1, radius, -Vector3.up, out hit, 20.0f, layerMask))
					state = SpiderState.Idle;
				
				// Grab check from the current position, as in Idle.
				if(Physics.SphereCast(p2, radius, -Vector3.up, out hit, 0.25f, layerMask)) {
					if(hit.transform.gameObject.name.StartsWith("con")) {
						state = SpiderState.Taking;
						
						(hit.transform.gameObject.GetComponent(typeof(Rabbit)) as Rabbit).TakeBySpider(transform.gameObject);
						takenObject = hit.transform.gameObject;
						takenTime = Time.time;
					} else if (hit.transform.gameObject.name.StartsWith("bom")) {
						state = SpiderState.TakingHard;
						
						(hit.transform.gameObject.GetComponent(typeof(Bomba)) as Bomba).TakeBySpider(transform.gameObject);
						takenObject = hit.transform.gameObject;
						takenTime = Time.time;
					}
				}
				
				break;
		}
		
		// Runs once on defeat after an explosion point exists. It clears blend shapes 0–4, sets
		// shape 5 to 100 and moves the spider to layer 19. It frees physics and flings the spider
		// away in z from the explosion, and hides the line.
		if(!isNegro && mainScript.derrota && mainScript.explosion != Vector3.zero) {
			isNegro = true;
			shapeKeys.SetBlendShapeWeight(0, 0);
			shapeKeys.SetBlendShapeWeight(1, 0);
			shapeKeys.SetBlendShapeWeight(2, 0);
			shapeKeys.SetBlendShapeWeight(3, 0);
			shapeKeys.SetBlendShapeWeight(4, 0);
			shapeKeys.SetBlendShapeWeight(5, 100.0f);

			gameObject.transform.gameObject.layer = 19;
			rigidbody.constraints = RigidbodyConstraints.None;
			var explosion = mainScript.GetExplosion();
			// The explosion lies at larger z, so the spider flies toward smaller z, and the other
			// way round.
			if(explosion.z > transform.position.z)
				transform.rigidbody.velocity = new Vector3(-10, 0, -5);
			else
				transform.rigidbody.velocity = new Vector3(-10, 0, 5);
			rigidbody.angularVelocity = new Vector3(10, 20, 10);
			rigidbody.useGravity = true;
			animation.CrossFade(locatedAnimation.name);
			line.SetWidth(0, 0);
			
		}
		
		// On layer 19, physics owns the motion and the weights set above are kept.
		if(transform.gameObject.layer == 19) return;
		
		// The only place velY moves y; the states only choose its value.
		transform.position = new Vector3(transform.position.x, transform.position.y + velY * Time.deltaTime, transform.position.z);
		
		// Weight indices: 0 hard, 1 happy, 2 ojoIzq, 3 ojoDer, 4 pinzas, 5 oh.
		shapeKeys.SetBlendShapeWeight(0, hardValue);
		shapeKeys.SetBlendShapeWeight(1, happyValue);
		shapeKeys.SetBlendShapeWeight(2, ojoIzqValue);
		shapeKeys.SetBlendShapeWeight(3, ojoDerValue);
		shapeKeys.SetBlendShapeWeight(4, pinzasValue);
		shapeKeys.SetBlendShapeWeight(5, ohValue);		
	}
}
