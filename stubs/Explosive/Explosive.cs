// Stand-in for the explosion effect on the Explosive prefab (an effects asset not available here): Explode sets it off.
using UnityEngine;

public class Explosive : MonoBehaviour
{
	public void Explode()
	{
		ParticleSystem effect = GetComponent<ParticleSystem>();
		if (effect != null) effect.Play();
	}
}
