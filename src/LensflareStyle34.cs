/*
 * Serializable enum of three lens flare styles, numbered zero through two in order.
 */
using UnityEngine;

[System.Serializable]
public enum LensflareStyle34
{
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2
}	
