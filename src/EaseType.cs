/*
 * Serializable enum of four easing types, with None as zero and InOut three.
 */
using UnityEngine;

[System.Serializable]
public enum EaseType 
{
	None = 0,
	In = 1,
	Out = 2,
	InOut = 3
}
