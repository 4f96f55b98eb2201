/*
 * Animates this object's mesh by randomising two blend-shape weights, and awards points when it is
 * put out. Apagar spawns smoke, scores by the remaining length ratio, notifies the other object,
 * the main script and the bomba, then destroys this object. On level 23, Update drags a scene
 * light along with this object, and OnDestroy moves that light away again.
 */
using UnityEngine;

public class Llama : MonoBehaviour
{
	private GameObject mainCamera;
	private MainScript mainScript;
	private float startTime;   
	
	private SkinnedMeshRenderer shapekeys;
	private float maximumLength;
	private float currentLength;
	private Bomba bomba;

	// Use this for initialization
	void Awake()
	{
		shapekeys = (SkinnedMeshRenderer)this.GetComponent(typeof(SkinnedMeshRenderer));
		if(!shapekeys)
			Debug.Log ("Component MorphMaster Failed");
		// startTime seeds the timer that Update uses to throttle the blend-shape changes.
		startTime = Time.time;
	}
	
	// Use this for initialization
	void Start ()
	{
		mainCamera = GameObject.Find("/Camera");
		if(!mainCamera)
		{
			Debug.Log ("No Camera found");
			return;
		}
		
		mainScript = (MainScript)mainCamera.GetComponent(typeof(MainScript));
		if(!mainScript)
		{
			Debug.Log ("No MainScript found");
		}
	}

	void OnDestroy()
	{
		//Luz
		GameObject luz = GameObject.Find("/Level23/LuzLLama");
		if(luz != null)
		{
			Vector3 posicion = luz.transform.position;
			posicion.x = -1000;
			luz.transform.position = posicion;
		}
	}
	
	// Update es llamado cada frame
	void Update()
	{
		// The weights are re-randomised at most once every 0.1 seconds rather than on every frame.
		if ((Time.time - startTime) > 0.1f) 
		{

			shapekeys.SetBlendShapeWeight(0, Random.Range(0, 100));
			shapekeys.SetBlendShapeWeight(1, Random.Range(0, 100));

			startTime = Time.time;
		}

		if(mainScript.level == 25 && transform.position.y < -1)
			Apagar(null);

		if(mainScript.level == 23)
		{
			GameObject luz = GameObject.Find("/Level23/LuzLLama");
			if(luz == null)
				return;
			Vector3 posicion = luz.transform.position;
			// The light stays at x -125 but copies this object's y and z, so it follows the object
			// each frame.
			posicion.x = -125;
			luz.transform.position = posicion;
			
			float hy = transform.position.y;
			posicion = luz.transform.position;
			posicion.y = hy;
			luz.transform.position = posicion;
			
			float hz = transform.position.z;
			posicion = luz.transform.position;
			posicion.z = hz;
			luz.transform.position = posicion;
		}
	}
	
	public void SetJoints(int i)
	{
		if(bomba)
			bomba.setCurrentJoints(i);
	}

	public void SetMaximumLength(float f)
	{
		maximumLength = f;
	}

	public void SetCurrentLength(float f)
	{
		if(bomba)
			bomba.setCurrentLength(f);
		// Only currentLength is divided by 100, while maximumLength keeps its raw value, and
		// Apagar divides the two.
		currentLength = f/100;
	}

	public void SetBomba(object o)
	{
		bomba = o as Bomba;
	}
	
	public void Apagar(object o)
	{
		// Scoring happens only while the main script is not restarting and reports control.
		if(!mainScript.IsRestarting() && mainScript.GetControl())
		{
			GameObject fuego = o as GameObject;
			GameObject smoke = Instantiate(Resources.Load("Prefabs/Smoke"), transform.position, Quaternion.LookRotation(Vector3.right, Vector3.down)) as GameObject;
			smoke.SetActive(true);
			int puntos;
			// For example, a maximum of 1 and SetCurrentLength(50) give 0.5, which scores 750
			// points.
			puntos = (int)((currentLength/maximumLength)*1500);
			if(puntos <= 0)
				puntos = 1;
			if(fuego != null)
				fuego.SendMessage("Apagar", puntos);
			mainScript.RestarBomba();
			mainScript.sumarPuntos(puntos);
			bomba.Apagada();
			Destroy(transform.gameObject);
		}	
	}
}
