/*
 * Serializable enum listing five edge detection modes with explicit values zero to four.
 */
using UnityEngine;

[System.Serializable]
public enum EdgeDetectMode
{
	TriangleDepthNormals = 0,
	RobertsCrossDepthNormals = 1,
	SobelDepth = 2,
	SobelDepthThin = 3,
	TriangleLuminance = 4
}	
