using UnityEngine;

/// <summary>
/// A level button. A turtle hidden on top of it presses it (Pulsar, sent on every hidden frame)
/// and frees it when it comes out (NoPulsar), and tells its listener each; a level that starts
/// again resets it.
/// </summary>
[System.Serializable]
public class Button : MonoBehaviour {

	public bool pulsado;
	public float hundimiento = 0.02f;
	public Listener listener;

	public virtual void Pulsar()
	{
		if (pulsado)
			return;
		pulsado = true;
		transform.position = transform.position - Vector3.up * hundimiento;
		Debug.Log("Botón pulsado");
		if (listener)
			listener.Pulsar();
	}

	public virtual void NoPulsar()
	{
		if (!pulsado)
			return;
		pulsado = false;
		transform.position = transform.position + Vector3.up * hundimiento;
		Debug.Log("Botón liberado");
		if (listener)
			listener.NoPulsar();
	}

	public virtual void Reset()
	{
		NoPulsar();
	}
}
