/*
 * Base component for a player character that stores which player number it controls and declares
 * its behaviour hooks as virtual methods that do nothing. Unity message handlers, state methods,
 * carrying and throwing, and reaction methods all have empty bodies. The queries return false,
 * zero, Vector3.zero or RabbitDirection.Stop. A subclass overrides only the hooks it needs, and
 * callers holding an IBPlayer reference can call any of them without checking the concrete type.
 */
using UnityEngine;

[System.Serializable]
 public class IBPlayer : MonoBehaviour {
  /// <summary>
  /// Defaults to 1 through the constructor and changes only through SetPlayer, which stores the
  /// value without checking its range.
  /// </summary>
  protected int playerNum; // player no. (1 or 2)
  
  /// <summary>
  /// Unity creates MonoBehaviour instances itself, so this parameterless constructor runs on
  /// creation and supplies the default player number. Setup that needs the scene belongs in Awake
  /// or Start instead.
  /// </summary>
  public IBPlayer ()
  {
  	playerNum = 1;
  }
  
  public virtual void SetPlayer(int p)
  {
    playerNum = p;
  }
  
  public virtual int GetPlayer()
  {
  	return playerNum;
  }
  
  /// <summary>
  /// Because these message methods exist on the class, Unity calls them on every instance,
  /// including the empty Update, LateUpdate and FixedUpdate each frame or physics step. Subclasses
  /// override them to add behaviour.
  /// </summary>
  public virtual void Awake() {}
  public virtual void Start() {}
  public virtual void Update() {}
  public virtual void LateUpdate() {}
  public virtual void FixedUpdate() {}
  public virtual void OnCollisionEnter(Collision collision) {}
  public virtual void OnCollisionStay(Collision collision) {}
  public virtual void OnCollisionExit(Collision collision) {}
  public virtual void OnTriggerEnter(Collider other) {}
  public virtual void OnTriggerExit(Collider other) {}
  
  public virtual void SuperAwake() {}
  /// <summary>
  /// SuperInit takes an animation offset and a Y scale as arguments, and the base ignores them, as
  /// it does every argument in this class.
  /// </summary>
  public virtual void SuperInit(float shapeAnimOffset, float localScaleY) {}
  public virtual void Init() {}
  public virtual void InitRight() {}
  public virtual void InitLeft() {}
  public virtual void PreIntro() {}
  public virtual void intro() {}
  public virtual bool soyYo() { return false; }
  public virtual bool soyYo2() { return false; }
  public virtual bool checkAction() { return false; }
  public virtual void checkAxis() {}
  public virtual bool checkMove() { return false; }
  public virtual void Pulsar() {}
  public virtual void BeforeCheckControl() {}
  public virtual void enviarSiTaking() {}
  public virtual void Left() {}
  public virtual void Right() {}
  public virtual void giroLeft() {}
  public virtual void giroRight() {}
  public virtual void look() {}
  public virtual void idle() {}
  public virtual void parado() {}
  public virtual void caer() {}
  public virtual void derrota() {}
  public virtual void victoria() {}
  public virtual void Aplastar() {}
  
  public virtual void Idle() {}
  public virtual void Walking() {}
  public virtual void Hiding() {}
  public virtual void Hidden() {}
  public virtual void Leaving() {}
  public virtual void Swimming() {}
  public virtual void Jumping() {}
  public virtual void Falling() {}
  public virtual void Landing() {}
  public virtual void Taking() {}
  public virtual void Carrying() {}
  public virtual void Throwing() {}
  
  public virtual void setNextShape() {}
  public virtual void setNextEye() {}
  public virtual void shapekeysControl() {}
  public virtual void ponerNegro() {}
  public virtual void colorNormal() {}
  public virtual void Scared() {}
  public virtual void ScaredLeft() {}
  public virtual void ScaredRight() {}
  public virtual void PlaySusto() {}
  public virtual void StopSusto() {}
  public virtual void RepelerIzquierda() {}
  public virtual void reizq() {}
  public virtual void RepelerDerecha() {}
  public virtual void reder() {}
  
  /// <summary>
  /// The query defaults describe an idle character that is not lifting, not on a bomb and not
  /// jumping, with zero lift and throw steps.
  /// </summary>
  public virtual bool IsLifting() { return false; }
  public virtual float GetLiftStep() { return 0; }
  public virtual float GetThrowStep() { return 0; }
  public virtual Vector3 GetManoRightCoords() { return Vector3.zero; }
  public virtual Vector3 GetManoLeftCoords() { return Vector3.zero; }
  public virtual void Carry(GameObject b) {}
  public virtual void UnTake() {}
  public virtual void Throw() {}
  public virtual void SetLob(float lob) {}
  public virtual void machacaLob(float l) {}
  public virtual void TakeLikeBomb() {}
  
  public virtual void PlayDerecha() {}
  public virtual void StopDerecha() {}
  public virtual void PlayTorito() {}
  public virtual void torito() {}
  public virtual void dust() {}
  public virtual void mordisco() {}
  public virtual void Enfadar() {}
  public virtual void OnBomb() {}
  public virtual void NotOnBomb() {}
  public virtual bool IsOnBomb() { return false; }
  public virtual void TakeBySpider(GameObject s) {}
  public virtual void UnTakeBySpider() {}
  /// <summary>
  /// Stop is the value callers receive from any player type that does not override this.
  /// </summary>
  public virtual Rabbit.RabbitDirection checkLibera() { return Rabbit.RabbitDirection.Stop; }
  public virtual bool IsJumping() { return false; }
  public virtual void salto() {}
  public virtual void gestionDelSalto() {}
  public virtual void Ahogar() {}
  public virtual void EmpujarCaja(GameObject _caja, float _dir) {}
  public virtual void DejarDeEmpujar() {}
  
  public virtual void Agua() {}
  public virtual void NoAgua() {}
  public virtual void Esconder() {}
  public virtual void Salir() {}
  public virtual void question1() {}
  public virtual void question2() {}
  public virtual void TakeByBird() {}
  public virtual void UnTakeByBird() {}
} // class
