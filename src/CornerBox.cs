using UnityEngine;

/// <summary>
/// The frame around a save-slot card while deleting or copying: a profile number, two neighbour
/// boxes and a selection flag; shown on the chosen card, hidden on the others.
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

	public virtual void Show () {
		renderer.enabled = true;
	}

	public virtual void Hide () {
		renderer.enabled = false;
	}

}
