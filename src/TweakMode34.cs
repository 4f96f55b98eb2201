/*
 * Serializable enum with two tweak modes, Basic as zero and Complex as one.
 */
using UnityEngine;

[System.Serializable]
public enum TweakMode34 
{
	Basic = 0,
	Complex = 1,
}
