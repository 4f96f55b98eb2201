/*
 * Serializable enum starting at one; the combined member's 3 equals 1 plus 2.
 */
using UnityEngine;

[System.Serializable]
public enum BokehDestination
{
	Background = 1,
	Foreground = 2,
	BackgroundAndForeground = 3
}	
