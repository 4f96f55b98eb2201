/*
 * Serializable holder for one flag, aplastante, which starts false.
 */
using UnityEngine;

[System.Serializable]
public class Aplasta {
	public bool aplastante = false;
}
