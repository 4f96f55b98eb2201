using UnityEngine;

/// <summary>
/// Data only: a profile number, two neighbour boxes and a selection flag.
/// </summary>
[System.Serializable]
public class CornerBox : MonoBehaviour {

	public int profileNumber;
	public CornerBox cornerBoxIzq;
	public CornerBox cornerBoxDer;
	public bool seleccionado;
	
	// Use this for initialization
	public virtual void Start () {
	}

}
