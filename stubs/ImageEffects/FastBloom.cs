// Stand-in for Unity's standard-assets FastBloom image effect: keeps its settings, draws nothing.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
	public enum Resolution { Low }
	public enum BlurType { Standard }

	public float threshhold;
	public float intensity;
	public float blurSize;
	public Resolution resolution;
	public int blurIterations;
	public BlurType blurType;

	public bool CheckResources()
	{
		return true;
	}
}
