using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bomb's fuse: a rope of joints from the bomb's top to the flame at its tip. It follows the
/// bomb; from go it burns towards the bomb, reporting what is left to the flame, and the bomb
/// explodes when it burns down. The flame goes out in water (layer 4).
/// </summary>
[System.Serializable]
public class Mecha : MonoBehaviour {

	// World units between joints, and burnt per second.
	public float distanciaJuntas = 0.08f;
	public float velocidad = 0.05f;

	private Bomba bomba;
	private Llama llama;
	private MainScript mainScript;
	private Vector3 inicio;
	private Vector3 direccion;
	private float longitud;
	private float restante;
	private int totalJuntas;
	private bool ardiendo = false;
	private List<GameObject> juntas = new List<GameObject>();

	/// <summary>
	/// inicio and fin are world points; the rope keeps their offset from the bomb.
	/// </summary>
	public virtual void Init(Bomba b, Vector3 i, Vector3 fin, Llama l)
	{
		bomba = b;
		llama = l;
		mainScript = MainScript.Instance();
		transform.position = bomba.transform.position;
		inicio = i - bomba.transform.position;
		direccion = (fin - i).normalized;
		longitud = restante = Vector3.Distance(i, fin);
		totalJuntas = (int)Mathf.Max(1f, Mathf.Ceil(longitud / distanciaJuntas));
		for (int j = 0; j < totalJuntas; j++)
		{
			GameObject junta = new GameObject("Junta" + (j + 1));
			junta.transform.parent = transform;
			junta.transform.localPosition = inicio + direccion * (longitud * (j + 1) / totalJuntas);
			juntas.Add(junta);
		}
		Colocar();
	}

	public virtual void go()
	{
		ardiendo = true;
	}

	public virtual void Kill()
	{
		Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		if (llama)
			Destroy(llama.gameObject);
	}

	public virtual void Update()
	{
		if (!bomba || !bomba.gameObject.activeInHierarchy)
			return;
		transform.position = bomba.transform.position;
		if (!llama)
			return;
		// The fuse burns only while the player has control: not in the intro, nor after the
		// level is won or lost.
		if (ardiendo && mainScript.GetControl())
		{
			restante = Mathf.Max(0f, restante - velocidad * Time.deltaTime);
			// A joint goes once the flame has passed its start.
			int quedan = (int)Mathf.Ceil(restante / longitud * totalJuntas);
			while (juntas.Count > quedan)
			{
				Destroy(juntas[juntas.Count - 1]);
				juntas.RemoveAt(juntas.Count - 1);
			}
			llama.SetJoints(juntas.Count);
			llama.SetCurrentLength(restante / longitud * 100f);
		}
		Colocar();
		if (ardiendo && Physics.CheckSphere(llama.transform.position, 0.1f, 1 << 4))
			llama.Apagar(null);
		else if (ardiendo && restante <= 0f)
			bomba.Explode();
	}

	// Puts the flame at the tip of what is left of the rope.
	public virtual void Colocar()
	{
		llama.transform.position = transform.position + inicio + direccion * restante;
	}
}
