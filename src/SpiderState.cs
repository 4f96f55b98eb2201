/*
 * Internal serializable enum of five spider states, numbered zero through four in order.
 */
using System;

[System.Serializable]
internal enum SpiderState
{
	Idle = 0,
	Located = 1,
	Taking = 2,
	TakingHard = 3,
	Waiting = 4,
}
