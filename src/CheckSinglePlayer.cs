using UnityEngine;

[System.Serializable]
public class CheckSinglePlayer : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Removes this object whenever more than one player is playing.
		if(MainScript.Instance().numeroJugadores > 1){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
