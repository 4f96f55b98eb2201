using UnityEngine;

/// <summary>
/// What a level button works: a gate that moves out of the way (apertura) while its button is
/// pressed (Pulsar) and back when the button is freed (NoPulsar) or the level starts again (Reset).
/// </summary>
[System.Serializable]
public class Listener : MonoBehaviour {

	public bool abierto;
	public Vector3 apertura = Vector3.up * 8f;

	public virtual void Pulsar()
	{
		Abrir(true);
	}

	public virtual void NoPulsar()
	{
		Abrir(false);
	}

	public virtual void Reset()
	{
		NoPulsar();
	}

	public virtual void Abrir(bool abrir)
	{
		if (abierto == abrir)
			return;
		abierto = abrir;
		transform.position = transform.position + (abrir ? apertura : -apertura);
		Debug.Log(abrir ? "Listener abierto" : "Listener cerrado");
	}
}
