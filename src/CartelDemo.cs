using UnityEngine;

/// <summary>
/// The sign on the map that tells the game is a demo.
/// </summary>
[System.Serializable]
public class CartelDemo : MonoBehaviour {

	public virtual void CheckDemo()
	{
		// Shown only while the full version is off.
		renderer.enabled = !MainScript.Instance().fullVersion;
	}
}
