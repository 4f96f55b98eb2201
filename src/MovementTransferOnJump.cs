/*
 * Serializable enum of four jump movement transfer options, numbered zero through three.
 */
using UnityEngine;

[System.Serializable]
public enum MovementTransferOnJump {
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
	PermaLocked = 3,
}
