using UnityEngine;

/// <summary>
/// The title screen's camera over the island; Reset takes it back to where its flight starts.
/// </summary>
[System.Serializable]
public class CameraMapa : MonoBehaviour {

	Vector3 posicionInicial;
	Quaternion rotacionInicial;

	public virtual void Awake()
	{
		posicionInicial = transform.position;
		rotacionInicial = transform.rotation;
	}

	public virtual void Reset()
	{
		transform.position = posicionInicial;
		transform.rotation = rotacionInicial;
		animation.Play();
	}
}
