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
		if (mainScript == null)
		{
			return;
		}
		bool activos = mainScript.isFantasticOrUltra();
		Debug.Log("Efectos = " + activos);
		GameObject fondo = GameObject.Find("/Camera/CameraBackground");
		FastBloom bloom = (fondo == null) ? null : (fondo.GetComponent(typeof(FastBloom)) as FastBloom);
		if (bloom != null)
		{
			bloom.enabled = activos;
		}
		DepthOfFieldScatter dof = mainScript.GetComponent(typeof(DepthOfFieldScatter)) as DepthOfFieldScatter;
		if (dof != null)
		{
			dof.enabled = activos;
		}
	}
}
