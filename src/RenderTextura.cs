using System.Collections;
using UnityEngine;

/// <summary>
/// The preview on a save-slot card: the main camera renders the slot's level into the card's
/// texture, and the card is told once the picture is taken.
/// </summary>
[System.Serializable]
public class RenderTextura : MonoBehaviour {

	public RenderTexture renderTexture;

	public virtual IEnumerator StartRenderTexture()
	{
		Camera cam = (Camera) MainScript.Instance().GetComponent(typeof(Camera));
		cam.targetTexture = renderTexture;
		// The camera draws into the texture at the end of this frame.
		yield return new WaitForEndOfFrame();
		renderer.material.mainTexture = renderTexture;
		((Profile) transform.parent.GetComponent(typeof(Profile))).QuitarTextura();
	}
}
