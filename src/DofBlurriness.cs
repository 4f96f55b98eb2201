/*
 * Serializable enum whose blurriness levels take the values one, two and four.
 */
using UnityEngine;

[System.Serializable]
public enum DofBlurriness
{
	Low = 1,
	High = 2,
	VeryHigh = 4,
}	
