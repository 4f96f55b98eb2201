/*
 * Builds each playable level from a text description in the streaming assets folder and sets the
 * scene's lighting to a time of day. InitLevel reads level<N>.txt section by section. It
 * instantiates or moves the level prefab, places the sun pickup and positions pooled bombs and
 * characters taken from MainScript. It also sets camera bounds, music and one of the background
 * setups, then restarts the intro animation. Each background routine toggles scenery and reapplies
 * the time of day stored on MainScript, after which InitLevel applies the one drawn from
 * MainScript's day array. The time-of-day routines swap skyboxes, recolour or replace lights
 * tagged LuzDia and LuzNoche, send Day or Night to scenery and record the new time, while
 * LoadLevelOnly uses the lighter Rapido variants to build a stripped, static copy of a level, and
 * Start caches three integers per level that GetRecord returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

[System.SerializableAttribute]
public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; several public methods look it up again on the /Camera object when it is
    /// still null, because they may be called before Start has run, including outside play mode.
    /// </summary>
    private MainScript mainScript;

    /// <summary>
    /// Set by Awake to the first LevelLoader that wakes; later instances leave it unchanged.
    /// </summary>
    [System.NonSerializedAttribute]
    private static LevelLoader _i;

    /// <summary>
    /// Filled from _i on the first Instance call that finds it null, then returned as is on later
    /// calls.
    /// </summary>
    [System.NonSerializedAttribute]
    private static LevelLoader _instance;

    /// <summary>
    /// Found by scene path in Start; InitLevel sends it one InitConPosiciones message per bomb, so
    /// Start must have run before a level with bombs is initialised.
    /// </summary>
    protected GameObject creadorDeMechas;

    /// <summary>
    /// Sky cylinder shown only for background B; the time-of-day routines tint its material for
    /// backgrounds B and C.
    /// </summary>
    public GameObject cieloCilindro;

    /// <summary>
    /// Hills shown only with background A; they receive the Day and Night messages for that
    /// background.
    /// </summary>
    public GameObject colinas;

    /// <summary>
    /// Hills shown with background B and messaged with Day or Night there.
    /// </summary>
    public GameObject colinasAbajo;

    /// <summary>
    /// Hills shown only with background C.
    /// </summary>
    public GameObject colinasC;

    /// <summary>
    /// Skyboxes without a suffix serve background A; the B variants are used for every other
    /// background, C included.
    /// </summary>
    public Material skyBoxDay;

    public Material skyBoxDayB;

    public Material skyBoxNight;

    /// <summary>
    /// Night skybox used in play mode when the day-array entry after the current dayIndex is
    /// morning; skyBoxNight2B plays the same part for non-A backgrounds and in nightRapido.
    /// </summary>
    public Material skyBoxNight2;

    public Material skyBoxNightB;

    public Material skyBoxNight2B;

    public Material skyBoxMorning;

    public Material skyBoxMorningB;

    public Material skyBoxEvening;

    public Material skyBoxEveningB;

    /// <summary>
    /// Indexed by level number. Entry 0 and the last two entries are zero vectors, and entries 1 to
    /// 28 hold the three star thresholds read from each level file, giving 31 entries after Start.
    /// </summary>
    private List<Vector3> listaPuntos;

    public LevelLoader()
    {
    }

    /// <summary>
    /// Awake runs before Start, so other scripts can already call Instance from their own Start;
    /// only the first instance to wake is kept.
    /// </summary>
    public virtual void Awake()
    {
        if (_i == null)
            _i = this;
    }

    /// <summary>
    /// Reads the first Level section of level1.txt to level28.txt to record each level's star
    /// thresholds. All 28 files must exist, since StreamReader throws on a missing file and Start
    /// stops there.
    /// </summary>
    public virtual void Start()
    {
        mainScript = MainScript.Instance();
        creadorDeMechas = GameObject.Find("/CreadorDeMechas");
        listaPuntos = new List<Vector3>();
        // Placeholder at index 0 so that level number i lands at index i.
        listaPuntos.Add(Vector3.zero);
        for (int i = 1; i < 29; i++)
        {
            StreamReader reader = new StreamReader(Application.streamingAssetsPath + "/level" + i + ".txt");
            // Scans until the first line starting with Level; the line after it is the
            // comma-separated level record.
            for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                if (line.StartsWith("Level"))
                {
                    line = reader.ReadLine();
                    string[] args = line.Split(',');
                    // Fields 5, 6 and 7 are the same fields InitLevel stores as oneStar, twoStars
                    // and threeStars. They must be plain integers because int.Parse rejects
                    // decimals; a record whose fields 5 to 7 are 100,250,400 yields (100, 250,
                    // 400).
                    listaPuntos.Add(new Vector3(int.Parse(args[5]), int.Parse(args[6]), int.Parse(args[7])));
                    // Only the first Level section of each file counts.
                    break;
                }
            }
            reader.Close();
        }
        // Two zero entries pad the list so that indices 29 and 30 are valid and return
        // Vector3.zero.
        listaPuntos.Add(Vector3.zero);
        listaPuntos.Add(Vector3.zero);
    }

    /// <summary>
    /// Returns null while no LevelLoader has woken.
    /// </summary>
    public static LevelLoader Instance()
    {
        if (_instance == null)
            _instance = _i;
        return _instance;
    }

    /// <summary>
    /// Sets up the given level from level&lt;level&gt;.txt. Order matters here. MainScript is
    /// prepared and old ropes are removed before the file is parsed. A Fondo section must come
    /// after the Level section because it reads GroundScript from the level object. Camera
    /// selection, music and intro timing are settled only after the whole file has been read.
    /// </summary>
    public virtual void InitLevel(int level)
    {
        Debug.Log("LevelLoader in action...");
        // InitLevel can run before Start has cached MainScript, so it is looked up on /Camera
        // here.
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
        (gameObject.GetComponent(typeof(SmoothFollow2D)) as SmoothFollow2D).ResetVelocity();
        // Game speed is set again each time a level starts, whatever it was before.
        Time.timeScale = IslaBombaScript.GAME_SPEED;
        // Recounts collected suns from scratch: each true entry in solCogido adds one, so [false,
        // true, true] gives 2.
        mainScript.soles = 0;
        foreach (bool cogido in mainScript.solCogido)
        {
            if (cogido) mainScript.soles++;
        }
        // PrepareLevel runs before any pooled object is fetched from MainScript below.
        mainScript.PrepareLevel();
        // Ropes tagged Cuerda from the previous level are destroyed; Destroy takes effect at the
        // end of the frame, not immediately.
        var cuerdas = GameObject.FindGameObjectsWithTag("Cuerda");
        for (int i = 0; i < cuerdas.Length; i++)
        {
            Destroy(cuerdas[i]);
        }
        Debug.Log("Starting Level " + level + " en " + Time.realtimeSinceStartup);
        // A missing level file throws here, after MainScript has already been prepared.
        StreamReader reader = new StreamReader(Application.streamingAssetsPath + "/level" + level + ".txt");
        // The first line is read before the loop; after that the loop's own ReadLine advances past
        // whatever a section handler read last.
        string line = reader.ReadLine();
        var gameLevel = mainScript.GetGameLevel();
        // For levels 21 and 26 the existing level object is discarded and the variable nulled.
        // Destroy is deferred, so the object would still test as alive this frame; a fresh prefab
        // is instantiated in the Level section instead.
        if (level == 21 || level == 26)
        {
            if (gameLevel)
            {
                Destroy(gameLevel);
                gameLevel = null;
            }
        }
        // Holds the enum's default until the Level section draws a value from the day array; a
        // file without a Level section keeps it.
        GroundScript.TimeOfDay timeOfDay = new GroundScript.TimeOfDay();
        // Headers are matched with StartsWith. Each handler reads its own data lines, so when it
        // returns, line holds the last data line read, and the checks that follow test that line
        // rather than the header.
        for (; line != null; line = reader.ReadLine())
        {
            if (line.StartsWith("Level"))
            {
                // Level record fields: 0 is the prefab name under Resources/Levels and also the
                // intro clip name, 1 to 3 are the position, and 5 to 7 are the star thresholds.
                line = reader.ReadLine();
                string[] args = line.Split(',');
                // en-US parsing makes '.' the decimal separator whatever the device's culture.
                var levelPosition = new Vector3(float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[3], NumberStyles.Number, new CultureInfo("en-US")));
                Debug.Log("La posición del nivel es " + levelPosition.x + ", " + levelPosition.y + "," + levelPosition.z);
                // A prefab is instantiated only when there is no level object, meaning the first
                // load or levels 21 and 26 after the discard above; otherwise the existing object
                // is reused and only moved.
                if (!gameLevel)
                {
                    Debug.Log("************** Cargando nivel " + level + "...");
                    mainScript.SetGameLevel(Instantiate(Resources.Load("Levels/" + args[0]), levelPosition, Quaternion.identity) as GameObject);
                    gameLevel = mainScript.GetGameLevel();
                    // The prefab is turned -90 degrees about the world X axis through its spawn
                    // point, so its position stays at levelPosition.
                    gameLevel.transform.RotateAround(levelPosition, Vector3.right, -90);
                    gameLevel.name = args[0];
                    // A child named Sol in the prefab only marks the sun's spot. Its position is
                    // saved on MainScript, the marker is destroyed, and a Sol or SolCogido prefab
                    // is placed there depending on whether this level's sun is already collected.
                    var sol = GameObject.Find("/" + gameLevel.name + "/Sol");
                    if (sol != null)
                    {
                        // The marker's world position already includes the placement and rotation
                        // applied above.
                        mainScript.SetSolPosition(sol.transform.position);
                        Destroy(sol);
                        // solCogido is indexed by level number directly, so it needs at least
                        // level + 1 entries.
                        if (!(mainScript.solCogido[level]))
                            sol = Instantiate(Resources.Load("Prefabs/Sol"), mainScript.GetSolPosition(), Quaternion.LookRotation(-Vector3.right, Vector3.up)) as GameObject;
                        else
                            sol = Instantiate(Resources.Load("Prefabs/SolCogido"), mainScript.GetSolPosition(), Quaternion.LookRotation(-Vector3.right, Vector3.up)) as GameObject;
                        // Renamed and parented so that the path lookup /<level name>/Sol finds it
                        // when the level object is reused.
                        sol.name = "Sol";
                        sol.transform.parent = gameLevel.transform;
                    }
                    else mainScript.SetSolPosition(Vector3.zero);
                }
                else
                {
                    // The reused object keeps the name and stored sun position from when it was
                    // instantiated. The sun is recreated only when none is found under that name
                    // and the stored position is non-zero.
                    gameLevel.transform.position = levelPosition;
                    var sol = GameObject.Find("/" + gameLevel.name + "/Sol");
                    if (sol == null && mainScript.GetSolPosition() != Vector3.zero)
                    {
                        if (!(mainScript.solCogido[level]))
                            sol = Instantiate(Resources.Load("Prefabs/Sol"), mainScript.GetSolPosition(), Quaternion.LookRotation(-Vector3.right, Vector3.up)) as GameObject;
                        else
                            sol = Instantiate(Resources.Load("Prefabs/SolCogido"), mainScript.GetSolPosition(), Quaternion.LookRotation(-Vector3.right, Vector3.up)) as GameObject;
                        sol.name = "Sol";
                        sol.transform.parent = gameLevel.transform;
                    }
                }

                // When cargandoPartida is positive, dayIndex takes one extra step and the flag is
                // cleared, so this happens only once.
                if (mainScript.cargandoPartida > 0)
                {
                    mainScript.dayIndex++;
                    mainScript.cargandoPartida = 0;
                }
                // The time of day cycles through the day array: with 4 entries and dayIndex 5,
                // entry 5 % 4 = 1 is used and dayIndex becomes 6 for the next level.
                timeOfDay = mainScript.GetDayArray()[(mainScript.dayIndex % mainScript.GetDayArray().Count())];
                mainScript.dayIndex++;
                // These are the same fields 5 to 7 that Start cached for GetRecord.
                mainScript.oneStar = int.Parse(args[5]);
                mainScript.twoStars = int.Parse(args[6]);
                mainScript.threeStars = int.Parse(args[7]);
                // The intro clip on this object is looked up by the prefab name; its name is
                // logged next, so a clip of that name must exist.
                animation.clip = animation.GetClip(args[0]);
                Debug.Log("Level Position = " + gameLevel.transform.position + " with animation clip = " + animation.clip.name);
                gameLevel.tag = "Ground";
            }
            // The Music section is skipped for level 28, so its following line is then treated as
            // an ordinary line by the loop.
            if (line.StartsWith("Music") && level != 28)
            {
                line = reader.ReadLine();
                // Recognised names are selva, night, techno_selva and underground, matched
                // exactly; any other name leaves the current clip unchanged.
                if (line.Equals("selva"))
                    audio.clip = mainScript.selvaMusic;
                else if (line.Equals("night"))
                    audio.clip = mainScript.selvaMusicNight;
                else if (line.Equals("techno_selva"))
                    audio.clip = mainScript.technoSelvaMusic;
                else if (line.Equals("underground"))
                    audio.clip = mainScript.undergroundMusic;
            }

            // Needs the level object from an earlier Level section. Background D only records the
            // value on GroundScript, because fondoD changes nothing.
            if (line.StartsWith("Fondo"))
            {
                line = reader.ReadLine();
                if (line.Equals("A"))
                {
                    (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.A;
                    fondoA(level);
                }
                else if (line.Equals("B"))
                {
                    (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.B;
                    fondoB(level);
                }
                else if (line.Equals("C"))
                {
                    (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.C;
                    fondoC(level);
                }
                else if (line.Equals("D"))
                {
                    (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.D;
                    fondoD(level);
                }
                // The fondo method has just reapplied MainScript's stored time of day. In play
                // mode the time drawn from the day array is applied on top; each routine compares
                // it with the stored value to decide which lights to swap, then stores it. A none
                // value is not handled here.
                if (Application.isPlaying)
                {
                    switch (timeOfDay)
                    {
                        case GroundScript.TimeOfDay.morning:
                            morning(level);
                            break;
                        case GroundScript.TimeOfDay.day:
                            day(level);
                            break;
                        case GroundScript.TimeOfDay.evening:
                            evening(level);
                            break;
                        case GroundScript.TimeOfDay.night:
                            night(level);
                            break;
                    }
                }
            }

            // Bomb lines run until one starting with }. Fields: 0 to 2 are the position, 3 is the
            // extra height of the fuse target, 4 is the direction (right, anything else means
            // left), and 6 is True for a fixed bomb. The closing line must be present, because
            // ReadLine returns null at end of file and StartsWith on null throws.
            if (line.StartsWith("Bombs"))
            {
                line = reader.ReadLine();
                int i = 0;
                while (!line.StartsWith("}"))
                {
                    Debug.Log("Creando bomba " + (i + 1) + " en " + Time.realtimeSinceStartup);
                    string[] args = line.Split(',');
                    var position = new Vector3(float.Parse(args[0], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US")));

                    // Bombs come from MainScript's pool in order, bomb i for the i-th line; each
                    // is enabled, placed and unparented.
                    var bomb = mainScript.GetBomba(i);
                    bomb.SetActive(true);
                    bomb.transform.position = position;
                    bomb.transform.parent = null;
                    var script = bomb.GetComponent(typeof(Bomba)) as Bomba;
                    // Any value other than right counts as left; the level number is passed on to
                    // the bomb.
                    if (args[4].Equals("right"))
                        script.InitRight(level);
                    else
                        script.InitLeft(level);

                    if (args[6].Equals("True"))
                        script.BombaFija();
                    else
                        script.BombaRueda();

                    // The fuse starts 1.232 above the bomb; the target rises a further field 3 and
                    // shifts 0.5 along Z toward the facing side. For a bomb at (0, 2, 10) with
                    // field 3 = 3 facing right, start is (0, 3.232, 10) and target is (0, 6.232,
                    // 10.5).
                    var mechaPosition = new Vector3(position.x, position.y + 1.232f, position.z);
                    var targetPosition = new Vector3(position.x, mechaPosition.y + float.Parse(args[3], NumberStyles.Number, new CultureInfo("en-US")), mechaPosition.z + ((args[4].Equals("right")) ? 0.5f : -0.5f));
                    // Positions are sent as text with one decimal, so the example above becomes
                    // 0.0,3.2,10.0,0.0,6.2,10.5 followed by ,/ and the bomb's name.
                    string posiciones = mechaPosition.x.ToString("0.0", new CultureInfo("en-US")) + "," + mechaPosition.y.ToString("0.0", new CultureInfo("en-US")) + "," + mechaPosition.z.ToString("0.0", new CultureInfo("en-US")) + "," + targetPosition.x.ToString("0.0", new CultureInfo("en-US")) + "," + targetPosition.y.ToString("0.0", new CultureInfo("en-US")) + "," + targetPosition.z.ToString("0.0", new CultureInfo("en-US")) + ",/" + bomb.name;
                    // SendMessage carries a single argument, so the text and the bomb travel
                    // together in a list.
                    List<System.Object> paquete = new List<System.Object>();
                    paquete.Add(posiciones);
                    paquete.Add(bomb);
                    creadorDeMechas.SendMessage("InitConPosiciones", paquete);
                    // i counts the bombs created; after the loop it is the total passed to
                    // SetBombas, from which bombasRestantes is reset near the end.
                    i++;
                    line = reader.ReadLine();
                    // Each bomb is registered together with one fuse.
                    mainScript.AddBomb(bomb);
                    mainScript.AddMecha();
                    Debug.Log("Bomba " + i + " creada en " + Time.realtimeSinceStartup);
                }
                mainScript.SetBombas(i);
            }
            else if (line.StartsWith("Penguins"))
            {
                // Penguin lines run until }. Fields 0 to 2 are the position and 3 is the
                // direction; pooled penguin i is enabled, placed, passed to SetTarget and
                // registered with AddCharacter.
                line = reader.ReadLine();
                int i = 0;
                while (!line.StartsWith("}"))
                {
                    string[] args = line.Split(',');
                    var position = new Vector3(float.Parse(args[0], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US")));
                    var penguin = mainScript.GetPenguin(i);
                    penguin.SetActive(true);
                    penguin.transform.position = position;
                    mainScript.SetTarget(penguin.transform);
                    if (args[3].Equals("right"))
                        (penguin.GetComponent(typeof(Penguin)) as Penguin).InitRight();
                    else
                        (penguin.GetComponent(typeof(Penguin)) as Penguin).InitLeft();
                    i++;
                    line = reader.ReadLine();
                    mainScript.AddCharacter(penguin);
                }
            }
            else if (line.StartsWith("Rabbits"))
            {
                // Same line layout and steps as penguins, using the rabbit pool.
                line = reader.ReadLine();
                int i = 0;
                while (!line.StartsWith("}"))
                {
                    string[] args = line.Split(',');
                    var position = new Vector3(float.Parse(args[0], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US")));
                    var conejo = mainScript.GetRabbit(i);
                    conejo.SetActive(true);
                    conejo.transform.position = position;
                    mainScript.SetTarget(conejo.transform);
                    if (args[3].Equals("right"))
                        (conejo.GetComponent(typeof(Rabbit)) as Rabbit).InitRight();
                    else
                        (conejo.GetComponent(typeof(Rabbit)) as Rabbit).InitLeft();
                    i++;
                    line = reader.ReadLine();
                    mainScript.AddCharacter(conejo);
                }
            }
            else if (line.StartsWith("Turtles") && ( level != 4 || mainScript.special ))
            {
                // Turtles are skipped on level 4 unless mainScript.special is set. Their lines are
                // then not consumed here, and because none of them starts with a known header, the
                // main loop passes over them, the closing } included.
                Debug.Log("Creando tortuga");
                line = reader.ReadLine();
                int i = 0;
                while (!line.StartsWith("}"))
                {

                    string[] args = line.Split(',');
                    var position = new Vector3(float.Parse(args[0], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US")));
                    var tortuga = mainScript.GetTurtle(i);
                    tortuga.SetActive(true);
                    tortuga.transform.position = position;
                    mainScript.SetTarget(tortuga.transform);
                    if (args[3].Equals("right"))
                        (tortuga.GetComponent(typeof(Turtle)) as Turtle).InitRight();
                    else
                        (tortuga.GetComponent(typeof(Turtle)) as Turtle).InitLeft();
                    i++;
                    line = reader.ReadLine();
                    mainScript.AddCharacter(tortuga);
                }
            }
            else if (line.StartsWith("Bounds"))
            {
                // One line of left, right, bottom and top. Left and right go to the follow script
                // as Z limits and bottom and top as Y limits, so the camera moves along Z and Y.
                line = reader.ReadLine();
                string[] args = line.Split(',');
                var followScript = (SmoothFollow2D)(GetComponent(typeof(SmoothFollow2D)));
                mainScript.boundIzquierdo = float.Parse(args[0], NumberStyles.Number, new CultureInfo("en-US"));
                mainScript.boundDerecho = float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US"));
                mainScript.boundAbajo = float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US"));
                mainScript.boundArriba = float.Parse(args[3], NumberStyles.Number, new CultureInfo("en-US"));
                followScript.SetMinZ(mainScript.boundIzquierdo);
                followScript.SetMaxZ(mainScript.boundDerecho);
                followScript.SetMinY(mainScript.boundAbajo);
                followScript.SetMaxY(mainScript.boundArriba);
                // Reads one more line past the values, which the main loop then steps over.
                line = reader.ReadLine();
            }
        }
        reader.Close();
        // Fade-in and the intro flag are set only after the whole file has been processed.
        mainScript.fadeIn();
        mainScript.introRunning = true;
        audio.loop = true;
        // Level 25 gets the boss track and the rio object; when more than one object is tagged
        // Caja, the last one in the search result is destroyed. Every other level hides rio.
        if (level == 25)
        {
            audio.clip = mainScript.bossMusic;
            mainScript.rio.SetActive(true);
            var cajas = GameObject.FindGameObjectsWithTag("Caja");
            if (cajas.Count() > 1)
                Destroy(cajas[cajas.Count() - 1]);

        }
        else
            mainScript.rio.SetActive(false);
        // The stored volume runs from 0 to 100; 75 becomes 0.75.
        audio.volume = Preferences.GetMusicVolume() / 100f;
        // && binds tighter than ||. Music starts when the flag tested first is false and either
        // the current level is 1 or nothing is playing, and never on level 28.
        if (!mainScript.esElMacDeEdu && mainScript.GetLevel() == 1 || !mainScript.esElMacDeEdu && !audio.isPlaying)
            if (level != 28)
                audio.Play();
        // Remaining bombs are reset to the count recorded in the Bombs section.
        mainScript.bombasRestantes = mainScript.GetBombas();
        // Frees assets that are no longer referenced, such as those of a discarded level.
        Resources.UnloadUnusedAssets();
        Debug.Log("Level " + level + " started en " + Time.realtimeSinceStartup);
        // GetComponentsInChildren includes the level root itself. Every object carrying a Listener
        // or Button component is sent Reset, so they start fresh even when the level object is
        // reused.
        foreach (Transform child in gameLevel.GetComponentsInChildren(typeof(Transform)))
        {
            if (child.gameObject.GetComponent("Listener") || child.gameObject.GetComponent("Button"))
                child.gameObject.SendMessage("Reset");
        }
        // With one player, levels 23 and 24 start on pooled rabbit 1, and other levels select
        // index 0, or -1 when no characters were added. With several players the order is rotated
        // first.
        if (mainScript.numeroJugadores == 1)
            if (level == 24 || level == 23)
                mainScript.SetSelectedCharacter(mainScript.GetRabbit(1));
            else
                mainScript.SetSelectedCharacter((mainScript.GetCharacters() <= 0) ? -1 : 0);
        else
        {
            mainScript.RotatePlayers();
            mainScript.SetSelectedCharacter((mainScript.GetCharacters() <= 0) ? -1 : 0);
        }
        // Stop then Play restarts the intro from its start; the speed of state Level<level> is set
        // to 1 before it is played again.
        animation.Stop();
        animation.Play();
        animation["Level" + level].speed = 1f;
        animation.Play();
        // The go time is the intro length from now, or 1 second without a clip; level 28 gets a
        // time so far ahead that it is never reached in play.
        if (level != 28)
            mainScript.SetGoTime(Time.time + ((!animation.clip) ? 1.0f : animation.clip.length));
        else
            mainScript.SetGoTime(Time.time + 1000000000);
        // A round is started only for intros longer than 2 seconds, and never on levels 25 or 28.
        if (animation.clip && animation.clip.length > 2f)
        {
            if (level != 25 && level != 28)
                mainScript.InvokeRonda();
        }

        // The level's own Animation, if it has one, is restarted too; GroundScript.Iniciar runs
        // after it.
        if (gameLevel.animation)
        {
            Debug.Log("Animación!");
            gameLevel.animation.Stop();
            gameLevel.animation.Play();
        }
        (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).Iniciar();

        // Depth of field focuses on the selected character, so GetSelectedCharacter must return an
        // object whenever the effect is enabled.
        var focusScript = (this.GetComponent(typeof(DepthOfFieldScatter)) as DepthOfFieldScatter);
        if (focusScript && focusScript.enabled)
            focusScript.focalTransform = mainScript.GetSelectedCharacter().transform;

        // GUI tagged for the other mode is destroyed: Single items when there are several players,
        // Multi items when there is one.
        if (mainScript.numeroJugadores > 1)
        {
            var GUIElements = GameObject.FindGameObjectsWithTag("Single");
            foreach (GameObject item in GUIElements)
            {
                Destroy(item);
            }
        }
        else
        {
            var GUIElements = GameObject.FindGameObjectsWithTag("Multi");
            foreach (GameObject item in GUIElements)
            {
                Destroy(item);
            }
        }
    }

    /// <summary>
    /// Background A sets low bloom on /Camera/CameraBackground in play mode (threshold 0.25, blur
    /// size 2) and shows only colinas. It records the background on the level's GroundScript, then
    /// reapplies MainScript's stored time of day through the matching routine.
    /// </summary>
    public virtual void fondoA(int level)
    {
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
        if (Application.isPlaying)
        {
            // In play mode the CameraBackground object must exist; its FastBloom component is
            // optional.
            var bloom = GameObject.Find("/Camera/CameraBackground");
            FastBloom script = (bloom.GetComponent(typeof(FastBloom)) as FastBloom);
            if (script != null)
            {
                script.threshhold = 0.25f;
                script.intensity = 0.5f;
                script.blurSize = 2f;
                script.resolution = FastBloom.Resolution.Low;
                script.blurIterations = 1;
                script.blurType = FastBloom.BlurType.Standard;
                script.CheckResources();
            }
        }
        cieloCilindro.SetActive(false);
        colinasAbajo.SetActive(false);
        colinasC.SetActive(false);
        colinas.SetActive(true);
        var gameLevel = mainScript.GetGameLevel();
        if (gameLevel)
            (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.A;
        // This is the time stored by the last routine that ran, not the one InitLevel is about to
        // apply.
        var timeOfDay = mainScript.GetTimeOfDay();
        if (timeOfDay == GroundScript.TimeOfDay.none) none(level);
        else if (timeOfDay == GroundScript.TimeOfDay.morning) morning(level);
        else if (timeOfDay == GroundScript.TimeOfDay.day) day(level);
        else if (timeOfDay == GroundScript.TimeOfDay.evening) evening(level);
        else if (timeOfDay == GroundScript.TimeOfDay.night) night(level);
    }

    /// <summary>
    /// Background B uses stronger bloom (threshold 0.5, blur size 5) and shows the sky cylinder and
    /// colinasAbajo. Unlike A and C, the bloom object is looked up before the play-mode check, so
    /// /Camera/CameraBackground must exist even outside play mode.
    /// </summary>
    public virtual void fondoB(int level)
    {
        var bloom = GameObject.Find("/Camera/CameraBackground");
        FastBloom script = (bloom.GetComponent(typeof(FastBloom)) as FastBloom);
        if (Application.isPlaying)
        {
            if (script != null)
            {
                script.threshhold = 0.5f;
                script.intensity = 0.5f;
                script.blurSize = 5f;
                script.resolution = FastBloom.Resolution.Low;
                script.blurIterations = 1;
                script.blurType = FastBloom.BlurType.Standard;
                script.CheckResources();
            }
        }
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));

        // The sky cylinder is shown only for this background.
        cieloCilindro.SetActive(true);
        colinasAbajo.SetActive(true);
        colinasC.SetActive(false);
        colinas.SetActive(false);
        var gameLevel = mainScript.GetGameLevel();
        if (gameLevel)
            (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.B;
        var timeOfDay = mainScript.GetTimeOfDay();
        if (timeOfDay == GroundScript.TimeOfDay.none) none(level);
        else if (timeOfDay == GroundScript.TimeOfDay.morning) morning(level);
        else if (timeOfDay == GroundScript.TimeOfDay.day) day(level);
        else if (timeOfDay == GroundScript.TimeOfDay.evening) evening(level);
        else if (timeOfDay == GroundScript.TimeOfDay.night) night(level);
    }

    /// <summary>
    /// Background C uses the same bloom settings as A, with only colinasC shown.
    /// </summary>
    public virtual void fondoC(int level)
    {
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
        if (Application.isPlaying)
        {
            var bloom = GameObject.Find("/Camera/CameraBackground");
            FastBloom script = (bloom.GetComponent(typeof(FastBloom)) as FastBloom);
            if (script != null)
            {
                script.threshhold = 0.25f;
                script.intensity = 0.5f;
                script.blurSize = 2f;
                script.resolution = FastBloom.Resolution.Low;
                script.blurIterations = 1;
                script.blurType = FastBloom.BlurType.Standard;
                script.CheckResources();
            }
        }
        cieloCilindro.SetActive(false);
        colinasAbajo.SetActive(false);
        colinasC.SetActive(true);
        colinas.SetActive(false);
        var gameLevel = mainScript.GetGameLevel();
        if (gameLevel)
            (gameLevel.GetComponent(typeof(GroundScript)) as GroundScript).fondo = Fondo.C;
        var timeOfDay = mainScript.GetTimeOfDay();
        if (timeOfDay == GroundScript.TimeOfDay.none) none(level);
        else if (timeOfDay == GroundScript.TimeOfDay.morning) morning(level);
        else if (timeOfDay == GroundScript.TimeOfDay.day) day(level);
        else if (timeOfDay == GroundScript.TimeOfDay.evening) evening(level);
        else if (timeOfDay == GroundScript.TimeOfDay.night) night(level);
    }

    /// <summary>
    /// Background D leaves bloom, scenery and lighting as they were.
    /// </summary>
    public virtual void fondoD(int level)
    {
        //no existe
    }

    /// <summary>
    /// Recolours every LuzDia light for morning, moving it under the level object outside play mode
    /// or when the stored time is neither morning nor day. That is when morning has just
    /// instantiated a prefab copy to supply the lights, and moving them keeps them when the copy is
    /// destroyed. The level object must be set.
    /// </summary>
    public virtual void morningPropiedades()
    {
        var luces = GameObject.FindGameObjectsWithTag("LuzDia");
        foreach (var luz in luces)
        {
            // && binds tighter than ||: true outside play mode, or in play mode when the stored
            // time is neither morning nor day.
            if ((!Application.isPlaying || mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.morning && mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.day))
            {
                luz.transform.parent = mainScript.GetGameLevel().transform;
            }
            // Tagged objects without a Light component are still reparented but otherwise left
            // alone.
            var foco = (luz.GetComponent(typeof(Light)) as Light);
            if (foco != null)
            {
                // Only directional and point lights are changed; other light types keep their
                // settings.
                switch (foco.type)
                {
                    case LightType.Directional:
                        // Directional lights whose name contains Arboles keep their settings; the
                        // others get intensity 0.5 and a yellow tint.
                        if (luz.name.Contains("Arboles") == false)
                        {
                            foco.intensity = 0.5f;
                            foco.color = new Color(231f / 255f, 231f / 255f, 0f / 255f, 255f / 255f);
                        }
                        break;
                    case LightType.Point:
                        // Point lights are split by name length: names under 17 characters get a
                        // dim 0.28, longer ones full intensity 1.
                        if (luz.name.Length < 17)
                        {
                            foco.intensity = 0.28f;
                            foco.color = new Color(54 / 255f, 64 / 255f, 0f / 255f, 255f / 255f);
                        }
                        else
                        {
                            foco.intensity = 1f;
                            foco.color = new Color(126 / 255f, 128 / 255f, 0f / 255f, 255f / 255f);
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Switches to morning. Outside play mode it removes all day lights and finds the level by the
    /// name Level&lt;level&gt;. It then instantiates a prefab copy at the level's pose to provide
    /// fresh day lights, recolours them, moves them under the level, destroys the copy and removes
    /// night lights. In play mode it returns early while cameraM is active or Background1 is
    /// missing, swaps lights only as needed, calls PlayGallo when coming from evening or night, and
    /// stores morning on MainScript.
    /// </summary>
    public virtual void morning(int level)
    {
        var background1 = GameObject.Find("/Background1");
        GameObject nivel = null;
        if (!Application.isPlaying)
        {

            if (!mainScript)
                mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {
                    // Outside play mode, a scenery object gets the Day message only if it is
                    // active.
                    if (script.fondo == Fondo.A)
                    {
                        RenderSettings.skybox = skyBoxMorning;
                        if (colinas.activeSelf)
                            destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        RenderSettings.skybox = skyBoxMorningB;
                        // sharedMaterial changes the material asset used by every renderer that
                        // shares it, which is what persists outside play mode.
                        cieloCilindro.renderer.sharedMaterial.color = new Color(0.8f, 0.8f, 163 / 255f, 1f);
                        if (colinasAbajo.activeSelf)
                            destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        RenderSettings.skybox = skyBoxMorningB;
                        cieloCilindro.renderer.sharedMaterial.color = new Color(0.8f, 0.8f, 163 / 255f, 1f);
                        if (colinasC.activeSelf)
                            destruir.Add(colinasC);
                    }
                    // A child named Colinas under the level also gets the message, when present.
                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Day");
                    }
                }
            }
            // In this branch Background1 must exist; only the play-mode branch checks for it.
            background1.SendMessage("Day");
            var luces = GameObject.FindGameObjectsWithTag("LuzDia");
            foreach (var luz in luces)
            {
                // DestroyImmediate is used because deferred Destroy is not allowed outside play
                // mode.
                DestroyImmediate(luz);
            }
            // Requires an object named Level<level> in the scene, which replaces whatever level
            // MainScript held.
            mainScript.SetGameLevel(GameObject.Find("Level" + level));
            // The copy only supplies lights: morningPropiedades moves its day lights under the
            // real level before the copy is destroyed.
            nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
            morningPropiedades();
            DestroyImmediate(nivel);
            // The level's remaining night lights are removed; those of the copy went with it.
            var luces2 = GameObject.FindGameObjectsWithTag("LuzNoche");
            foreach (var luz in luces2)
            {
                DestroyImmediate(luz);
            }
        }
        else
        {
            // Nothing changes while cameraM is active or Background1 is missing, and the stored
            // time of day is left as it was.
            if (mainScript.cameraM.activeSelf) return;
            if (!background1) return;
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {

                    if (script.fondo == Fondo.A)
                    {
                        // Background A also hides colinasAbajo here.
                        colinasAbajo.SetActive(false);
                        RenderSettings.skybox = skyBoxMorning;
                        destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        // In play mode, .material gives this renderer its own material instance,
                        // so the asset itself is left untouched.
                        cieloCilindro.renderer.material.color = new Color(0.8f, 0.8f, 163 / 255f, 1f);
                        RenderSettings.skybox = skyBoxMorningB;
                        destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        cieloCilindro.renderer.material.color = new Color(0.8f, 0.8f, 163 / 255f, 1f);
                        RenderSettings.skybox = skyBoxMorningB;
                        destruir.Add(colinasC);
                    }

                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Day");
                    }
                }
            }
            background1.SendMessage("Day");

            // Coming from evening or night, the scene has night lights and needs day lights. If
            // lights of both tags already exist, no copy is made. Otherwise a prefab copy supplies
            // them; they are recoloured and moved under the level, and the copy is destroyed at
            // the end of the frame.
            if (mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.evening || mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.night)
            {
                // True only when lights of both tags are already present in the scene.
                bool puedoCrear = GameObject.FindGameObjectsWithTag("LuzNoche").Length > 0 && GameObject.FindGameObjectsWithTag("LuzDia").Length > 0;
                if (!puedoCrear)
                    nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
                var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                morningPropiedades();
                if (!puedoCrear)
                    Destroy(nivel);
                ((sonidos)mainScript.emptySonido.GetComponent(typeof(sonidos))).PlayGallo();
            }
            else
            {
                // From morning, day or none, the existing day lights are only recoloured; they are
                // not reparented, since the stored time is already morning or day, or none.
                var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                morningPropiedades();
            }
            // Stored last, so morningPropiedades above still saw the previous time.
            mainScript.SetTimeOfDay(GroundScript.TimeOfDay.morning);
        }
        // In morning and day the level 19 mesh receives but does not cast shadows; evening and
        // night reverse this.
        if (mainScript.GetGameLevel() && level == 19)
        {
            mainScript.GetGameLevel().renderer.castShadows = false;
            mainScript.GetGameLevel().renderer.receiveShadows = true;
        }
        // Runs after both branches unless the play-mode branch returned early.
        mainScript.CheckHoles();
    }

    /// <summary>
    /// Recolours every LuzNoche light for evening, reparenting it under the level outside play mode
    /// or when the stored time is neither evening nor night, by the same rule morningPropiedades
    /// uses for day lights.
    /// </summary>
    public virtual void eveningPropiedades()
    {
        var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
        foreach (var luz in luces)
        {
            if ((!Application.isPlaying || mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.evening && mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.night))
            {
                luz.transform.parent = mainScript.GetGameLevel().transform;
            }
            var foco = (luz.GetComponent(typeof(Light)) as Light);
            if (foco != null)
            {

                switch (foco.type)
                {
                    case LightType.Directional:
                        // Directional lights without shadows get intensity 0.5 and a pink tint;
                        // shadow-casting ones only change colour, to orange.
                        if (foco.shadows == LightShadows.None)
                        {
                            foco.intensity = 0.5f;
                            foco.color = new Color(246 / 255f, 146 / 255f, 231 / 255f, 255f / 255f);
                        }
                        else
                            foco.color = new Color(250 / 255f, 150 / 255f, 0f / 255f, 255f / 255f);
                        break;
                    case LightType.Point:
                        // Point lights with names under 20 characters get a magenta tint. Longer
                        // names are tinted according to whether they contain Frente or Fondo, with
                        // Fondo lights also dropping to 0.35; any other long name is left
                        // unchanged.
                        if (luz.name.Length < 20)
                            foco.color = new Color(1f, 140 / 255f, 255 / 255f, 255f / 255f);
                        else
                        {
                            if (luz.name.Contains("Frente"))
                                foco.color = new Color(1f, 220 / 255f, 255 / 255f, 255f / 255f);
                            else if (luz.name.Contains("Fondo"))
                            {
                                foco.color = new Color(1f, 208 / 255f, 255 / 255f, 255f / 255f);
                                foco.intensity = 0.35f;
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Counterpart of morning for evening: it sends Night to scenery, sets the evening skyboxes and
    /// tint, and builds night lights from LuzNoche while removing LuzDia. Outside play mode the
    /// scenery object is messaged whether or not it is active, and in play mode no sound is played.
    /// </summary>
    public virtual void evening(int level)
    {
        var background1 = GameObject.Find("/Background1");
        GameObject nivel = null;
        if (!Application.isPlaying)
        {

            if (!mainScript)
                mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {
                    if (script.fondo == Fondo.A)
                    {
                        RenderSettings.skybox = skyBoxEvening;
                        destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        RenderSettings.skybox = skyBoxEveningB;
                        // Evening tint for the sky cylinder: red 0.8, green 163/255, blue 180/255.
                        cieloCilindro.renderer.sharedMaterial.color = new Color(0.8f, 163f / 255f, 180f / 255f, 1f);
                        destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        RenderSettings.skybox = skyBoxEveningB;
                        cieloCilindro.renderer.sharedMaterial.color = new Color(0.8f, 163f / 255f, 180f / 255f, 1f);
                        destruir.Add(colinasC);
                    }
                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Night");
                    }
                }
            }
            background1.SendMessage("Night");
            var luces2 = GameObject.FindGameObjectsWithTag("LuzNoche");
            foreach (var luz in luces2)
            {
                DestroyImmediate(luz);
            }
            // Same name lookup as morning; an object named Level<level> must exist.
            mainScript.SetGameLevel(GameObject.Find("Level" + level));
            nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
            eveningPropiedades();
            DestroyImmediate(nivel);
            var luces = GameObject.FindGameObjectsWithTag("LuzDia");
            foreach (var luz in luces)
            {
                DestroyImmediate(luz);
            }
        }
        else
        {
            if (mainScript.cameraM.activeSelf) return;
            if (!background1) return;
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {

                    if (script.fondo == Fondo.A)
                    {
                        RenderSettings.skybox = skyBoxEvening;
                        destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        RenderSettings.skybox = skyBoxEveningB;
                        cieloCilindro.renderer.material.color = new Color(0.8f, 163f / 255f, 180f / 255f, 1f);
                        destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        RenderSettings.skybox = skyBoxEveningB;
                        cieloCilindro.renderer.material.color = new Color(0.8f, 163f / 255f, 180f / 255f, 1f);
                        destruir.Add(colinasC);
                    }
                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Night");
                    }
                }
            }
            background1.SendMessage("Night");

            // From morning or day the night lights have to be brought in, either from objects
            // already present or from a temporary prefab copy, as in morning.
            if (mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.morning || mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.day)
            {
                bool puedoCrear = GameObject.FindGameObjectsWithTag("LuzNoche").Length > 0 && GameObject.FindGameObjectsWithTag("LuzDia").Length > 0;
                if (!puedoCrear)
                    nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
                var luces = GameObject.FindGameObjectsWithTag("LuzDia");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                eveningPropiedades();
                if (!puedoCrear)
                    Destroy(nivel);
            }
            else
            {
                var luces = GameObject.FindGameObjectsWithTag("LuzDia");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                eveningPropiedades();
            }
            mainScript.SetTimeOfDay(GroundScript.TimeOfDay.evening);
        }
        // At evening, level 19 casts but does not receive shadows.
        if (mainScript.GetGameLevel() && level == 19)
        {
            mainScript.GetGameLevel().renderer.castShadows = true;
            mainScript.GetGameLevel().renderer.receiveShadows = false;
        }
        mainScript.CheckHoles();
    }

    /// <summary>
    /// Lighter day switch that sets the day skybox. For background A it sends Day to colinas; for
    /// any other background it tints the sky cylinder grey and messages colinasAbajo. It then
    /// removes night lights, but neither recolours day lights nor stores a time of day, and
    /// Background1 must exist.
    /// </summary>
    public virtual void dayNew()
    {
        var background1 = GameObject.Find("/Background1");
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
        if (mainScript.GetGameLevel() != null)
        {
            var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
            if (script != null)
            {
                if (script.fondo == Fondo.A)
                {
                    RenderSettings.skybox = skyBoxDay;
                    colinas.SendMessage("Day");
                }
                else
                {
                    RenderSettings.skybox = skyBoxDayB;
                    cieloCilindro.renderer.sharedMaterial.color = new Color(0.8f, 0.8f, 0.8f, 1f);
                    colinasAbajo.SendMessage("Day");
                }
            }
        }
        background1.SendMessage("Day");
        // Destroy in play mode and DestroyImmediate outside it, where deferred Destroy is not
        // allowed.
        var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
        foreach (var luz in luces)
        {
            if (Application.isPlaying)
            {
                Destroy(luz);

            }
            else
            {
                DestroyImmediate(luz);
            }
        }

        mainScript.CheckHoles();
    }

    /// <summary>
    /// Night counterpart of dayNew: night skyboxes, Night messages, a blue tint for non-A
    /// backgrounds and removal of day lights, with no recolouring of night lights and no stored
    /// time.
    /// </summary>
    public virtual void nightNew()
    {
        var background1 = GameObject.Find("/Background1");
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
        if (mainScript.GetGameLevel() != null)
        {
            var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
            if (script != null)
            {
                if (script.fondo == Fondo.A)
                {
                    RenderSettings.skybox = skyBoxNight;
                    colinas.SendMessage("Night");
                }
                else
                {
                    RenderSettings.skybox = skyBoxNightB;
                    cieloCilindro.renderer.sharedMaterial.color = new Color(100f / 255f, 135f / 255f, 0.8f, 1f);

                    colinasAbajo.SendMessage("Night");
                }
            }
        }
        background1.SendMessage("Night");
        var luces = GameObject.FindGameObjectsWithTag("LuzDia");
        foreach (var luz in luces)
        {
            if (Application.isPlaying)
            {
                Destroy(luz);

            }
            else
            {
                DestroyImmediate(luz);
            }
        }

        mainScript.CheckHoles();
    }


    /// <summary>
    /// Recolours every LuzDia light for full day, with the same reparenting rule as
    /// morningPropiedades.
    /// </summary>
    public virtual void dayPropiedades()
    {
        var luces = GameObject.FindGameObjectsWithTag("LuzDia");
        foreach (var luz in luces)
        {
            if ((!Application.isPlaying || mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.morning && mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.day))
            {
                luz.transform.parent = mainScript.GetGameLevel().transform;
            }
            var foco = (luz.GetComponent(typeof(Light)) as Light);
            if (foco != null)
            {
                switch (foco.type)
                {
                    case LightType.Directional:
                        // Directional lights without Arboles in the name get intensity 0.59 and
                        // white.
                        if (luz.name.Contains("Arboles") == false)
                        {
                            foco.intensity = 0.59f;
                            foco.color = new Color(1f, 1f, 1f, 1f);
                        }
                        break;
                    case LightType.Point:
                        // Point lights with names under 17 characters get 0.28 and white; longer
                        // names get 1.7 with a grey-blue tint.
                        if (luz.name.Length < 17)
                        {
                            foco.intensity = 0.28f;
                            foco.color = new Color(1f, 1f, 1f, 1f);
                        }
                        else
                        {
                            foco.intensity = 1.7f;
                            foco.color = new Color(120 / 255f, 139 / 255f, 151 / 255f, 255f / 255f);
                        }
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Switches to day by the same two paths as morning, using the day skyboxes and a pale blue sky
    /// tint, with no sound.
    /// </summary>
    public virtual void day(int level)
    {
        var background1 = GameObject.Find("/Background1");
        GameObject nivel = null;
        if (!Application.isPlaying)
        {
            if (!mainScript)
                mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {
                    if (script.fondo == Fondo.A)
                    {
                        RenderSettings.skybox = skyBoxDay;
                        // Outside play mode, unlike morning, the scenery object is messaged even
                        // when it is inactive.
                        destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        RenderSettings.skybox = skyBoxDayB;
                        cieloCilindro.renderer.sharedMaterial.color = new Color(170f / 255f, 197f / 255f, 222f / 255f, 1f);
                        destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        RenderSettings.skybox = skyBoxDayB;
                        cieloCilindro.renderer.sharedMaterial.color = new Color(170f / 255f, 197f / 255f, 222f / 255f, 1f);
                        destruir.Add(colinasC);
                    }
                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Day");
                    }
                }
            }
            background1.SendMessage("Day");
            var luces = GameObject.FindGameObjectsWithTag("LuzDia");
            foreach (var luz in luces)
            {
                DestroyImmediate(luz);
            }
            mainScript.SetGameLevel(GameObject.Find("Level" + level));
            nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject; //creas uno nuevo y las obstáculos
            dayPropiedades();
            DestroyImmediate(nivel); //destruyes el nuevo nivel
            var luces2 = GameObject.FindGameObjectsWithTag("LuzNoche");
            foreach (var luz in luces2)
            {
                DestroyImmediate(luz);
            }
        }
        else
        {
            if (mainScript.cameraM.activeSelf) return;
            if (!background1) return;
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {

                    if (script.fondo == Fondo.A)
                    {
                        RenderSettings.skybox = skyBoxDay;
                        destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        // This play-mode path tints sharedMaterial, so the change applies to every
                        // renderer using that material, unlike the .material calls in the morning
                        // and evening play-mode paths.
                        cieloCilindro.renderer.sharedMaterial.color = new Color(170f / 255f, 197f / 255f, 222f / 255f, 1f);
                        RenderSettings.skybox = skyBoxDayB;
                        destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        cieloCilindro.renderer.sharedMaterial.color = new Color(170f / 255f, 197f / 255f, 222f / 255f, 1f);
                        RenderSettings.skybox = skyBoxDayB;
                        destruir.Add(colinasC);
                    }

                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Day");
                    }
                }
            }
            background1.SendMessage("Day");
            // From evening or night the day lights are brought in as in morning; otherwise the
            // existing ones are only recoloured.
            if (mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.evening || mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.night)
            {
                bool puedoCrear = GameObject.FindGameObjectsWithTag("LuzNoche").Length > 0 && GameObject.FindGameObjectsWithTag("LuzDia").Length > 0;
                if (!puedoCrear)
                    nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
                var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                dayPropiedades();
                if (!puedoCrear)
                    Destroy(nivel);
            }
            else
            {
                var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                dayPropiedades();
            }
            mainScript.SetTimeOfDay(GroundScript.TimeOfDay.day);
        }
        // In day, level 19 receives but does not cast shadows.
        if (mainScript.GetGameLevel() && level == 19)
        {
            mainScript.GetGameLevel().renderer.castShadows = false;
            mainScript.GetGameLevel().renderer.receiveShadows = true;
        }
        mainScript.CheckHoles();
    }

    /// <summary>
    /// Quick day lighting for the preview built by LoadLevelOnly. Night lights are destroyed at the
    /// end of the frame and day lights recoloured, and the B-style day skybox is set whatever the
    /// background; nothing is stored on MainScript.
    /// </summary>
    public virtual void dayRapido()
    {
        var luces2 = GameObject.FindGameObjectsWithTag("LuzNoche");
        foreach (var luz in luces2)
        {
            // Deferred Destroy is enough here because dayPropiedades only looks at LuzDia lights.
            Destroy(luz);
        }
        dayPropiedades();
        RenderSettings.skybox = skyBoxDayB;
    }

    /// <summary>
    /// Morning version of dayRapido, using the B-style morning skybox.
    /// </summary>
    public virtual void morningRapido()
    {
        var luces2 = GameObject.FindGameObjectsWithTag("LuzNoche");
        foreach (var luz in luces2)
        {
            Destroy(luz);
        }
        morningPropiedades();
        RenderSettings.skybox = skyBoxMorningB;
    }

    /// <summary>
    /// Evening version: day lights are destroyed, night lights recoloured for evening, and the
    /// B-style evening skybox set.
    /// </summary>
    public virtual void eveningRapido()
    {
        var luces = GameObject.FindGameObjectsWithTag("LuzDia");
        foreach (var luz in luces)
        {
            Destroy(luz);
        }

        eveningPropiedades();
        RenderSettings.skybox = skyBoxEveningB;
    }

    /// <summary>
    /// Night version; the skybox depends on the next day-array entry, as in night.
    /// </summary>
    public virtual void nightRapido()
    {
        var luces = GameObject.FindGameObjectsWithTag("LuzDia");
        foreach (var luz in luces)
        {
            Destroy(luz);
        }
        nightPropiedades();
        // With 4 entries and dayIndex 6, entry (6 + 1) % 4 = 3 is checked; if it is morning, the
        // Night2 skybox is used.
        if (mainScript.GetDayArray()[((mainScript.dayIndex + 1) % mainScript.GetDayArray().Count())] == GroundScript.TimeOfDay.morning)
            RenderSettings.skybox = skyBoxNight2B;
        else
            RenderSettings.skybox = skyBoxNightB;
    }

    /// <summary>
    /// Recolours every LuzNoche light for night, with the same reparenting rule as
    /// eveningPropiedades.
    /// </summary>
    public virtual void nightPropiedades()
    {
        var luces = GameObject.FindGameObjectsWithTag("LuzNoche");
        foreach (var luz in luces)
        {
            if ((!Application.isPlaying || mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.evening && mainScript.GetTimeOfDay() != GroundScript.TimeOfDay.night))
            {
                luz.transform.parent = mainScript.GetGameLevel().transform;
            }
            var foco = (luz.GetComponent(typeof(Light)) as Light);
            if (foco != null)
            {
                switch (foco.type)
                {
                    case LightType.Directional:
                        // Shadowless directional lights get intensity 1 and a muted green-grey;
                        // shadow-casting ones turn grey.
                        if (foco.shadows == LightShadows.None)
                        {
                            foco.intensity = 1f;
                            foco.color = new Color(163 / 255f, 169 / 255f, 138 / 255f, 255f / 255f);
                        }
                        else
                            foco.color = new Color(140 / 255f, 140 / 255f, 140 / 255f, 255f / 255f);
                        break;
                    case LightType.Point:
                        // Names under 20 characters get a cyan tint. Longer names containing
                        // Frente turn white, those containing Fondo turn white at 0.32, and others
                        // stay as they are.
                        if (luz.name.Length < 20)
                            foco.color = new Color(142 / 255f, 1f, 1f, 1f);
                        else
                        {
                            if (luz.name.Contains("Frente"))
                                foco.color = new Color(1f, 1f, 1f, 1f);
                            else if (luz.name.Contains("Fondo"))
                            {
                                foco.color = new Color(1f, 1f, 1f, 1f);
                                foco.intensity = 0.32f;
                            }

                        }
                        break;
                }
            }
        }

    }


    /// <summary>
    /// Switches to night. Outside play mode it follows the same rebuild as evening, but looks the
    /// level up by name only when MainScript holds none. In play mode the skybox depends on the
    /// next day-array entry, PlayBuho is called when coming from evening, and night is stored on
    /// MainScript.
    /// </summary>
    public virtual void night(int level)
    {
        var background1 = GameObject.Find("/Background1");
        GameObject nivel = null;
        if (!Application.isPlaying)
        {
            if (!mainScript)
                mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
            if (mainScript.GetGameLevel() != null)
            {
                var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                List<GameObject> destruir = new List<GameObject>();
                if (script != null)
                {
                    if (script.fondo == Fondo.A)
                    {
                        RenderSettings.skybox = skyBoxNight;
                        destruir.Add(colinas);
                    }
                    else if (script.fondo == Fondo.B)
                    {
                        RenderSettings.skybox = skyBoxNightB;
                        cieloCilindro.renderer.sharedMaterial.color = new Color(100 / 255f, 135 / 255f, 0.8f, 1f);
                        destruir.Add(colinasAbajo);
                    }
                    else
                    {
                        RenderSettings.skybox = skyBoxNightB;
                        cieloCilindro.renderer.sharedMaterial.color = new Color(100 / 255f, 135 / 255f, 0.8f, 1f);
                        destruir.Add(colinasC);
                    }
                    var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                    if (extra)
                        destruir.Add(extra.gameObject);
                    foreach (GameObject go in destruir)
                    {
                        go.SendMessage("Night");
                    }
                }
            }
            background1.SendMessage("Night");
            var luces2 = GameObject.FindGameObjectsWithTag("LuzNoche");
            foreach (var luz in luces2)
            {
                DestroyImmediate(luz);
            }
            // Unlike morning, day and evening, an existing level object is kept here.
            if (mainScript.GetGameLevel() == null)
                mainScript.SetGameLevel(GameObject.Find("Level" + level));
            nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
            nightPropiedades();
            DestroyImmediate(nivel);
            var luces = GameObject.FindGameObjectsWithTag("LuzDia");
            foreach (var luz in luces)
            {
                DestroyImmediate(luz);
            }
        }
        else
        {
            if (mainScript.cameraM.activeSelf) return;
            if (!background1) return;
            // When the entry after dayIndex is morning, the Night2 skyboxes are chosen; the block
            // below sets the same skybox again for each background.
            if (mainScript.GetDayArray()[((mainScript.dayIndex + 1) % mainScript.GetDayArray().Count())] == GroundScript.TimeOfDay.morning)
                RenderSettings.skybox = skyBoxNight2;
            if (mainScript.GetDayArray()[((mainScript.dayIndex + 1) % mainScript.GetDayArray().Count())] == GroundScript.TimeOfDay.morning)
            {
                if (mainScript.GetGameLevel() != null)
                {
                    var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                    List<GameObject> destruir = new List<GameObject>();
                    if (script != null)
                    {
                        if (script.fondo == Fondo.A)
                        {
                            RenderSettings.skybox = skyBoxNight2;
                            destruir.Add(colinas);
                        }
                        else if (script.fondo == Fondo.B)
                        {
                            RenderSettings.skybox = skyBoxNight2B;
                            cieloCilindro.renderer.material.color = new Color(100 / 255f, 135 / 255f, 0.8f, 1f);
                            destruir.Add(colinasAbajo);
                        }
                        else
                        {
                            RenderSettings.skybox = skyBoxNight2B;
                            cieloCilindro.renderer.material.color = new Color(100 / 255f, 135 / 255f, 0.8f, 1f);
                            destruir.Add(colinasC);
                        }

                        var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                        if (extra)
                            destruir.Add(extra.gameObject);
                        foreach (GameObject go in destruir)
                        {
                            go.SendMessage("Night");
                        }
                    }
                }
            }
            else
            {
                if (mainScript.GetGameLevel() != null)
                {
                    var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
                    List<GameObject> destruir = new List<GameObject>();
                    if (script != null)
                    {

                        if (script.fondo == Fondo.A)
                        {
                            RenderSettings.skybox = skyBoxNight;
                            destruir.Add(colinas);
                        }
                        else if (script.fondo == Fondo.B)
                        {
                            RenderSettings.skybox = skyBoxNightB;
                            cieloCilindro.renderer.material.color = new Color(100 / 255f, 135 / 255f, 0.8f, 1f);
                            destruir.Add(colinasAbajo);
                        }
                        else
                        {
                            RenderSettings.skybox = skyBoxNightB;
                            cieloCilindro.renderer.material.color = new Color(100 / 255f, 135 / 255f, 0.8f, 1f);
                            destruir.Add(colinasC);
                        }
                        var extra = mainScript.GetGameLevel().transform.Find("Colinas");
                        if (extra)
                            destruir.Add(extra.gameObject);

                        foreach (GameObject go in destruir)
                        {
                            go.SendMessage("Night");
                        }
                    }
                }
            }
            background1.SendMessage("Night");
            // PlayBuho is called only on the change from evening to night, checked before the
            // stored time is replaced.
            if (mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.evening)
                ((sonidos)mainScript.emptySonido.GetComponent(typeof(sonidos))).PlayBuho();
            // From morning or day the night lights are brought in as in evening; otherwise the
            // existing ones are only recoloured.
            if (mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.morning || mainScript.GetTimeOfDay() == GroundScript.TimeOfDay.day)
            {
                bool puedoCrear = GameObject.FindGameObjectsWithTag("LuzNoche").Length > 0 && GameObject.FindGameObjectsWithTag("LuzDia").Length > 0;
                if (!puedoCrear)
                    nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
                var luces = GameObject.FindGameObjectsWithTag("LuzDia");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                nightPropiedades();
                if (!puedoCrear)
                    Destroy(nivel);
            }
            else
            {
                var luces = GameObject.FindGameObjectsWithTag("LuzDia");
                foreach (var luz in luces)
                {
                    DestroyImmediate(luz);
                }
                nightPropiedades();
            }
            mainScript.SetTimeOfDay(GroundScript.TimeOfDay.night);
        }
        // At night, level 19 casts but does not receive shadows.
        if (mainScript.GetGameLevel() && level == 19)
        {
            mainScript.GetGameLevel().renderer.castShadows = true;
            mainScript.GetGameLevel().renderer.receiveShadows = false;
        }
        mainScript.CheckHoles();
    }

    /// <summary>
    /// Resets to no particular time of day. It stores none first, then sets day skyboxes and sends
    /// Day messages, reaching hill objects for non-A backgrounds only when they are active. In play
    /// mode lights are left as they are. Outside play mode every day and night light is removed and
    /// replaced by both kinds from a fresh prefab copy, all moved under the level.
    /// </summary>
    public virtual void none(int level)
    {
        var background1 = GameObject.Find("/Background1");
        if (!mainScript)
            mainScript = (MainScript)GameObject.Find("/Camera").GetComponent(typeof(MainScript));
        mainScript.SetTimeOfDay(GroundScript.TimeOfDay.none);
        if (mainScript.GetGameLevel() != null)
        {
            var script = (mainScript.GetGameLevel().GetComponent(typeof(GroundScript))) as GroundScript;
            if (script != null)
            {
                if (script.fondo == Fondo.A)
                {
                    RenderSettings.skybox = skyBoxDay;
                    colinas.SendMessage("Day");
                }
                else
                {
                    RenderSettings.skybox = skyBoxDayB;
                    cieloCilindro.renderer.sharedMaterial.color = new Color(0.8f, 0.8f, 0.8f, 1f);
                    // Only hill objects that are currently shown receive Day, so the hidden set
                    // belonging to another background is left alone.
                    if (colinasAbajo.activeSelf)
                        colinasAbajo.SendMessage("Day");
                    if (colinasC.activeSelf)
                        colinasC.SendMessage("Day");
                }
            }
        }
        background1.SendMessage("Day");
        if (!Application.isPlaying)
        {
            var luces = GameObject.FindGameObjectsWithTag("LuzDia");
            foreach (var luz in luces)
            {
                if (Application.isPlaying)
                {
                    Destroy(luz);

                }
                else
                {
                    DestroyImmediate(luz);
                }
            }
            luces = GameObject.FindGameObjectsWithTag("LuzNoche");
            foreach (var luz in luces)
            {
                if (Application.isPlaying)
                {
                    Destroy(luz);

                }
                else
                {
                    DestroyImmediate(luz);
                }
            }
            // Requires an object named Level<level>, which replaces MainScript's level.
            mainScript.SetGameLevel(GameObject.Find("Level" + level));
            var nivel = Instantiate(Resources.Load("Levels/Level" + level), mainScript.GetGameLevel().transform.position, mainScript.GetGameLevel().transform.rotation) as GameObject;
            // Lights of both tags from the copy are moved under the level, so both kinds survive
            // when the copy is destroyed below.
            luces = GameObject.FindGameObjectsWithTag("LuzDia");
            foreach (var luz in luces)
            {
                luz.transform.parent = mainScript.GetGameLevel().transform;
            }
            luces = GameObject.FindGameObjectsWithTag("LuzNoche");
            foreach (var luz in luces)
            {
                luz.transform.parent = mainScript.GetGameLevel().transform;
            }
            // Here the level 19 shadow setting is applied only outside play mode, as the same as
            // day.
            if (level == 19)
            {
                mainScript.GetGameLevel().renderer.castShadows = false;
                mainScript.GetGameLevel().renderer.receiveShadows = true;
            }

            DestroyImmediate(nivel);
        }
    }

    /// <summary>
    /// Builds a static preview of a level. The current level object is destroyed and the prefab
    /// from the first Level section is instantiated as minilevel with quick lighting for timeOfDay.
    /// It is then posed at the end of its intro clip and stripped of water, stray objects, scripts
    /// and sounds. Unlike InitLevel, it places no characters and reads no other sections, and a
    /// none time of day applies no lighting.
    /// </summary>
    public virtual void LoadLevelOnly(GroundScript.TimeOfDay timeOfDay, int level)
    {
        StreamReader reader = new StreamReader(Application.streamingAssetsPath + "/level" + level + ".txt");
        string line = reader.ReadLine();

        // Destroy is deferred, so the old level object is removed only at the end of the frame.
        Destroy(mainScript.GetGameLevel());
        var minilevel = mainScript.GetGameLevel();
        for (; line != null; line = reader.ReadLine())
        {
            if (line.StartsWith("Level"))
            {
                line = reader.ReadLine();
                string[] args = line.Split(',');
                var levelPosition = new Vector3(float.Parse(args[1], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[2], NumberStyles.Number, new CultureInfo("en-US")), float.Parse(args[3], NumberStyles.Number, new CultureInfo("en-US")));
                Debug.Log("La posición del nivel es " + levelPosition.x + ", " + levelPosition.y + "," + levelPosition.z);
                Debug.Log("************** Cargando nivel " + level + "...");
                mainScript.SetGameLevel(Instantiate(Resources.Load("Levels/" + args[0]), levelPosition, Quaternion.identity) as GameObject);
                minilevel = mainScript.GetGameLevel();
                // Same -90 degree turn about X through the spawn point as in InitLevel.
                minilevel.transform.RotateAround(levelPosition, Vector3.right, -90);
                // Renamed minilevel; MainScript now holds it as the game level.
                minilevel.name = "minilevel";
                switch (timeOfDay)
                {
                    case GroundScript.TimeOfDay.morning:
                        morningRapido();
                        break;
                    case GroundScript.TimeOfDay.day:
                        dayRapido();
                        break;
                    case GroundScript.TimeOfDay.evening:
                        eveningRapido();
                        break;
                    case GroundScript.TimeOfDay.night:
                        nightRapido();
                        break;
                }
                // The clip is chosen by prefab name as in InitLevel; its name is logged next, so
                // it must exist.
                animation.clip = animation.GetClip(args[0]);
                Debug.Log("Level Position = " + minilevel.transform.position + " with animation clip = " + animation.clip.name);

                minilevel.tag = "Ground";
                // Sampling at normalizedTime 1 with the state enabled and at full weight poses the
                // scene at the last frame of the intro without playing it; the state is disabled
                // again afterwards.
                var clipState = animation[args[0]];
                if (clipState)
                {
                    clipState.enabled = true;
                    clipState.weight = 1;
                    clipState.normalizedTime = 1f;
                    animation.Sample();
                    clipState.enabled = false;
                }

                // Every DynamicWater object in the scene is removed.
                var aguas = GameObject.FindGameObjectsWithTag("DynamicWater");
                foreach (var item in aguas)
                {
                    Destroy(item);
                }
                // Every Untagged object in the whole scene, not only in the preview, is destroyed
                // unless it is on layer 8; the preview root is tagged Ground and so is kept.
                var sobrantes = GameObject.FindGameObjectsWithTag("Untagged");
                foreach (var item in sobrantes)
                {
                    if (item.layer != 8)
                        Destroy(item);
                }
                // Only direct children of minilevel are visited. Component.name is the object's
                // name, so scripts stay only on objects named Caja or with nenufar in the name,
                // and all AudioSources on these children are removed.
                foreach (var item in minilevel.transform)
                {
                    foreach (var behaviour in (item as Transform).GetComponents<MonoBehaviour>())
                    {
                        Debug.Log(behaviour.name);
                        if (behaviour.name != "Caja" && !behaviour.name.Contains("nenufar"))
                            Destroy(behaviour);
                    }
                    foreach (var source in (item as Transform).GetComponents<AudioSource>())
                        Destroy(source);
                }
                // Only the first Level section is used.
                break;
            }
        }
        reader.Close();
    }

    /// <summary>
    /// Returns the star thresholds cached by Start for level i; indices 0, 29 and 30 give zero, a
    /// negative index or one above 30 throws, and the list is null before Start has run.
    /// </summary>
    public virtual Vector3 GetRecord(int i)
    {
        return listaPuntos[i];
    }
}
