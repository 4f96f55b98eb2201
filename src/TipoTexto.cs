/*
 * Eleven members without explicit values, so they take 0 to 10 in declared order.
 */
using System;

[System.Serializable]
public enum TipoTexto{
    Apaga,
    BienHecho,
    Derrota,
    Puntos,
    HUDPuntos,
	defaultText,
	reiniciarButton,
	translatedText,
	marcador,
	ronda,
	version
}
