/*
 * Holds the shared game state for one scene as a Unity component: input flags, the selected
 * character, pooled bombs, penguins, rabbits and turtles, sun pickups, records and map objects.
 * Other scripts read and change that state through the small accessor methods. PrepareLevel clears
 * the per-level state, hides the map objects and turns off every pooled actor. InitLevel then
 * passes the level number to LevelLoader. Round numbers and sun flags are read from the Mapa
 * component on the static mapa object, which is switched on for the query and then switched off or
 * restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using EleckTek;
using UnityScript.Lang;

/// <summary>
/// RequireComponent makes Unity add an Animation and an AudioSource with this script; InvokeRonda
/// reads the Animation's clip length, so that component must exist.
/// </summary>
[System.Serializable]
[RequireComponent (typeof (Animation))]
[RequireComponent (typeof (AudioSource))]
public class IslaBombaScript : MonoBehaviour
{
    public int playerPausing = 1;
    public float zOffsetZoom;
    public bool quitarTextura;
    public int cargandoPartida = 0;
    public GameObject spinWheel;
    public GameObject backButton1;
    public GameObject backButton2;
    public GameObject backButton3;
    public GameObject deleteButton;
    public GameObject copyButton;
    public GameObject whatPartida;
    public GameObject seguroPartida;
    public GameObject whatPartidaCopiar;
    public GameObject dondePartida;
    public GameObject windowBack;
    public GameObject playerNum1;
    public GameObject playerNum2;
    public GameObject playerNum3;
    public GameObject howManyPlayers;
    public GameObject profile1;
    public GameObject profile2;
    public GameObject profile3;
    public GameObject selectGame;
    protected int profileSelected;
    protected float timeStartLevel;
    public GameObject pressCartel;
    public GameObject selector;
    public bool torneo;
    public string version;
    public bool swapDisponible;
    protected bool derechaFija;
    public GameObject bombaM1;
    public GameObject bombaM2;
    public GameObject bombaM3;
    public GameObject bombaM4;
    public GameObject bombaRIGHT;
    public GameObject bombaLEFT;
    public GameObject bombaUP;
    public GameObject bombaDOWM;
    protected List<GroundScript.TimeOfDay> dayArray;
    public int dayIndex;
    public Shader blurShader;
    public GameObject _panelMainScreen;
    public GameObject _panelMainScreen2;
    public GameObject _continuar;
    public GameObject _reiniciar;
    public GameObject _salir;
    public GameObject _pausa;
    public GameObject _logoMENU;
    public GameObject _transparentBackground;
    public GameObject mensaje;
    public GameObject sol1;
    public GameObject sol2;
    public GameObject sol3;
    public GameObject recordFinal;
    public int numeroJugadores = 1;
    protected int maxVidas;
    public List<bool> solCogido;
    public List<int> misRecords;
    public int record = 10;
    public int recordOriginal = 10;
    public List<int> muertes;
    public List<int> reinicios;
    public GameObject emptySonido;
    protected float timeInMenu = -1f;
    protected float timeInMainScreen = -1f;
    public const float GAME_SPEED = 1.35f;
    public GameObject rio;
    public bool special;
#region DEFINITION: var
protected System.Collections.ArrayList _a_;

#endregion
    /// <summary>
    /// Lives start at the constant VIDAS, which is 5.
    /// </summary>
    public int vidas = VIDAS;
    public int soles;
    public GameObject SI;
    public GameObject NO;
    public GameObject SEGURO;
    public bool sino;
    public bool si;
    public GameObject mainScreen;
    public GameObject demoRapida;
    public GameObject demoCompleta;
    public GameObject opciones;
    public Material materialConSol;
    public Material materialSinSol;
    public Material materialSolForbidden;
    protected float tiempoMargen;
    protected int vidasDadasPorPuntos;
    public int oneStar;
    public int twoStars;
    public int threeStars;
    protected PauseController pauseController;
    public bool paused;
    /// <summary>
    /// ResetAnimation sets this back to -1.
    /// </summary>
    protected float animPos = -1f;
    protected float goTime = -1f;
    public bool haEmpezado = true;
    public bool tieneSol;
    protected int puntosTotales;
    protected float previousTimeScale;
    public int menuItemSelected;
    public int previousMenuItemSelected;
    protected GameObject background;
    protected float realTimeStartGame;
    /// <summary>
    /// Each invoking flag below pairs with a time field; ResetInvocaciones clears every flag but
    /// leaves the time fields as they are.
    /// </summary>
    protected bool invocadoVolverZoomNormal;
    protected float tiempoVolverZoomNormal = -1f;
    protected bool invokingLoadLevel;
    protected float timeToLoadLevel = -1f;
    protected bool invokingReload;
    protected float timeToReload = -1f;
    protected bool invokingBackToTarget;
    protected float timeToBackToTarget = -1f;
    protected bool invokingfadeOut;
    protected float timeToBackToFadeOut = -1f;
    protected bool invokingTurbo;
    protected float timeToTurbo = -1f;
    protected bool invokingFastFadeIn;
    protected float timeToFastFadeIn = -1f;
    protected bool invokingRonda;
    public bool fullVersion;
    public bool esElMacDeObnorix;
    public bool esElMacDeEdu;
    public bool rentaLia;
    public bool versionFeria;
    public bool versionNoFeriaIniciada;
    public int level;
    public int levelIndex;
    protected GameObject gameLevel;
    protected GameObject gameNextLevel;
    protected Transform target;
    /// <summary>
    /// Read and written only through GetBombas and SetBombas.
    /// </summary>
    protected int bombas = 1;
    public AudioClip victoryMusic;
    public AudioClip derrotaMusic;
    public AudioClip selvaMusic;
    public AudioClip selvaMusicNight;
    public AudioClip technoSelvaMusic;
    public AudioClip undergroundMusic;
    public AudioClip mainThemeMusic;
    public AudioClip mapMusic;
    public AudioClip bossMusic;
    public float boundIzquierdo;
    public float boundDerecho;
    public float boundArriba;
    public float boundAbajo;
    public bool tutorial;
    protected GameObject victoriaLetrero;
    protected Transform fadeMesh;
    public Language language;
    protected bool restarting;
    protected bool zooming;
    protected float journeyTime = 500f;
    protected float startTime;
    protected float zoomOutjourneyTime = 3f;
    protected bool victoria;
    protected bool control;
    protected int puntos;
    protected float defaultFadeTime = 1f;
    /// <summary>
    /// These pools are read by raw index in GetBomba, GetPenguin and GetTurtle, and PrepareLevel
    /// deactivates them; null entries are allowed there and are skipped.
    /// </summary>
    protected List<GameObject> bombs;
    protected List<GameObject> penguins;
    protected List<GameObject> conejos;
    protected List<GameObject> tortugas;
    /// <summary>
    /// The two rabbits are static, so every instance of this script shares them; GetRabbit picks
    /// between them.
    /// </summary>
    [System.NonSerialized]
    public static GameObject conejo1;
    [System.NonSerialized]
    public static GameObject conejo2;
    public GameObject loader;
    public int bombasRestantes = 1000;
    protected GroundScript.TimeOfDay timeOfDay;
    public Material skyBoxIntro;
    public Vector3 explosion;
    public int bombasMax = 4;
    public int penguinsMax = 1;
    public int conejosMax = 2;
    public int tortugasMax = 1;
    /// <summary>
    /// The literal 4 + 1 + 2 + 1 = 8 matches the default maxima for bombs, penguins, rabbits and
    /// turtles, but it is fixed and does not change if those maxima are edited.
    /// </summary>
    public int elemensToLoad = 4 + 1 + 2 + 1;
    protected GameObject selectedCharacter;
    /// <summary>
    /// SetSelectedCharacter searches this list in a circle, starting from charIndex.
    /// </summary>
    protected List<GameObject> characters;
    protected List<GameObject> bombList;
    /// <summary>
    /// Fuse lengths, one per bomb; AddMecha appends a 0 and SetBombaLength overwrites one entry by
    /// its 1-based number.
    /// </summary>
    protected List<float> mechaList;
    protected int charIndex;
    protected bool sinPulsarL;
    protected bool sinPulsarR;
    protected bool sinPulsarL2;
    protected bool sinPulsarR2;
    protected bool sinPulsarRestart;
    protected List<GameObject> resetableList;
    protected Vector2 lastMousePosition;
    protected int mouseStaticIterations;
    public bool allLoaded;
    public bool mogaConnected;
    public bool started;
    protected float timeLastPlayerChange = -1f;
    public List<int> levels;
    public List<int> levelsCompleta;
    public List<int> levelsRapida;
    public bool introRunning;
    protected float remainTime;
    public bool derrota;
    public Vector3 oldPos;
    public Vector3 targetZoomPos;
    public bool isZoomingOut;
    public bool haVuelto;
    public bool volviendo;
    public bool isLeft;
    public bool isRight;
    public bool isAPressed;
    public bool isBPressed;
    public bool isCirculitoPressed;
    public bool isTaking;
    public bool isCarrying;
    public bool isATablet;
    public float lob;
    protected float timeLastMenuChange = -1f;
    protected bool sinPulsarMenu = true;
    protected bool sinPulsarAction = true;
    /// <summary>
    /// VIDAS is a constant, so it is static and is never serialized anyway; it only supplies the
    /// starting value of vidas.
    /// </summary>
    [System.NonSerialized]
    protected const int VIDAS = 5;
    protected Vector3 solPosition;
    public MainMenu mainMenu = MainMenu.Nada;
    public int rapida;
    public GameObject cameraM;
    /// <summary>
    /// Static and shared; PrepareLevel looks it up by the root path "/Mapa" when it is still null.
    /// </summary>
    [System.NonSerialized]
    public static GameObject mapa;
    public GameObject conejoMapa;
    public GameObject penguinMapa;
    public GameObject tortugaMapa;
    protected GameObject cameraMapa;
    protected GameObject isla;
    protected GameObject waterModule;
    protected GameObject waterSurface;
    public bool isDemoRapida;
    public bool menuStarted;
    protected float timeStartIntro;
    protected List<int> rotatingPlayers;
    protected int rotatingIndex = -1;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject emptyPlayer;
    public bool controlledZoomOut;
    public bool noControlledZoomOut;
    public float xPos;
    public float yPos;
    public float zPos;
    public Quaternion rot;
public virtual bool GetVictoria ()
{
    return this.victoria;
}
public virtual List<GameObject> GetResetableList ()
{
    return this.resetableList;
}
public virtual GameObject GetRabbit ( int r )
{
    // An argument of 0 returns conejo1, and any other value, such as 1, -1 or 5, returns conejo2.
    return r != 0 ? conejo2 : conejo1;
}
public virtual GameObject GetBomba ( int b )
{
    // Indexes the pool directly, so b must be below the pool's count or List throws
    // ArgumentOutOfRangeException.
    return this.bombs[b];
}
public virtual GameObject GetPenguin ( int p )
{
    return this.penguins[p];
}
public virtual GameObject GetTurtle ( int t )
{
    return this.tortugas[t];
}
public virtual bool GetObnorix ()
{
    return this.esElMacDeObnorix;
}
public virtual Vector3 GetSolPosition ()
{
    return this.solPosition;
}
public virtual void SetSolPosition ( Vector3 pos )
{
    this.solPosition = pos;
}
public virtual List<GroundScript.TimeOfDay> GetDayArray ()
{
    return this.dayArray;
}
public virtual bool TengoYaElSol ()
{
    // solCogido is indexed by the level number, not by levelIndex, so it needs more entries than
    // the highest level number in use.
    return this.solCogido[this.level];
}
public virtual bool isFantasticOrUltra ()
{
    // Compares the name of the active quality level with "Fantastic" and then with "Ultra";
    // string.Equals needs an exact, case-sensitive match.
    bool isHighQuality = QualitySettings.names[QualitySettings.GetQualityLevel()].Equals("Fantastic");
    if(!isHighQuality)
    {
        isHighQuality = QualitySettings.names[QualitySettings.GetQualityLevel()].Equals("Ultra");
    }
    return isHighQuality;
}
public virtual bool GetDerrota ()
{
    return this.derrota;
}
public virtual bool IsRestarting ()
{
    return this.restarting;
}
public virtual void SetLob ( float l )
{
    this.lob = l;
}
public virtual void SetTarget ( Transform t )
{
    this.target = t;
}
public virtual void machacaLob ( float l )
{
    // Stores the value and then forwards it to the Penguin component of the selected character, so
    // a character with a Penguin component must already be selected.
    SetLob(l);
    ((Penguin)this.GetSelectedCharacter().GetComponent(typeof(Penguin))).machacaLob(l);
}
public virtual void SetTimeOfDay ( GroundScript.TimeOfDay t )
{
    this.timeOfDay = t;
}
public virtual GroundScript.TimeOfDay GetTimeOfDay ()
{
    return this.timeOfDay;
}
public virtual GameObject GetSelectedCharacter ()
{
    return this.selectedCharacter;
}
public virtual GameObject GetSelectedCharacter ( int player )
{
    // Player 1 maps to player1 and 2 to player2; any other number, including 0 or 3, returns
    // player3.
    switch(player)
    {
    case 1:
    {
    return this.player1;
    }
    case 2:
    {
    return this.player2;
    }
    default:
    {
    return this.player3;
    }
    }
}
public virtual List<GameObject> GetPlayers ()
{
    return this.characters;
}
public virtual void SetIsTaking ( bool i )
{
    this.isTaking = i;
}
public virtual void SetIsCarrying ( bool i )
{
    this.isCarrying = i;
}
public virtual bool GetControl ()
{
    return this.control;
}
public virtual int GetBombas ()
{
    return this.bombas;
}
public virtual void SetBombas ( int n )
{
    this.bombas = n;
}
public virtual Vector3 GetExplosion ()
{
    return this.explosion;
}
public virtual int GetCharacters ()
{
    return this.characters.Count;
}
public virtual GameObject GetGameLevel ()
{
    return this.gameLevel;
}
public virtual void SetGameLevel ( GameObject gl )
{
    this.gameLevel = gl;
}
public virtual int GetRonda ()
{
    // Saves the map's active state, switches the map on to query the current square, and puts the
    // saved state back. The round is the 1-based position of level in that square's levels: with
    // levels [7,8,9] and level 8, IndexOf gives 1 and the round is 2. A level missing from the
    // list gives 0.
    bool mapaActivo = IslaBombaScript.mapa.activeSelf;
    IslaBombaScript.mapa.SetActive(true);
    Casilla casilla = ((Mapa)IslaBombaScript.mapa.GetComponent(typeof(Mapa))).GetCasillaActual();
    int ronda = casilla.levels.IndexOf(level) + 1;
    IslaBombaScript.mapa.SetActive(mapaActivo);
    return ronda;
}
public virtual int GetLevel ()
{
    // A levelIndex of 0 counts as not yet computed, so it is looked up again on every call while
    // it stays 0. With levels [3,5,9] and level 5 it is cached as 1 and the method returns 2. Once
    // a value other than 0 is cached, later changes to level are not seen until levelIndex goes
    // back to 0. A level missing from levels caches -1 and the method returns 0.
    if(levelIndex == 0)
    {
        this.levelIndex = this.levels.IndexOf(level);
    }
    return levelIndex + 1;
}
public virtual int GetPuntos ()
{
    return this.puntos;
}
public virtual int GetPuntosTotales ()
{
    // With no records loaded, the total is reported as 0 whatever puntosTotales holds.
    if(this.misRecords.Count <= 0)
    {
        return 0;
    }
    return this.puntosTotales;
}
public virtual void SetBombaLength ( Vector2 v )
{
    // v.x is the 1-based fuse number, rounded first, and v.y is the new length. For example, (2.4,
    // 3.5) rounds to 2, so entry 1 becomes 3.5. Numbers past the end of mechaList are ignored, and
    // v.x must round to at least 1.
    int mechaIndex = (int)(Mathf.Round(v.x) - 1);
    float longitud = v.y;
    if(mechaIndex < this.mechaList.Count)
    {
        this.mechaList[mechaIndex] = longitud;
    }
}
public virtual void SetSelectedCharacter ( int s )
{
    // A negative index means no character is selected.
    if(s >= 0)
    {
        this.SetSelectedCharacter(this.characters[s]);
    }
    else
    {
        this.SetSelectedCharacter(null);
    }
}
public virtual void SetSelectedCharacter ( GameObject character )
{
    if(character)
    {
        // Steps forward from the last charIndex and wraps to 0 at the end, so the search always
        // finds the character; the character must be in characters. charIndex keeps its position,
        // so the next search starts from the current character.
        while(this.characters[this.charIndex] != character)
        {
            this.charIndex++;
            if(this.charIndex == this.characters.Count)
            {
                this.charIndex = 0;
            }
        }
        this.selectedCharacter = this.characters[this.charIndex];
        // The camera follow target changes only with one player or one character; otherwise this
        // leaves the camera target alone.
        if(this.numeroJugadores == 1 || this.GetCharacters() == 1)
        {
            ((SmoothFollow2D)this.GetComponent(typeof(SmoothFollow2D))).SetTarget(this.selectedCharacter.transform);
        }
    }
    else if(this.numeroJugadores == 1 || this.GetCharacters() == 1)
    {
        ((SmoothFollow2D)this.GetComponent(typeof(SmoothFollow2D))).SetTarget(null);
    }
    // The change time is stamped even when nothing is selected.
    this.timeLastPlayerChange = Time.time;
}
public virtual void SetDirection ( bool left , bool right )
{
    this.isLeft = left;
    this.isRight = right;
}
public virtual void SetAPressed ( bool aPressed )
{
    this.isAPressed = aPressed;
}
public virtual void SetBPressed ( bool bPressed )
{
    this.isBPressed = bPressed;
}
public virtual void SetCirculitoPressed ( bool cPressed )
{
    this.isCirculitoPressed = cPressed;
}
public virtual void SetLevels ( List<int> _levels )
{
    Debug.Log("Cambiando niveles");
    this.levels.Clear();
    int nivel;
    // Clears levels and then copies each entry of _levels through the Boo runtime enumerator,
    // unboxing each one as an int.
    IEnumerator enumerador = UnityRuntimeServices.GetEnumerator(_levels);
    while(enumerador.MoveNext())
    {
        nivel = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(enumerador.Current);
        this.levels.Add(nivel);
        UnityRuntimeServices.Update(enumerador, nivel);
    }
}
public virtual Vector3 GetSoles ()
{
    // Reads sun flags only when the map exists and the map camera and both camera objects exist
    // but are inactive; otherwise it returns Vector3.zero.
    if(IslaBombaScript.mapa != null && this.cameraM && !this.cameraM.activeSelf && this.cameraMapa && !this.cameraMapa.activeSelf)
    {
        IslaBombaScript.mapa.SetActive(true);
        Casilla casilla = ((Mapa)IslaBombaScript.mapa.GetComponent(typeof(Mapa))).GetCasillaActual();
        if(casilla != null)
        {
            // Each component is 1 if the sun of that level in the current square has been
            // collected, else 0; the square needs at least three levels.
            float primerSol = !this.solCogido[casilla.levels[0]] ? 0 : 1f;
            float segundoSol = !this.solCogido[casilla.levels[1]] ? 0 : 1f;
            float tercerSol = !this.solCogido[casilla.levels[2]] ? 0 : 1f;
            // A sun picked up in the current level counts as collected even before solCogido is
            // updated. For example, with square levels [4,5,6], solCogido[4] true, level 6 and
            // tieneSol set, the result is (1,0,1).
            if(this.tieneSol)
            {
                int nivelActual = this.level;
                if(nivelActual == casilla.levels[0])
                {
                    primerSol = 1f;
                }
                else if(nivelActual == casilla.levels[1])
                {
                    segundoSol = 1f;
                }
                else if(nivelActual == casilla.levels[2])
                {
                    tercerSol = 1f;
                }
            }
            // Unlike GetRonda, the map is left switched off after the query instead of going back
            // to its earlier state.
            IslaBombaScript.mapa.SetActive(false);
            return new Vector3(primerSol, segundoSol, tercerSol);
        }
        IslaBombaScript.mapa.SetActive(false);
    }
    return Vector3.zero;
}

public virtual void AddCharacter ( GameObject p )
{
    this.characters.Add(p);
}
public virtual void AddBomb ( GameObject b )
{
    this.bombList.Add(b);
}
public virtual void AddMecha ()
{
    this.mechaList.Add(0f);
}
public virtual void SetGoTime ( float t )
{
    this.goTime = t;
}
public virtual void InvokeRonda ()
{
    // Schedules the intro to start two seconds before the animation clip ends: a 5-second clip at
    // Time.time 10 gives 13.
    this.timeStartIntro = Time.time + (this.animation.clip.length - 2f);
    this.invokingRonda = true;
}
public virtual void ResetInvocaciones ()
{
    this.invocadoVolverZoomNormal = false;
    this.invocadoVolverZoomNormal = false;
    this.invokingLoadLevel = false;
    this.invokingReload = false;
    this.invokingBackToTarget = false;
    this.invokingfadeOut = false;
    this.invokingTurbo = false;
    this.invokingFastFadeIn = false;
    this.invokingRonda = false;
    // Pushes the intro start far ahead, replacing any time InvokeRonda set.
    this.timeStartIntro = 100000;
}
public virtual void ResetAnimation ()
{
    this.animPos = -1;
}
public virtual void PrepareLevel ()
{
    this.derechaFija = false;
    // The camera and map are found by root path only if they are not already assigned, so an
    // Inspector value takes priority.
    if(this.cameraM == null)
    {
        this.cameraM = GameObject.Find("/CameraM");
    }
    if(IslaBombaScript.mapa == null)
    {
        IslaBombaScript.mapa = GameObject.Find("/Mapa");
    }
    Debug.Log(this.cameraM);
    Debug.Log(IslaBombaScript.mapa);
    Debug.Log(this.penguinMapa);
    Debug.Log(this.conejoMapa);
    Debug.Log(this.tortugaMapa);
    // Switches off the map camera, the map and its three map characters; all five references must
    // be set or SetActive throws.
    this.cameraM.SetActive(false);
    IslaBombaScript.mapa.SetActive(false);
    this.penguinMapa.SetActive(false);
    this.conejoMapa.SetActive(false);
    this.tortugaMapa.SetActive(false);
    // Only non-null, active resetables receive Reset, so inactive ones keep their old state;
    // SendMessage with no options logs an error if an object has no Reset receiver.
    foreach(GameObject resetable in this.GetResetableList())
    {
        if(resetable && resetable.activeSelf)
        {
            resetable.SendMessage("Reset");
        }
    }
    this.ResetAnimation();
    this.tieneSol = false;
    this.ResetInvocaciones();
    this.timeLastPlayerChange = Time.time;
    this.isZoomingOut = false;
    this.haVuelto = false;
    this.volviendo = false;
    this.isLeft = false;
    this.isRight = false;
    this.isAPressed = false;
    this.isBPressed = false;
    this.isCirculitoPressed = false;
    this.isTaking = false;
    this.isCarrying = false;
    this.restarting = false;
    this.zooming = false;
    this.control = false;
    this.victoria = false;
    this.derrota = false;
    this.controlledZoomOut = false;
    this.noControlledZoomOut = false;
    this.puntos = 0;
    // Clearing the characters and setting charIndex to 0 means characters added later with
    // AddCharacter are searched from the start.
    this.selectedCharacter = null;
    this.characters.Clear();
    this.bombList.Clear();
    this.mechaList.Clear();
    this.charIndex = 0;
    // Pooled actors are deactivated, not destroyed, so the same objects can be reused for the next
    // level.
    foreach(GameObject bomba in this.bombs)
    {
        if(bomba != null)
        {
            bomba.SetActive(false);
        }
    }
    foreach(GameObject penguin in this.penguins)
    {
        if(penguin != null)
        {
            penguin.SetActive(false);
        }
    }
    foreach(GameObject conejo in this.conejos)
    {
        if(conejo != null)
        {
            conejo.SetActive(false);
        }
    }
    foreach(GameObject tortuga in this.tortugas)
    {
        if(tortuga != null)
        {
            tortuga.SetActive(false);
        }
    }
}
public virtual void InitLevel ()
{
    Debug.Log("Iniciando nivel " + this.level);
    // Logs the level and passes only the level number to the LevelLoader singleton.
    LevelLoader.Instance().InitLevel(this.level);
}
public virtual void JugarYa ()
{
}
public virtual void CompletaDelayed ()
{
}
public virtual void RapidaDelayed ()
{
}
public virtual void PlayFromMap ( bool s )
{
}
public virtual void Opciones ()
{
}
public virtual void HideOptions ()
{
}
public virtual void Completa ()
{
}
public virtual void Rapida ()
{
}
public virtual void CogeSol ( string n )
{
}
public virtual void CreateSol ()
{
}
public virtual void RotatePlayers ()
{
}
public virtual void Menu ()
{
}
public virtual void showMainMenu ()
{
}
public virtual void LoadBomb ( int j )
{
}
public virtual void LoadPenguin ( int j )
{
}
public virtual void LoadRabbit ( int j )
{
}
public virtual void LoadTurtle ( int j )
{
}
public virtual bool IsApuntando ()
{
    return false;
}
public virtual void reloadCharacters ()
{
}
public virtual void LoadCharacters ()
{
}
public virtual  bool isDemoCompleta ()
{
    return false;
}
public virtual void loadAllElements ()
{
}
public virtual void showMessage ( string s )
{
}
public virtual void HideSoles ()
{
}
public virtual void ShowSoles ( int l1 , int l2 , int l3 )
{
}
public virtual void DesaparecerMensaje ()
{
}
public virtual void No ()
{
}
public virtual void GreenlightClicked ()
{
}
public virtual void TwitterClicked ()
{
}
public virtual void FacebookClicked ()
{
}
public virtual void Salir ()
{
}
public virtual void BackToMap ()
{
}
public virtual void HideAds ()
{
}
public virtual void ShowAds ()
{
}
public virtual void SendInforme ( bool derrotado , bool victorioso )
{
}
public virtual IEnumerator SalirYa ()
{
 return UnityRuntimeServices.EmptyEnumerator;
}
public virtual void SalirDelTodo ()
{
}
    public virtual void Continuar ()
    {
    }
    public virtual void Reiniciar ()
    {
    }
    public virtual void RestoreButtonColliders ()
    {
    }
    public virtual void Volver ()
    {
    }
    public virtual void Perfil1 ()
    {
    }
    public virtual void Perfil2 ()
    {
    }
    public virtual void Perfil3 ()
    {
    }
    public virtual void PerfilGoAhead ()
    {
    }
    public virtual void Victoria ()
    {
    }
    public virtual void turbo ()
    {
    }
    public virtual void fastFadeIn ()
    {
    }
    public virtual void estrellasEnded ()
    {
    }
    public virtual void showAlarm ()
{
}
public virtual void oscuro ()
{
}
public virtual void fadeIn ()
{
}
public virtual void fadeOut ()
{
}
public virtual void fadeIn ( float t )
{
}
public virtual void fadeOut ( float t )
{
}
public virtual void OnPostRender ()
{
}
public virtual void DerechaFija ( bool v )
{
}
public virtual void OtroZoomOut ()
{
}
public virtual void OtroZoomOut2 ()
{
}
public virtual void VolverDelOtroZoomOut ()
{
}
public virtual void FueraOtroZoom ()
{
}
public virtual void Awake ()
{
}
public virtual void Start ()
{
}
public virtual void InitControllers ()
{
}
public virtual void UpdateGameLogic ()
{
}
public virtual void showMainMenuDelayed ()
{
}
public virtual void CheckHoles ()
{
}
public virtual void DestruirTodo ()
{
}
public virtual void loadLevel ()
{
}
public virtual void AddResetableGameObject ( GameObject go )
{
}
public virtual void reloadLevel ()
{
}
public virtual void go ()
{
}
public virtual void RefreshEmptyPlayer ()
{
}
public virtual void Zoom ()
{
}
public virtual void ZoomWithPlayer ( Transform t )
{
}
public virtual void RestarBomba ()
{
}
public virtual void sumarPuntos ( int p )
{
}
public virtual void zoomOut ( Vector3 pos )
{
}
public virtual void volverZoomNormal ()
{
}
public virtual void BackToZoomDelayed ()
{
}
public virtual void BackToZoom ()
{
}
public virtual void Derrota ( Vector3 o )
{
}
public virtual void LiberarMemoriaMenu ()
{
}
public virtual void BackToTargetDelayed ()
{
}
public virtual void BackToTarget ()
{
}
public virtual void Restart ()
{
}
public virtual bool CheckPartida ()
{
    return false;
}
public virtual SavingSystem.Partida GetPartida ()
{
    return new SavingSystem.Partida();
}
public virtual void Update ()
{
}
public virtual void ConfirmarSobreescribir ()
{
}
public virtual IEnumerator BorraCopiaYa ()
{
 return UnityRuntimeServices.EmptyEnumerator;
}
public virtual void BorrarPerfil ()
{
}
public virtual void CopiarPerfil ()
{
}
public virtual void Main ()
{
}
}
