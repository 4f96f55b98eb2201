/*
 * Serializable enum with two bloom blend modes, Screen as zero, Add as one.
 */
using UnityEngine;

[System.Serializable]
public enum BloomScreenBlendMode
{
	Screen = 0,
	Add = 1
}	
