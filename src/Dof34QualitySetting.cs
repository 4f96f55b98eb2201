/*
 * Serializable enum of two quality settings numbered one and two, without a zero.
 */
using UnityEngine;

[System.Serializable]
public enum Dof34QualitySetting
{
	OnlyBackground = 1,
	BackgroundAndForeground = 2
}	
