/*
 * Serializable enum of three sun shaft resolutions: Low zero, Normal one, High two.
 */
using UnityEngine;

[System.Serializable]
public enum SunShaftsResolution
{
	Low = 0,
	Normal = 1,
	High = 2,
}
