/*
 * Serializable enum with two shaft blend modes, Screen as zero, Add as one.
 */
using UnityEngine;

[System.Serializable]
public enum ShaftsScreenBlendMode
{
	Screen = 0,
	Add = 1,
}	
