/*
 * Controls a bomb object: it picks which side it faces at level start and freezes for a while on
 * some levels. It also reacts to ground contacts with a puff and a hit sound, follows a Rabbit
 * standing on it, and blinks or grows as its joint count falls. A Penguin can lift and carry it
 * while a prediction line shows the throw, a spider can pull it up, and it can be fired or
 * exploded. Update drives all of this each frame from flags set by the public calls. A pickup must
 * run Take, then Update calls Cogiendo until the lift ends, then it is carried; UnTake or
 * FireProjectile release it. Apagada switches the face to its final state, and Explode spawns the
 * blast and deactivates the object.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// A MonoBehaviour whose public methods are called by Penguin, Spider, MainScript and
/// PredictionLine objects. Blend shape 0 is a speed stretch, 1 fades in after Apagada, 2 follows
/// the reported length, and 3 and 4 are the eye looks.
/// </summary>
[Serializable]
public class Bomba : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Scales the forward throw speed (20 × distance) when targetPoint is false; every aiming
    /// routine clamps it to 0.25..1.5.
    /// </summary>
    public float distance;
    /// <summary>
    /// Set to this object's own transform in Awake, so throws and the prediction line start from
    /// the bomb's position.
    /// </summary>
    private UnityEngine.Transform spawnTarget;
    /// <summary>
    /// Created once by InitLinea from a prefab and not parented to the bomb, so OnDestroy removes
    /// it separately. It is hidden by setting its width to zero, not by disabling it.
    /// </summary>
    private UnityEngine.LineRenderer predictionLine;
    /// <summary>
    /// Chooses the sign of the horizontal reach in GetMousePosition: true aims toward negative z,
    /// false toward positive z.
    /// </summary>
    public bool right;
    public bool enablePrediction;
    /// <summary>
    /// When true, the launch velocity is solved to reach the point from GetMousePosition; otherwise
    /// it comes from horizontalOffset and distance.
    /// </summary>
    private bool targetPoint;
    public UnityEngine.Material negro;
    public UnityEngine.Material detallesNegro;
    public UnityEngine.Material rojo;
    public UnityEngine.Material detallesRojo;
    public UnityEngine.AudioClip hit1Sound;
    public UnityEngine.AudioClip hit2Sound;
    public UnityEngine.AudioClip hit3Sound;
    /// <summary>
    /// Degrees of turn about the world up axis for the non-target throw, clamped to -45..35.
    /// </summary>
    public float horizontalOffset;
    /// <summary>
    /// Kept in 0.1..10 and the source of lob (verticalOffset / 10 + 0.25). It is also the height of
    /// the aim point above the start.
    /// </summary>
    public float verticalOffset;
    /// <summary>
    /// Flight time in seconds used by GetTrajectoryVelocity. It is always rebuilt from
    /// verticalOffset, so in practice it lies in 0.26..1.25.
    /// </summary>
    public float lob;
    public UnityEngine.Vector3 startingVelocity;
    public UnityEngine.LayerMask groundLayerMask;
    public UnityEngine.LayerMask collisionLayerMask;
    /// <summary>
    /// Pickup phases: isTaking runs from Take until the lift ends, then isTaken holds while
    /// carried. UnTake clears both.
    /// </summary>
    public bool isTaking;
    public bool isTaken;
    /// <summary>
    /// Becomes true once timeToStart has passed after Take, switching Update from following the
    /// penguin's rise to calling Cogiendo.
    /// </summary>
    private bool tstarted;
    private UnityEngine.Vector3 target;
    private UnityEngine.Quaternion targetRot;
    /// <summary>
    /// Shared start time: Take and the pickup delay use it, and TakeBySpider resets it as the base
    /// of the spider pull.
    /// </summary>
    private float startTime;
    private float startTimeShapeKeys;
    private float startTimeTrajectory;
    /// <summary>
    /// Seconds over which the spider pull reaches its target; the lerp fraction is elapsed /
    /// journeyTime.
    /// </summary>
    private float journeyTime;
    /// <summary>
    /// Delay after Take before the lift animation begins to move the bomb toward the hands.
    /// </summary>
    private float timeToStart;
    private UnityEngine.Transform penguin;
    public UnityEngine.GameObject rabbit;
    private float startBajoConejo;
    /// <summary>
    /// Fetched in Awake; every face and eye effect writes blend shape weights 0..4 on it.
    /// </summary>
    public UnityEngine.SkinnedMeshRenderer shapekeys;
    private float animStep;
    private float lineWidth;
    /// <summary>
    /// Blend shape 0 weight captured by Apagada, faded to zero over the next half second.
    /// </summary>
    private float caraOhBlend;
    /// <summary>
    /// 1000 means no effect. Below 5 the bomb blinks; below 4 it grows once 3.3 s have passed since
    /// timeEngorde.
    /// </summary>
    private int currentJoints;
    private float currentLength;
    /// <summary>
    /// The face weight currently shown on shape 2; it eases down toward nextFace.
    /// </summary>
    private float currentFace;
    private float nextFace;
    /// <summary>
    /// A negative value marks the first face update after Init, so the face jumps straight to
    /// nextFace instead of easing.
    /// </summary>
    private float timeLastFace;
    private float duracionParpadeo;
    private float startParpadeo;
    /// <summary>
    /// Set only when joints drop from above 3 to exactly 3; it times the faster blink and the
    /// growth delay.
    /// </summary>
    private float timeEngorde;
    private bool parpadeando;
    /// <summary>
    /// Penguin height at the last frame, used to carry the bomb up with the penguin during the
    /// pickup delay.
    /// </summary>
    private float py;
    /// <summary>
    /// One latch per sphere cast direction (down, up, back, front). A contact counts as new only
    /// while its latch is false.
    /// </summary>
    private bool onGround1;
    private bool onGround2;
    private bool onGround3;
    private bool onGround4;
    private MainScript mainScript;
    private UnityEngine.GameObject mecha;
    private bool apagada;
    private bool lookRight;
    private float lookValue;
    private float timeStartEyes;
    /// <summary>
    /// While true and not kinematic, Update zeroes the z velocity and all spin each frame; go()
    /// clears it.
    /// </summary>
    private bool bombaFija;
    /// <summary>
    /// Level id given to InitRight or InitLeft. It selects the freeze delay in Init and the special
    /// rules for levels 22 and 25 in Update.
    /// </summary>
    private int idCurrentLevel;
    private bool debug;
    private UnityEngine.GameObject spider;
    private float mainVolume;
    /// <summary>
    /// True while a Rabbit is detected just above the bomb; it makes OnBomb fire once on entry.
    /// </summary>
    private bool bajoConejo;

    /// <summary>
    /// Field defaults; Init resets most of them again each time the bomb is set up.
    /// </summary>
    public Bomba()
    {
        this.distance = 1f;
        this.right = true;
        this.enablePrediction = true;
        this.targetPoint = true;
        this.verticalOffset = 5f;
        this.lob = 1.375f;
        this.journeyTime = 0.7f;
        this.timeToStart = 0.335f;
        this.lineWidth = 0.3f;
        this.currentJoints = 1000;
        this.currentLength = 1000f;
        this.currentFace = 100f;
        this.nextFace = 100f;
        this.mainVolume = 1f;
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so the next look starts 3, 4 or 5 seconds from
    /// now. A roll of 0..99 picks right 51 times in 100.
    /// </summary>
    public virtual void setNextEye()
    {
        float delay = UnityEngine.Random.Range(3, 6);
        timeStartEyes = UnityEngine.Time.time + delay;
        float roll = UnityEngine.Random.Range(0, 100);
        lookRight = (roll <= 50f);
    }

    /// <summary>
    /// Pins the bomb against rolling sideways; Update enforces it each frame until BombaRueda or go
    /// clears it.
    /// </summary>
    public virtual void BombaFija()
    {
        bombaFija = true;
    }

    public virtual void BombaRueda()
    {
        bombaFija = false;
    }

    public virtual bool IsApagada()
    {
        return apagada;
    }

    public virtual bool IsTaken()
    {
        return isTaken;
    }

    /// <summary>
    /// Faces the bomb with its forward along world up and its up along +x, then turns it 35° about
    /// world up. The level is stored before Init because Init reads it to choose the freeze.
    /// </summary>
    public virtual void InitRight(int level)
    {
        transform.rotation = UnityEngine.Quaternion.identity;
        transform.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.up, UnityEngine.Vector3.right);
        transform.RotateAround(transform.position, UnityEngine.Vector3.up, 35f);
        right = true;
        idCurrentLevel = level;
        Init();
    }

    /// <summary>
    /// Mirror of InitRight: its up is along -x and it turns -35°, with right set false.
    /// </summary>
    public virtual void InitLeft(int level)
    {
        transform.rotation = UnityEngine.Quaternion.identity;
        transform.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.up, -UnityEngine.Vector3.right);
        transform.RotateAround(transform.position, UnityEngine.Vector3.up, -35f);
        right = false;
        idCurrentLevel = level;
        Init();
    }

    /// <summary>
    /// A previous mecha object gets a "Kill" message before the new one replaces it, so only the
    /// latest is kept.
    /// </summary>
    public virtual void SetMecha(UnityEngine.GameObject m)
    {
        if (mecha)
        {
            mecha.SendMessage("Kill");
        }
        mecha = m;
    }

    /// <summary>
    /// Passes "go" on to the attached mecha and releases the BombaFija pin.
    /// </summary>
    public virtual void go()
    {
        if (mecha)
        {
            mecha.SendMessage("go");
        }
        bombaFija = false;
    }

    /// <summary>
    /// Update sees spider set and pulls the bomb up toward it from this start time, parenting it
    /// once close.
    /// </summary>
    public virtual void TakeBySpider(UnityEngine.GameObject s)
    {
        spider = s;
        startTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// Undoes the spider pull: back to layer 10, physics on, detached from any parent.
    /// </summary>
    public virtual void UnTakeBySpider()
    {
        spider = null;
        transform.gameObject.layer = 10;
        transform.rigidbody.isKinematic = false;
        transform.parent = null;
    }

    /// <summary>
    /// The prediction line is only made here when the collider is enabled; otherwise Init creates
    /// it later. Prediction stays off until a pickup completes.
    /// </summary>
    public virtual void Awake()
    {
        shapekeys = (UnityEngine.SkinnedMeshRenderer)GetComponent(typeof(UnityEngine.SkinnedMeshRenderer));
        if (!shapekeys)
        {
            UnityEngine.Debug.Log("Component MorphMaster Failed");
        }
        if (collider.enabled)
        {
            InitLinea();
        }
        enablePrediction = false;
        spawnTarget = transform;
    }

    /// <summary>
    /// Creates the line only once. It gives the line's PredictionLine component this bomb and
    /// starts with prediction disabled.
    /// </summary>
    public virtual void InitLinea()
    {
        if (!predictionLine)
        {
            UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/PredictionLine"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward, UnityEngine.Vector3.up));
            predictionLine = (gameObject.GetComponent(typeof(UnityEngine.LineRenderer)) as UnityEngine.LineRenderer);
            ((PredictionLine)predictionLine.gameObject.GetComponent(typeof(PredictionLine))).SetBomba(this.gameObject);
            disableTrajectory();
        }
    }

    /// <summary>
    /// Resets the bomb for a new run. The FX volume preference is read on a 0..100 scale and
    /// divided by 100, so 80 gives 0.8. UnTake runs before the velocities are zeroed so the body is
    /// already non-kinematic and detached.
    /// </summary>
    public virtual void Init()
    {
        mainVolume = (UnityEngine.PlayerPrefs.GetFloat("FXVolume") / 100f);
        spider = null;
        transform.localScale = new UnityEngine.Vector3(0.4f, 0.4f, 0.4f);
        transform.gameObject.layer = 10;
        apagada = false;
        parpadeando = false;
        bajoConejo = false;
        // Blend shapes start neutral except shape 2 (the face) at full weight.
        shapekeys.SetBlendShapeWeight(0, 0f);
        shapekeys.SetBlendShapeWeight(1, 0f);
        shapekeys.SetBlendShapeWeight(2, 100f);
        shapekeys.SetBlendShapeWeight(3, 0f);
        shapekeys.SetBlendShapeWeight(4, 0f);
        UnTake();
        transform.rigidbody.velocity = UnityEngine.Vector3.zero;
        transform.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
        rigidbody.isKinematic = false;
        mainScript = MainScript.Instance();
        InitLinea();
        predictionLine.SetWidth(lineWidth, lineWidth);
        tstarted = false;
        horizontalOffset = 0f;
        verticalOffset = 5f;
        lob = 1.375f;
        // Applying the red pair and then the black pair leaves the bomb black.
        ponerNaranja();
        ponerNegro();
        currentJoints = 1000;
        currentLength = 1000f;
        currentFace = 100f;
        nextFace = 100f;
        timeLastFace = -1f;
        // The first glance uses a float range, so it comes 2..6 s after Init with a 41 in 100
        // chance of looking right; later glances use setNextEye.
        timeStartEyes = UnityEngine.Time.time + UnityEngine.Random.Range(2f, 6f);
        lookValue = 0f;
        lookRight = (UnityEngine.Random.Range(0, 100) <= 40f);
        (transform.collider as UnityEngine.SphereCollider).radius = 2.7f;
        // Listed levels start the bomb kinematic and call despertar later: 1.25 s, 2 s or 3 s
        // depending on the level. On level 27 only objects named bomba3 or bomba4 are frozen.
        if (idCurrentLevel == 4 || idCurrentLevel == 16 || idCurrentLevel == 9 || idCurrentLevel == 18)
        {
            UnityEngine.Debug.Log("Congelando...");
            rigidbody.isKinematic = true;
            Invoke("despertar", 1.25f);
        }
        else if (idCurrentLevel == 14 || idCurrentLevel == 7 || idCurrentLevel == 10 || idCurrentLevel == 6)
        {
            UnityEngine.Debug.Log("Congelando...");
            rigidbody.isKinematic = true;
            Invoke("despertar", 2f);
        }
        else if (idCurrentLevel == 27)
        {
            if (gameObject.name == "bomba3" || gameObject.name == "bomba4")
            {
                UnityEngine.Debug.Log("Congelando...");
                rigidbody.isKinematic = true;
                Invoke("despertar", 1.25f);
            }
        }
        else if (idCurrentLevel == 21)
        {
            UnityEngine.Debug.Log("Congelando...");
            rigidbody.isKinematic = true;
            Invoke("despertar", 3f);
        }
    }

    public virtual void despertar()
    {
        UnityEngine.Debug.Log("Descongelando...");
        rigidbody.isKinematic = false;
    }

    /// <summary>
    /// The growth timer only restarts on the step from above 3 down to exactly 3; other changes
    /// just store the count.
    /// </summary>
    public virtual void setCurrentJoints(int joints)
    {
        if (joints == 3 && currentJoints > 3)
        {
            timeEngorde = UnityEngine.Time.time;
        }
        currentJoints = joints;
    }

    /// <summary>
    /// Maps the length to the face weight: (length - 33) × 1.5, clamped to 0..100. For example 60
    /// gives 40.5, 100 gives 100 after clamping, and anything at or below 33 gives 0.
    /// </summary>
    public virtual void setCurrentLength(float length)
    {
        currentLength = length;
        nextFace = (currentLength - 33f) * 1.5f;
        nextFace = UnityEngine.Mathf.Clamp(nextFace, 0f, 100f);
        // Takes the text after the first five characters of the object name as its number, so
        // "bomba3" gives 3. Convert.ToInt32 throws if that text is not an integer.
        int bombNumber = Convert.ToInt32(gameObject.name.Substring(5));
        mainScript.SetBombaLength(new UnityEngine.Vector2(bombNumber, length));
    }

    /// <summary>
    /// renderer.materials returns a copy of the array, so it is edited and assigned back. Slot 0
    /// takes the detail material and slot 1 the body.
    /// </summary>
    public virtual void ponerNaranja()
    {
        UnityEngine.Material[] materials = renderer.materials;
        materials[0] = detallesRojo;
        materials[1] = rojo;
        renderer.materials = materials;
    }

    public virtual void ponerNegro()
    {
        UnityEngine.Material[] materials = renderer.materials;
        materials[0] = detallesNegro;
        materials[1] = negro;
        renderer.materials = materials;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Objects parented to "Pool" are skipped entirely, including the trajectory update.
    /// </summary>
    public virtual void Update()
    {
        if (transform.parent && transform.parent.name == "Pool")
        {
            return;
        }
        if (bombaFija && !rigidbody.isKinematic)
        {
            rigidbody.velocity = new UnityEngine.Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0f);
            rigidbody.angularVelocity = UnityEngine.Vector3.zero;
        }
        UnityEngine.RaycastHit downHit = default(UnityEngine.RaycastHit);
        UnityEngine.RaycastHit upHit = default(UnityEngine.RaycastHit);
        UnityEngine.RaycastHit backHit = default(UnityEngine.RaycastHit);
        UnityEngine.RaycastHit frontHit = default(UnityEngine.RaycastHit);
        UnityEngine.RaycastHit rabbitHit = default(UnityEngine.RaycastHit);
        UnityEngine.Vector3 origin = transform.position;
        // Four sphere casts, radius 1 and length 0.56, test for ground below, above, behind (-z)
        // and in front (+z).
        bool groundDown = UnityEngine.Physics.SphereCast(origin, 1f, -UnityEngine.Vector3.up, out downHit, 0.56f, groundLayerMask);
        bool groundUp = UnityEngine.Physics.SphereCast(origin, 1f, UnityEngine.Vector3.up, out upHit, 0.56f, groundLayerMask);
        bool groundBack = UnityEngine.Physics.SphereCast(origin, 1f, -UnityEngine.Vector3.forward, out backHit, 0.56f, groundLayerMask);
        bool groundFront = UnityEngine.Physics.SphereCast(origin, 1f, UnityEngine.Vector3.forward, out frontHit, 0.56f, groundLayerMask);
        // Mask 2048 selects layer 11 only; a hit counts as a rabbit only if its object has a
        // Rabbit component.
        bool rabbitAbove = UnityEngine.Physics.SphereCast(origin, 0.65f, UnityEngine.Vector3.up, out rabbitHit, 1f, 2048);
        if (rabbitAbove && rabbitHit.transform.gameObject.GetComponent(typeof(Rabbit)) != null)
        {
            rabbit = rabbitHit.transform.gameObject;
            // OnBomb is sent only on the first frame under the rabbit. Leaving sends NotOnBomb and
            // clears the reference.
            if (!bajoConejo)
            {
                startBajoConejo = UnityEngine.Time.time;
                bajoConejo = true;
                ((Rabbit)rabbit.GetComponent(typeof(Rabbit))).OnBomb();
            }
        }
        else
        {
            if (rabbit)
            {
                ((Rabbit)rabbit.GetComponent(typeof(Rabbit))).NotOnBomb();
            }
            rabbit = null;
            bajoConejo = false;
        }
        bool newContact = false;
        // On level 25, ground both below and above crushes the bomb unless either hit object is
        // named "Plomo". Explode deactivates the object, but the rest of this frame still runs.
        if (idCurrentLevel == 25)
        {
            if (groundDown && groundUp && downHit.collider.gameObject.name != "Plomo" && upHit.collider.gameObject.name != "Plomo")
            {
                Explode();
            }
        }
        // A direction whose latch is already set does not trigger again, so a resting bomb plays
        // no repeated sounds.
        if (groundDown && !onGround1)
        {
            onGround1 = true;
            newContact = true;
        }
        if (groundUp && !onGround2)
        {
            onGround2 = true;
            newContact = true;
        }
        if (groundBack && !onGround3)
        {
            onGround3 = true;
            newContact = true;
        }
        if (groundFront && !onGround4)
        {
            onGround4 = true;
            newContact = true;
        }
        if (newContact)
        {
            // On level 22, while carried, touching an object named "Paloma" makes the penguin and
            // the bomb both let go.
            if (isTaken && idCurrentLevel == 22 && ((downHit.collider && downHit.collider.gameObject.name == "Paloma") || (upHit.collider && upHit.collider.gameObject.name == "Paloma") || (backHit.collider && backHit.collider.gameObject.name == "Paloma") || (frontHit.collider && frontHit.collider.gameObject.name == "Paloma")))
            {
                ((Penguin)penguin.GetComponent(typeof(Penguin))).UnTake();
                UnTake();
            }
            else if (!isTaken)
            {
                UnityEngine.Vector3 puffPosition = new UnityEngine.Vector3(transform.position.x, transform.position.y - 1f, transform.position.z);
                UnityEngine.GameObject puff = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Puff"), puffPosition, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.right, UnityEngine.Vector3.up));
                puff.SetActive(true);
                // Integer Random.Range gives 0..29: 0..10 plays hit 1 (11 values), 11..20 hit 2
                // (10), and 21..29 hit 3 (9).
                int roll = UnityEngine.Random.Range(0, 30);
                int hitSoundNumber = 0;
                if (roll <= 10f)
                {
                    hitSoundNumber = 1;
                }
                else if (roll <= 20f)
                {
                    hitSoundNumber = 2;
                }
                else
                {
                    hitSoundNumber = 3;
                }
                if (hitSoundNumber == 1)
                {
                    audio.PlayOneShot(hit1Sound, 0.6f * mainVolume);
                }
                else if (hitSoundNumber == 2)
                {
                    audio.PlayOneShot(hit2Sound, 0.6f * mainVolume);
                }
                else
                {
                    audio.PlayOneShot(hit3Sound, 0.6f * mainVolume);
                }
            }
        }
        else
        {
            // Latches clear only on frames with no new contact, so a direction that leaves in the
            // same frame another starts stays latched one frame longer.
            if (!groundDown)
            {
                onGround1 = false;
            }
            if (!groundUp)
            {
                onGround2 = false;
            }
            if (!groundBack)
            {
                onGround3 = false;
            }
            if (!groundFront)
            {
                onGround4 = false;
            }
        }
        bool groundBelow = false;
        if (bajoConejo)
        {
            groundBelow = UnityEngine.Physics.Raycast(transform.position, -UnityEngine.Vector3.up, 1.5f, groundLayerMask);
        }
        // With a rabbit on top and ground within 1.5 below, the bomb copies the rabbit's z
        // velocity. It spins about x at that same rate.
        if (bajoConejo && rabbit && groundBelow)
        {
            rigidbody.velocity = new UnityEngine.Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rabbit.rigidbody.velocity.z);
            rigidbody.angularVelocity = new UnityEngine.Vector3(rigidbody.velocity.z, rigidbody.angularVelocity.y, rigidbody.angularVelocity.z);
            if (!((Rabbit)rabbit.GetComponent(typeof(Rabbit))).IsOnBomb())
            {
                ((Rabbit)rabbit.GetComponent(typeof(Rabbit))).OnBomb();
            }
            float gap = transform.position.z - rabbit.transform.position.z;
            // The z correction is capped at 2 units per second. For example, a 0.5 gap at
            // deltaTime 0.02 moves 0.04 this frame, and within 0.1 it snaps to the rabbit's z.
            float maxStep = UnityEngine.Time.deltaTime * 2f;
            if (gap > 0.1f)
            {
                transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, transform.position.z - ((maxStep <= UnityEngine.Mathf.Abs(gap)) ? maxStep : UnityEngine.Mathf.Abs(gap)));
            }
            else if (gap < -0.1f)
            {
                transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, transform.position.z + ((maxStep <= UnityEngine.Mathf.Abs(gap)) ? maxStep : UnityEngine.Mathf.Abs(gap)));
            }
            else
            {
                transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, rabbit.transform.position.z);
            }
            // Bomb, rabbit and level are moved to layer 19 for the overlap test, so it counts them
            // by whether collisionLayerMask includes layer 19. The original layers are restored
            // right after.
            int bombLayer = transform.gameObject.layer;
            int rabbitLayer = rabbit.layer;
            int levelLayer = mainScript.GetGameLevel().layer;
            transform.gameObject.layer = 19;
            rabbit.layer = 19;
            mainScript.GetGameLevel().layer = 19;
            if (UnityEngine.Physics.CheckSphere(transform.position, 1.1f, collisionLayerMask))
            {
                // On overlap, it casts 1.5 in the direction of z motion and places the bomb 2.1
                // from the hit object's transform, not from the hit point.
                if (rigidbody.velocity.z < 0)
                {
                    if (UnityEngine.Physics.Raycast(transform.position, -UnityEngine.Vector3.forward, out backHit, 1.5f, collisionLayerMask))
                    {
                        transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, backHit.transform.position.z + 2.1f);
                    }
                }
                else if (UnityEngine.Physics.Raycast(transform.position, UnityEngine.Vector3.forward, out backHit, 1.5f, collisionLayerMask))
                {
                    transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, backHit.transform.position.z - 2.1f);
                }
            }
            transform.gameObject.layer = bombLayer;
            rabbit.layer = rabbitLayer;
            mainScript.GetGameLevel().layer = levelLayer;
        }
        if (!apagada)
        {
            // Each glance ramps from 0 to 100 over 0.15 s, holds until 1.35 s, and ramps back to 0
            // by 1.5 s; then the next one is scheduled. At 0.075 s the weight is 50.
            if (UnityEngine.Time.time > timeStartEyes)
            {
                if (UnityEngine.Time.time - timeStartEyes <= 0.15f)
                {
                    lookValue = (UnityEngine.Time.time - timeStartEyes) / 0.15f * 100f;
                }
                else if (UnityEngine.Time.time - timeStartEyes <= 1.35f)
                {
                    lookValue = 100f;
                }
                else if (UnityEngine.Time.time - timeStartEyes <= 1.5f)
                {
                    lookValue = 100f - (UnityEngine.Time.time - timeStartEyes - 1.35f) / 0.15f * 100f;
                }
                else
                {
                    setNextEye();
                    lookValue = 0f;
                }
                if (!lookRight)
                {
                    shapekeys.SetBlendShapeWeight(3, lookValue);
                    shapekeys.SetBlendShapeWeight(4, 0f);
                }
                else
                {
                    shapekeys.SetBlendShapeWeight(4, lookValue);
                    shapekeys.SetBlendShapeWeight(3, 0f);
                }
            }
            if (timeLastFace < 0f)
            {
                shapekeys.SetBlendShapeWeight(2, nextFace);
                currentFace = nextFace;
            }
            else if (nextFace < currentFace)
            {
                float elapsed = UnityEngine.Time.time - timeLastFace;
                float gap = nextFace - currentFace;
                currentFace += gap * elapsed * 1.5f;
            }
            // Caps the face so it and the stretch shape 0 never add up to more than 100.
            float faceWeight = UnityEngine.Mathf.Clamp(currentFace, 0f, 100f - shapekeys.GetBlendShapeWeight(0));
            shapekeys.SetBlendShapeWeight(2, faceWeight);
            timeLastFace = UnityEngine.Time.time;
            // The first frame below 5 joints only starts the blink clock. Each period is black for
            // its first half, then red. The period is 0.5 s at 4 joints, 0.3 s within 2 s of
            // dropping to 3, and 0.15 s after that.
            if (currentJoints < 5)
            {
                if (!parpadeando)
                {
                    parpadeando = true;
                    startParpadeo = UnityEngine.Time.time;
                }
                else
                {
                    if (currentJoints > 3)
                    {
                        duracionParpadeo = 0.5f;
                    }
                    else if (UnityEngine.Time.time - timeEngorde < 2f)
                    {
                        duracionParpadeo = 0.3f;
                    }
                    else
                    {
                        duracionParpadeo = 0.15f;
                    }
                    float sinceBlink = UnityEngine.Time.time - startParpadeo;
                    if (sinceBlink < duracionParpadeo / 2f)
                    {
                        ponerNegro();
                    }
                    else
                    {
                        ponerNaranja();
                        if (sinceBlink > duracionParpadeo)
                        {
                            startParpadeo = UnityEngine.Time.time;
                        }
                    }
                }
            }
            if (currentJoints < 4 && UnityEngine.Time.time - timeEngorde > 3.3f)
            {
                // Scale grows by 0.1 per second. The collider radius shrinks as 4.5 × (1 - scale),
                // for example 1.8 at scale 0.6.
                float growth = UnityEngine.Time.deltaTime / 10f;
                transform.localScale = new UnityEngine.Vector3(transform.localScale.x + growth, transform.localScale.y + growth, transform.localScale.z + growth);
                (transform.collider as UnityEngine.SphereCollider).radius = 4.5f * (1f - transform.localScale.x);
            }
            // While a spider holds the bomb it is kinematic on layer 14 and pulled toward 1.25
            // below the spider. The fraction grows with time, so it reaches the target by
            // journeyTime. The return skips the trajectory update.
            if (spider)
            {
                if (transform.parent != spider.transform)
                {
                    transform.gameObject.layer = 14;
                    transform.rigidbody.isKinematic = true;
                    target = new UnityEngine.Vector3(transform.position.x, spider.transform.position.y - 1.25f, spider.transform.position.z);
                    UnityEngine.Vector3 toTarget = target - transform.position;
                    float fraction = (UnityEngine.Time.time - startTime) / journeyTime;
                    transform.position = UnityEngine.Vector3.Lerp(transform.position, target, fraction);
                    // The distance is measured before this frame's lerp, so parenting happens on
                    // the frame after the bomb comes within 0.25.
                    if (toTarget.magnitude < 0.25f)
                    {
                        transform.position = target;
                        transform.parent = spider.transform;
                    }
                }
                return;
            }
            else if (!isTaking && !isTaken)
            {
                // Target stretch is half the absolute sum of the velocity components (not the
                // speed), so (2, -2, 0) gives 0. Each frame the weight moves at most 0.15, for
                // example 0.2 toward 1.0 becomes 0.35.
                float speedWeight = transform.rigidbody.velocity.x + transform.rigidbody.velocity.y + transform.rigidbody.velocity.z;
                speedWeight = UnityEngine.Mathf.Abs(speedWeight) * 0.5f;
                float currentWeight = shapekeys.GetBlendShapeWeight(0) / 100f;
                float change = speedWeight - currentWeight;
                float newWeight = currentWeight + ((UnityEngine.Mathf.Abs(change) <= 0.15f) ? change : (0.15f * ((change < 0f) ? -1 : 1)));
                newWeight = ((newWeight < 0f) ? 0f : ((newWeight > 1f) ? 1f : newWeight));
                // Changes of 0.05 or less are not written.
                if (UnityEngine.Mathf.Abs(currentWeight - newWeight) > 0.05f)
                {
                    shapekeys.SetBlendShapeWeight(0, newWeight * 100f);
                }
                if (!transform.rigidbody.isKinematic && UnityEngine.Mathf.Abs(transform.rigidbody.velocity.z) < 0.05f)
                {
                    transform.rigidbody.velocity = new UnityEngine.Vector3(transform.rigidbody.velocity.x, transform.rigidbody.velocity.y, 0f);
                }
                UnityEngine.RaycastHit raycastHit6 = default(UnityEngine.RaycastHit);
                UnityEngine.Vector3 probeOrigin = new UnityEngine.Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
                if (debug)
                {
                    UnityEngine.Debug.DrawRay(probeOrigin, -UnityEngine.Vector3.up * 2f, UnityEngine.Color.red, 5f);
                }
                // The probe starts 0.5 above the centre and reaches 2 down. On an object named
                // woodPlat, the bomb is held at most 1.4734 above the platform's transform.
                if (UnityEngine.Physics.Raycast(probeOrigin, -UnityEngine.Vector3.up, out raycastHit6, 2f, groundLayerMask))
                {
                    if (raycastHit6.collider.gameObject.name.Equals("woodPlat") && transform.position.y - raycastHit6.collider.transform.position.y > 1.4734f)
                    {
                        transform.position = new UnityEngine.Vector3(transform.position.x, raycastHit6.collider.transform.position.y + 1.4734f, transform.position.z);
                    }
                }
                else
                {
                    if (debug)
                    {
                        UnityEngine.Debug.DrawRay(probeOrigin, UnityEngine.Vector3.forward * 1.2f, UnityEngine.Color.blue, 0.1f);
                        UnityEngine.Debug.DrawRay(probeOrigin, -UnityEngine.Vector3.forward * 1.2f, UnityEngine.Color.blue, 0.1f);
                    }
                    // With no ground under the probe, walls within 1.2 in front or behind push the
                    // bomb 0.025 away and cancel velocity toward them.
                    bool wallForward = UnityEngine.Physics.Raycast(probeOrigin, UnityEngine.Vector3.forward, 1.2f, groundLayerMask);
                    bool wallBack = UnityEngine.Physics.Raycast(probeOrigin, -UnityEngine.Vector3.forward, 1.2f, groundLayerMask);
                    if (wallForward)
                    {
                        transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, transform.position.z - 0.025f);
                        if (rigidbody.velocity.z > 0f)
                        {
                            rigidbody.velocity = new UnityEngine.Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0f);
                        }
                    }
                    if (wallBack)
                    {
                        transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, transform.position.z + 0.025f);
                        if (rigidbody.velocity.z < 0f)
                        {
                            rigidbody.velocity = new UnityEngine.Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0f);
                        }
                    }
                }
            }
            else if (!isTaken)
            {
                // During the timeToStart delay the bomb only rises with the penguin. After it,
                // startTime restarts and Cogiendo runs every frame.
                if (!tstarted)
                {
                    if (UnityEngine.Time.time - startTime > timeToStart)
                    {
                        startTime = UnityEngine.Time.time;
                        tstarted = true;
                    }
                    else
                    {
                        float rise = penguin.position.y - py;
                        if (rise != 0f)
                        {
                            py = penguin.position.y;
                            transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y + rise, transform.position.z);
                        }
                    }
                }
                else
                {
                    Cogiendo();
                }
            }
            else
            {
                // Carried: the bomb sits at the midpoint of the hands, 0.94846 higher. It is
                // pushed at most 0.24464 along the cross product of the two hand positions, then
                // that push's height change is undone, so only x and z shift.
                transform.rigidbody.isKinematic = true;
                UnityEngine.Vector3 manoLeftCoords = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoLeftCoords();
                UnityEngine.Vector3 manoRightCoords = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoRightCoords();
                float y2 = (manoLeftCoords.y + manoRightCoords.y) / 2f + 0.94846f;
                UnityEngine.Vector3 position4 = transform.position;
                position4.y = y2;
                transform.position = position4;
                float z = (manoLeftCoords.z + manoRightCoords.z) / 2f;
                UnityEngine.Vector3 position5 = transform.position;
                position5.z = z;
                transform.position = position5;
                float x4 = (manoLeftCoords.x + manoRightCoords.x) / 2f;
                UnityEngine.Vector3 position6 = transform.position;
                position6.x = x4;
                transform.position = position6;
                UnityEngine.Vector3 position7 = transform.position;
                UnityEngine.Vector3 handsNormal = UnityEngine.Vector3.Cross(manoLeftCoords, manoRightCoords);
                handsNormal.Normalize();
                UnityEngine.Vector3 position8 = transform.position + UnityEngine.Vector3.ClampMagnitude(handsNormal, 0.24464f);
                transform.position = position8;
                float y3 = position7.y;
                UnityEngine.Vector3 position9 = transform.position;
                position9.y = y3;
                transform.position = position9;
            }
        }
        else
        {
            // Runs once after Apagada: any blinking or growth is undone, with scale back to 0.4
            // and black materials.
            if (parpadeando)
            {
                transform.localScale = new UnityEngine.Vector3(0.4f, 0.4f, 0.4f);
                ponerNegro();
                parpadeando = false;
            }
            shapekeys.SetBlendShapeWeight(2, 0f);
            shapekeys.SetBlendShapeWeight(3, 0f);
            shapekeys.SetBlendShapeWeight(4, 0f);
            // Over the first 0.5 s the stretch fades from caraOhBlend to 0 (half at 0.25 s). Over
            // the next 0.5 s shape 1 rises to 100, where it is held.
            float sinceApagada = UnityEngine.Time.time - startTimeShapeKeys;
            if (sinceApagada < 0.5f)
            {
                shapekeys.SetBlendShapeWeight(0, caraOhBlend - caraOhBlend * (sinceApagada / 0.5f));
            }
            else if (sinceApagada < 1f)
            {
                shapekeys.SetBlendShapeWeight(0, 0f);
                shapekeys.SetBlendShapeWeight(1, (sinceApagada - 0.5f) / 0.5f * 100f);
            }
            else if (shapekeys.GetBlendShapeWeight(1) != 100f)
            {
                shapekeys.SetBlendShapeWeight(1, 100f);
            }
            if (!isTaking && !isTaken)
            {
                if (!transform.rigidbody.isKinematic && UnityEngine.Mathf.Abs(transform.rigidbody.velocity.z) < 0.05f)
                {
                    transform.rigidbody.velocity = new UnityEngine.Vector3(transform.rigidbody.velocity.x, transform.rigidbody.velocity.y, 0f);
                }
            }
            else
            {
                // The same pickup sequence as when lit. Once taken it is only made kinematic and
                // is not placed at the hands.
                if (!isTaken)
                {
                    if (!tstarted)
                    {
                        if (UnityEngine.Time.time - startTime > timeToStart)
                        {
                            startTime = UnityEngine.Time.time;
                            tstarted = true;
                        }
                        else
                        {
                            float rise = penguin.position.y - py;
                            if (rise != 0f)
                            {
                                py = penguin.position.y;
                                transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y + rise, transform.position.z);
                            }
                        }
                    }
                    else
                    {
                        Cogiendo();
                    }
                }
                else
                {
                    transform.rigidbody.isKinematic = true;
                }
            }
        }
        drawTrajectory();
    }

    /// <summary>
    /// Computes the launch velocity from the bomb toward the aim point every frame. Without a
    /// penguin it returns early, before any line width change.
    /// </summary>
    public virtual void drawTrajectory()
    {
        if (targetPoint)
        {
            startingVelocity = GetTrajectoryVelocity(spawnTarget.position, GetMousePosition(transform.position), lob, UnityEngine.Physics.gravity);
        }
        else
        {
            startingVelocity = UnityEngine.Quaternion.AngleAxis(horizontalOffset, UnityEngine.Vector3.up) * (transform.forward * (20f * distance));
        }
        int player = -1;
        if (penguin)
        {
            player = ((Penguin)penguin.gameObject.GetComponent(typeof(Penguin))).GetPlayer();
        }
        else
        {
            return;
        }
        bool showLine = false;
        // With one player or one character, the line shows only if the selected character is the
        // bomb's parent. Otherwise it shows when the carrying penguin's player index is not 0.
        if (mainScript.numeroJugadores == 1 || mainScript.GetCharacters() == 1)
        {
            showLine = (mainScript.GetSelectedCharacter().transform == transform.parent);
        }
        else
        {
            Penguin penguinComponent = (Penguin)this.penguin.gameObject.GetComponent(typeof(Penguin));
            showLine = penguinComponent != null && penguinComponent.GetPlayer() != 0;
        }
        if (isTaken && showLine && enablePrediction)
        {
            float vertical = IBInput.Instance().GetVertical(player);
            UnityEngine.Quaternion rotation = default(UnityEngine.Quaternion);
            float x = default(float);
            if (vertical > 0f && lob < 2.5f)
            {
                // Stick input changes verticalOffset by up to 0.21 × |input| per frame at 60 fps.
                // The step scales with time since the last change and is capped at 0.21, so after
                // idle frames the first step is still capped.
                float t = UnityEngine.Time.time - startTimeTrajectory;
                float step = t / 0.016666668f * 0.21f;
                step = ((step > 0.21f) ? 0.21f : step);
                verticalOffset += step * UnityEngine.Mathf.Abs(vertical);
                startTimeTrajectory = UnityEngine.Time.time;
            }
            if (vertical < 0f && lob > 0.25f)
            {
                float t = UnityEngine.Time.time - startTimeTrajectory;
                float step = t / 0.016666668f * 0.21f;
                step = ((step > 0.21f) ? 0.21f : step);
                verticalOffset -= step * UnityEngine.Mathf.Abs(vertical);
                startTimeTrajectory = UnityEngine.Time.time;
            }
            // Tilting the device also changes verticalOffset, by up to 1 per step. A rotation that
            // would bring the x angle above 288° is undone.
            if (UnityEngine.SystemInfo.supportsGyroscope && UnityEngine.Input.gyro.enabled)
            {
                float pitchRate = UnityEngine.Input.gyro.rotationRateUnbiased.x;
                if (pitchRate < -0.25f && lob < 2.5f)
                {
                    float t = UnityEngine.Time.time - startTimeTrajectory;
                    float step = t / 0.016666668f * UnityEngine.Mathf.Abs(pitchRate);
                    step = ((step > 1f) ? 1f : step);
                    verticalOffset += step;
                    rotation = transform.rotation;
                    transform.RotateAround(transform.position, transform.up, step * 3.57f);
                    x = transform.eulerAngles.x;
                    if (x > 288f)
                    {
                        transform.rotation = rotation;
                    }
                    startTimeTrajectory = UnityEngine.Time.time;
                }
                if (pitchRate > 0.25f && lob > 0.25f)
                {
                    float t = UnityEngine.Time.time - startTimeTrajectory;
                    float step = t / 0.016666668f * UnityEngine.Mathf.Abs(pitchRate);
                    step = ((step > 1f) ? 1f : step);
                    verticalOffset -= step;
                    rotation = transform.rotation;
                    transform.RotateAround(transform.position, transform.up, step * -3.57f);
                    x = transform.eulerAngles.x;
                    if (x > 288f)
                    {
                        transform.rotation = rotation;
                    }
                    startTimeTrajectory = UnityEngine.Time.time;
                }
            }
            // verticalOffset 5 gives lob 0.75. The full 0.1..10 range maps lob to 0.26..1.25.
            verticalOffset = UnityEngine.Mathf.Clamp(verticalOffset, 0.1f, 10f);
            lob = verticalOffset / 10f + 0.25f;
            lob = UnityEngine.Mathf.Clamp(lob, 0.25f, 2.5f);
            horizontalOffset = UnityEngine.Mathf.Clamp(horizontalOffset, -45f, 35f);
            distance = UnityEngine.Mathf.Clamp(distance, 0.25f, 1.5f);
            // The carried bomb takes the rotation of the penguin's vertebra2 bone, then turns by a
            // fixed (-90, 180, 0).
            transform.rotation = ((Penguin)penguin.GetComponent(typeof(Penguin))).vertebra2.rotation;
            transform.Rotate(new UnityEngine.Vector3(-90f, 180f, 0f));
        }
        if (!enablePrediction || showLine == false)
        {
            predictionLine.SetWidth(0f, 0f);
        }
        else
        {
            UpdatePredictionLine();
            predictionLine.SetWidth(lineWidth, lineWidth);
            ((Penguin)penguin.GetComponent(typeof(Penguin))).SetLob(lob - 0.25f - 0.0005f);
        }
    }

    /// <summary>
    /// Aims the penguin at the trajectory point 10 physics steps ahead and reads its local
    /// rotation. It then restores the penguin's world rotation, so only the value is returned. It
    /// also clamps and updates the aiming fields.
    /// </summary>
    public virtual UnityEngine.Quaternion GetRotation()
    {
        UnityEngine.Quaternion rotation = penguin.rotation;
        verticalOffset = UnityEngine.Mathf.Clamp(verticalOffset, 0.1f, 10f);
        lob = verticalOffset / 10f + 0.25f;
        lob = UnityEngine.Mathf.Clamp(lob, 0.25f, 2.5f);
        horizontalOffset = UnityEngine.Mathf.Clamp(horizontalOffset, -45f, 35f);
        distance = UnityEngine.Mathf.Clamp(distance, 0.25f, 1.5f);
        if (targetPoint)
        {
            startingVelocity = GetTrajectoryVelocity(penguin.position, GetMousePosition(penguin.position), lob, UnityEngine.Physics.gravity);
        }
        else
        {
            startingVelocity = UnityEngine.Quaternion.AngleAxis(horizontalOffset, UnityEngine.Vector3.up) * (transform.forward * (20f * distance));
        }
        penguin.LookAt(GetTrajectoryPoint(penguin.position, startingVelocity, 10f, 1f, UnityEngine.Physics.gravity));
        penguin.Rotate(new UnityEngine.Vector3(0f, -90f, 0f));
        UnityEngine.Quaternion localRotation = penguin.localRotation;
        penguin.rotation = rotation;
        return localRotation;
    }

    /// <summary>
    /// Sets the aim from an outside value: l 0.5 gives verticalOffset 5 and lob 0.75, so lob - 0.25
    /// equals l within the limits.
    /// </summary>
    public virtual void machacaLob(float l)
    {
        verticalOffset = UnityEngine.Mathf.Clamp(l * 10f, 0.1f, 10f);
        lob = verticalOffset / 10f + 0.25f;
        lob = UnityEngine.Mathf.Clamp(lob, 0.25f, 2.5f);
        horizontalOffset = UnityEngine.Mathf.Clamp(horizontalOffset, -45f, 35f);
        distance = UnityEngine.Mathf.Clamp(distance, 0.25f, 1.5f);
    }

    /// <summary>
    /// Moves the bomb from its pickup place toward the hands while the penguin lifts. Once the lift
    /// ends, the bomb becomes carried and passes itself to the penguin's Carry.
    /// </summary>
    public virtual void Cogiendo()
    {
        transform.gameObject.layer = 14;
        transform.rigidbody.isKinematic = true;
        if (((Penguin)penguin.GetComponent(typeof(Penguin))).IsLifting())
        {
            // Maps lift steps 0.67..1 to 0..1; for example 0.835 gives 0.5. Earlier steps give a
            // negative value, which Vector3.Lerp clamps to 0, so the bomb stays still.
            float t = (((Penguin)penguin.GetComponent(typeof(Penguin))).GetLiftStep() - 0.67f) / 0.33f;
            UnityEngine.Debug.Log(t);
            UnityEngine.Vector3 manoLeftCoords = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoLeftCoords();
            UnityEngine.Vector3 manoRightCoords = ((Penguin)penguin.GetComponent(typeof(Penguin))).GetManoRightCoords();
            target.y = (manoLeftCoords.y + manoRightCoords.y) / 2f + 0.94846f;
            target.z = (manoLeftCoords.z + manoRightCoords.z) / 2f;
            target.x = (manoLeftCoords.x + manoRightCoords.x) / 2f;
            UnityEngine.Vector3 b = target;
            UnityEngine.Vector3 handsNormal = UnityEngine.Vector3.Cross(manoLeftCoords, manoRightCoords);
            handsNormal.Normalize();
            target += UnityEngine.Vector3.ClampMagnitude(handsNormal, 0.24464f);
            target.y = b.y;
            // The final rotation is found by setting it briefly and reading it back, then the
            // current rotation is restored before the slerp.
            UnityEngine.Quaternion rotation = transform.rotation;
            transform.rotation = ((Penguin)penguin.GetComponent(typeof(Penguin))).vertebra2.rotation;
            transform.Rotate(new UnityEngine.Vector3(-90f, 180f, 0f));
            targetRot = transform.rotation;
            transform.rotation = rotation;
            transform.position = UnityEngine.Vector3.Lerp(transform.position, target, t);
            transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, targetRot, t);
        }
        else
        {
            UnityEngine.Debug.Log(false);
            isTaking = false;
            isTaken = true;
            transform.parent = penguin;
            enablePrediction = true;
            drawTrajectory();
            ((Penguin)penguin.GetComponent(typeof(Penguin))).Carry(transform.gameObject);
        }
    }

    /// <summary>
    /// Cancels a pending aSuLayer from an earlier release so the layer is not reset mid-pickup.
    /// right becomes true when the penguin is at higher z.
    /// </summary>
    public virtual void Take(UnityEngine.GameObject pin)
    {
        CancelInvoke("aSuLayer");
        transform.rigidbody.isKinematic = true;
        isTaking = true;
        target = new UnityEngine.Vector3(pin.transform.position.x, pin.transform.position.y + 3.25f, pin.transform.position.z);
        penguin = pin.transform;
        UnityEngine.Quaternion rotation = transform.rotation;
        right = (penguin.position.z > transform.position.z);
        verticalOffset = UnityEngine.Mathf.Clamp(verticalOffset, 0.1f, 10f);
        lob = verticalOffset / 10f + 0.25f;
        lob = UnityEngine.Mathf.Clamp(lob, 0.25f, 2.5f);
        horizontalOffset = UnityEngine.Mathf.Clamp(horizontalOffset, -45f, 35f);
        distance = UnityEngine.Mathf.Clamp(distance, 0.25f, 1.5f);
        if (targetPoint)
        {
            startingVelocity = GetTrajectoryVelocity(target, GetMousePosition(target), lob, UnityEngine.Physics.gravity);
        }
        else
        {
            startingVelocity = UnityEngine.Quaternion.AngleAxis(horizontalOffset, UnityEngine.Vector3.up) * (transform.forward * (20f * distance));
        }
        // Orients toward the trajectory point 90 steps ahead to seed targetRot, then restores the
        // rotation; Cogiendo later recomputes targetRot.
        transform.LookAt(GetTrajectoryPoint(target, startingVelocity, 90f, 1f, UnityEngine.Physics.gravity));
        transform.Rotate(new UnityEngine.Vector3(-90f, 0f, 90f));
        targetRot = transform.rotation;
        transform.rotation = rotation;
        tstarted = false;
        startTime = UnityEngine.Time.time;
        // py sets the baseline for following the penguin's rise during the start delay.
        animStep = (1f - shapekeys.GetBlendShapeWeight(0) / 100f) / journeyTime;
        py = penguin.position.y;
    }

    /// <summary>
    /// Releases the bomb at once. The layer reset and collision restore with the penguin wait 0.15
    /// s in aSuLayer.
    /// </summary>
    public virtual void UnTake()
    {
        Invoke("aSuLayer", 0.15f);
        transform.rigidbody.isKinematic = false;
        isTaking = false;
        isTaken = false;
        transform.parent = null;
        disableTrajectory();
    }

    /// <summary>
    /// Collisions with the penguin are re-enabled only while the bomb is active. The penguin
    /// reference is cleared either way.
    /// </summary>
    private void reactivateCollision()
    {
        if (penguin)
        {
            if (transform.collider.gameObject.activeSelf)
            {
                UnityEngine.Physics.IgnoreCollision(transform.collider, penguin.collider, false);
            }
            penguin = null;
        }
    }

    public virtual void disableTrajectory()
    {
        enablePrediction = false;
    }

    public virtual void enableTrajectoryLeft()
    {
        enablePrediction = true;
        right = false;
    }

    public virtual void enableTrajectoryRight()
    {
        enablePrediction = true;
        right = true;
    }

    /// <summary>
    /// Samples 180 physics steps of flight and ray tests each segment against ground. Sample 0 is
    /// the start point itself, so its ray has zero length.
    /// </summary>
    public virtual void UpdatePredictionLine()
    {
        predictionLine.SetVertexCount(180);
        UnityEngine.Vector3 lastPoint = spawnTarget.position;
        for (int i = 0; i < 180; i++)
        {
            UnityEngine.Vector3 trajectoryPoint = GetTrajectoryPoint(spawnTarget.position, startingVelocity, i, 1f, UnityEngine.Physics.gravity);
            UnityEngine.Vector3 direction = trajectoryPoint - lastPoint;
            direction.Normalize();
            float maxDistance = UnityEngine.Vector3.Distance(trajectoryPoint, lastPoint);
            UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
            if (UnityEngine.Physics.Raycast(lastPoint, direction, out raycastHit, maxDistance, groundLayerMask))
            {
                predictionLine.SetPosition(i, raycastHit.point);
                // The line ends at the hit point just written at index i.
                predictionLine.SetVertexCount(i + 1);
                break;
            }
            lastPoint = trajectoryPoint;
            predictionLine.SetPosition(i, trajectoryPoint);
        }
    }

    /// <summary>
    /// Horizontal reach peaks at lob 0.75 (0.75 × 9.333333 = 7) and falls on both sides, to about
    /// 5.13 at lob 1.25 and about 4.17 at lob 0.25. The aim point is also verticalOffset above t.
    /// </summary>
    public virtual UnityEngine.Vector3 GetMousePosition(UnityEngine.Vector3 t)
    {
        float reach = 0.75f;
        if (lob > 0.75f)
        {
            reach = 0.75f - (lob - 0.75f) / 2.5f;
        }
        else if (lob < 0.75f)
        {
            reach = 0.75f - (0.75f - lob) / 1.65f;
        }
        reach *= 9.333333f;
        reach = ((!right) ? reach : (-reach));
        return new UnityEngine.Vector3(t.x, t.y + verticalOffset, t.z + reach);
    }

    /// <summary>
    /// Position after timestep fixed steps, with the velocity updated before each move: p0 + n·v·dt
    /// + n(n+1)/2·g·dt². For dt 0.02, v.y 10 and g.y -9.81, 50 steps give y ≈ 4.997. The lob
    /// argument plays no part.
    /// </summary>
    public virtual UnityEngine.Vector3 GetTrajectoryPoint(UnityEngine.Vector3 startingPosition, UnityEngine.Vector3 initialVelocity, float timestep, float lob, UnityEngine.Vector3 gravity)
    {
        float fixedDeltaTime = UnityEngine.Time.fixedDeltaTime;
        UnityEngine.Vector3 a = initialVelocity * fixedDeltaTime;
        UnityEngine.Vector3 b = gravity * fixedDeltaTime * fixedDeltaTime;
        return startingPosition + timestep * a + (timestep * timestep + timestep) * b / 2f;
    }

    public static UnityEngine.Vector3 GetTrajectoryVelocity(UnityEngine.Vector3 startingPosition, UnityEngine.Vector3 targetPosition, float lob, UnityEngine.Vector3 gravity)
    {
        float fixedDeltaTime = UnityEngine.Time.fixedDeltaTime;
        // Whole physics steps per second: dt 0.02 gives 50, so lob 0.75 means 37.5 steps, a count
        // that need not be whole.
        float stepsPerSecond = UnityEngine.Mathf.Ceil(1f / fixedDeltaTime);
        float steps = lob * stepsPerSecond;
        UnityEngine.Vector3 a = fixedDeltaTime * fixedDeltaTime * gravity;
        // Inverts GetTrajectoryPoint for n = steps: the per-step displacement that lands on
        // targetPosition after n steps. Dividing by dt turns it back into a velocity. Lob must
        // stay above zero or this divides by zero; callers clamp it to 0.25..2.5 first.
        UnityEngine.Vector3 displacement = (startingPosition + (steps * steps + steps) * a / 2f - targetPosition) * -1f / steps;
        return displacement / fixedDeltaTime;
    }

    /// <summary>
    /// Releases the bomb, then applies the velocity drawTrajectory last computed, which the
    /// prediction line showed.
    /// </summary>
    public virtual void FireProjectile()
    {
        UnTake();
        UnityEngine.Rigidbody rigidbody = transform.rigidbody;
        ((UnityEngine.Component)rigidbody).transform.position = spawnTarget.position;
        rigidbody.velocity = startingVelocity;
        // With one player or character, the camera follows the bomb, then MainScript is asked to
        // return to its target later.
        if (mainScript.numeroJugadores == 1 || mainScript.GetCharacters() == 1)
        {
            ((SmoothFollow2D)mainScript.gameObject.GetComponent(typeof(SmoothFollow2D))).SetTarget(transform);
            mainScript.BackToTargetDelayed();
        }
    }

    /// <summary>
    /// Invoked 0.15 s after UnTake: back to layer 10 and collisions with the penguin restored.
    /// </summary>
    public virtual void aSuLayer()
    {
        transform.gameObject.layer = 10;
        reactivateCollision();
    }

    /// <summary>
    /// Starts the fade in Update's apagada branch. Reporting length -1 drives the face target to 0
    /// and sends -1 to MainScript.
    /// </summary>
    public virtual void Apagada()
    {
        UnityEngine.Debug.Log("Apagada!!!");
        apagada = true;
        startTimeShapeKeys = UnityEngine.Time.time;
        caraOhBlend = shapekeys.GetBlendShapeWeight(0);
        setCurrentLength(-1f);
    }

    /// <summary>
    /// Goes from 1 at lob 0.25 down to about 0.56 at lob 1.25.
    /// </summary>
    public virtual float getForce()
    {
        return 1f - (lob - 0.25f) / 2.25f;
    }

    /// <summary>
    /// The line and mecha objects are not children of the bomb, so they are removed here.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (predictionLine)
        {
            UnityEngine.Object.Destroy(predictionLine.gameObject);
        }
        if (mecha)
        {
            UnityEngine.Object.Destroy(mecha);
        }
    }

    public virtual void Explode()
    {
        // A carried bomb first frees its penguin and hides the line.
        if (isTaken)
        {
            ((Penguin)penguin.GetComponent(typeof(Penguin))).ponerNegro();
            UnTake();
            enablePrediction = false;
            predictionLine.SetWidth(0f, 0f);
        }
        if (spider)
        {
            ((Spider)spider.GetComponent(typeof(Spider))).ponerNegro();
        }
        UnityEngine.GameObject explosion = null;
        // Ground within 1.5 along the bomb's back direction picks the ground explosion; otherwise
        // the air one.
        if (UnityEngine.Physics.Raycast(transform.position, -transform.forward, 1.5f, groundLayerMask))
        {
            explosion = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/ExplosionGround"), transform.position, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.right, UnityEngine.Vector3.up));
        }
        else
        {
            explosion = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/ExplosionAir"), transform.position, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.right, UnityEngine.Vector3.up));
        }
        explosion.SetActive(true);
        mainScript.Derrota(transform.position);
        transform.rigidbody.isKinematic = false;
        transform.rigidbody.velocity = UnityEngine.Vector3.zero;
        ((SmoothFollow2D)mainScript.gameObject.GetComponent(typeof(SmoothFollow2D))).SetTarget(explosion.transform);
        if (mecha)
        {
            UnityEngine.Object.Destroy(mecha);
        }
        // The bomb is only deactivated, not destroyed, so OnDestroy does not run here.
        transform.gameObject.SetActive(false);
    }
}
