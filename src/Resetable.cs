/*
 * Stores each object's starting transform and restores it when Reset is called. Awake registers
 * the object with MainScript so it can be reset with the level.
 */
using System;
using UnityEngine;

[Serializable]
public class Resetable : MonoBehaviour
{
	private MainScript mainScript;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Vector3 startScale;

	public virtual void Awake ()
	{
		mainScript = MainScript.Instance();
		// Registration is skipped when no MainScript instance exists.
		if (MainScript.Instance() != null)
		mainScript.AddResetableGameObject(gameObject);
	}

	public virtual void Start ()
	{
		// The object named pineapple is stored in world space and all others in local space; Reset
		// restores each the same way.
		if (gameObject.name != "pineapple")
		{
			startPosition = transform.localPosition;
			startRotation = transform.localRotation;
			startScale = transform.localScale;
		}
		else
		{
			startPosition = transform.position;
			startRotation = transform.rotation;
			startScale = transform.localScale;
		}
		Debug.Log("Starting Resetable GameObject");
	}

	public virtual void Reset ()
	{
		// Unity also calls Reset in the editor, so the guard keeps this from running outside play
		// mode.
		if (Application.isPlaying)
		{
			if (gameObject.name == "pineapple")
			{
				transform.position = startPosition;
				transform.rotation = startRotation;
				Takeable takeable = (Takeable) GetComponent(typeof(Takeable));
				if (takeable != null)
				takeable.Init();
			}
			else
			{
				// Objects named CFX_Circular hand their reset to CircularKey instead of restoring
				// the stored transform.
				if (gameObject.name.StartsWith("CFX_Circular"))
				((CircularKey) gameObject.GetComponent(typeof(CircularKey))).Reset();
				else
				{
					transform.localPosition = startPosition;
					transform.localRotation = startRotation;
				}
			}
			// Only non-kinematic bodies have their velocities cleared, so a restored object does
			// not keep moving.
			if (rigidbody && !rigidbody.isKinematic)
			{
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
			}
			Debug.Log("Reseting GameObject");
		}
	}

	public virtual void Main ()
	{
	}
}
