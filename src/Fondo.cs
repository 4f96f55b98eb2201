/*
 * Serializable enum of four members A to D, numbered zero through three.
 */
using System;

[System.Serializable]
public enum Fondo
{
	A = 0,
	B = 1,
	C = 2,
	D = 3
}
