/*
 * Serializable enum with two correction modes, Simple as zero, Advanced as one.
 */
using UnityEngine;

[System.Serializable]
public enum ColorCorrectionMode  {
	Simple = 0,
	Advanced = 1,
}
