/*
 * Serializable enum of five character states, numbered zero through four in order.
 */
using UnityEngine;

[System.Serializable]
public enum CharacterState  {
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}
