/*
 * Serializable enum of nine menu states, from Nada at zero to ConfirmarSobreescribir at eight.
 */
using System;

[System.Serializable]
public enum MainMenu
{
	Nada = 0,
	Principal = 1,
	EligePartida = 2,
	CuantosJugadores = 3,
	BorrarPartida = 4,
	ConfirmarBorrar = 5,
	CopiarPartida = 6,
	DondeCopiar = 7,
	ConfirmarSobreescribir = 8
}
