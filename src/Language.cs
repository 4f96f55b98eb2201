/*
 * Serializable enum of six two-letter language codes numbered zero through five in order.
 */
using System;

[System.Serializable]
public enum Language
{
	es = 0,
	en = 1,
	fr = 2,
	pt = 3,
	de = 4,
	it = 5
}
