/*
 * Destroys its own GameObject once the bomb given to SetBomba is gone; until SetBomba is called it
 * stays alive.
 */
using System;
using UnityEngine;

[Serializable]
public class PredictionLine : MonoBehaviour
{
	private bool started;

	private GameObject bomba;

	public virtual void Start()
	{
	}

	public virtual void SetBomba(GameObject b)
	{
		bomba = b;
		started = true;
	}

	public virtual void Update()
	{
		// !bomba uses Unity's object check, which is also true after the bomb GameObject is
		// destroyed.
		if (started && !bomba)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
