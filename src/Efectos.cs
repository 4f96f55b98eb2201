using System;
using UnityEngine;

/// <summary>
/// Beside Preferences: switches the camera image effects that only the highest quality levels
/// afford, the background's bloom and the depth of field, on or off for the level in use.
/// </summary>
[Serializable]
public class Efectos : MonoBehaviour
{
	public virtual void AplicarEfectos()
	{
		MainScript mainScript = MainScript.Instance();
		bool activos = mainScript.isFantasticOrUltra();
		Debug.Log("Efectos = " + activos);
		(GameObject.Find("/Camera/CameraBackground").GetComponent(typeof(FastBloom)) as FastBloom).enabled = activos;
		(mainScript.GetComponent(typeof(DepthOfFieldScatter)) as DepthOfFieldScatter).enabled = activos;
	}
}
