/*
 * Serializable enum numbered two to four; its default value 0 names no member.
 */
using UnityEngine;

[System.Serializable]
public enum DofResolution
{
	High = 2,
	Medium = 3,
	Low = 4,
}	
