// Stand-in for Unity's standard-assets Blur image effect: keeps its settings, draws nothing.
using UnityEngine;

public class Blur : MonoBehaviour
{
	public enum BlurType { StandardGauss }

	public int downsample;
	public float blurSize;
	public int blurIterations;
	public BlurType blurType;
	public Shader blurShader;
}
