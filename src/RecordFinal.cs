/*
 * Plays the record screen's sounds and leaves the game on a button press through the MainScript
 * found on the root Camera object.
 */
using System;
using UnityEngine;

[Serializable]
public class RecordFinal : MonoBehaviour
{
	private MainScript mainScript;
	public AudioClip soundAlarm;
	public AudioClip soundNext;

	public virtual void Start ()
	{
		// The leading slash matches only a root-level object named Camera; if it or its MainScript
		// is missing, only a log is written.
		GameObject camara = GameObject.Find("/Camera");
		if (!camara)
		Debug.Log("No Camera found");
		else
		{
			mainScript = (MainScript) camara.GetComponent(typeof(MainScript));
			if (!mainScript)
			Debug.Log("No MainScript found");
		}
	}

	/// <summary>
	/// A press of SwitchJ1 plays the next sound, fades out and leaves after 2 s.
	/// </summary>
	public virtual void Update ()
	{
		if (Input.GetButtonDown("SwitchJ1"))
		{
			audio.Stop();
			audio.loop = false;
			audio.clip = soundNext;
			// Preferences returns a volume out of 100, so 50 becomes 0.5 for the AudioSource.
			audio.volume = Preferences.GetFXVolume() / 100f;
			audio.Play();
			mainScript.fadeOut();
			mainScript.Invoke("SalirDelTodo", 2f);
		}
	}

	/// <summary>
	/// Loops the alarm clip at the effects volume and enlarges the object to 200 on x and y.
	/// </summary>
	public virtual void StartSound ()
	{
		audio.Stop();
		audio.clip = soundAlarm;
		audio.loop = true;
		audio.volume = Preferences.GetFXVolume() / 100f;
		audio.Play();
		Vector3 scale = transform.localScale;
		scale.x = 200;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = 200;
		transform.localScale = scale;
	}

	public virtual void SetMessage (string s)
	{
		gameObject.SendMessage("SetText", s);
	}
}
