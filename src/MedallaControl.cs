/*
 * Shows one of three medals with a light and a sound through this object's own camera, and hides
 * them again. The first instance to wake is kept as the shared instance.
 */
using System;
using UnityEngine;

[Serializable]
public class MedallaControl : MonoBehaviour
{	
	public GameObject oro;

	public GameObject plata;

	public GameObject bronce;

	public GameObject luz;

	[NonSerialized]
	static MedallaControl _i;

	public virtual void Awake ()
	{
		// Later instances are ignored, so the first one to wake stays the shared one.
		if (_i == null)
			_i = this;
	}

	[NonSerialized]
	static MedallaControl _instance;

	public static MedallaControl Instance ()
	{
		// Before any Awake this returns null, and it tries again on the next call.
		if (_instance == null) {
			_instance = _i;
		}
		return _instance;
	}
	
	public virtual void Start ()
	{
		// Everything stays hidden and the camera stays off until a Show call.
		camera.enabled = false;
		oro.SetActive (false);
		plata.SetActive (false);
		bronce.SetActive (false);
		luz.SetActive (false);
	}
	
	public virtual void Update ()
	{
	}

	public virtual void ShowGold ()
	{
		camera.enabled = true;
		oro.SetActive (true);
		oro.animation.Play ();
		plata.SetActive (false);
		bronce.SetActive (false);
		luz.SetActive (true);
		// The stored volume is on a 0–100 scale, and this maps it to the 0–1 range of the audio
		// source.
		audio.volume = Preferences.GetFXVolume () / 100f;
		audio.Play ();
	}
	
	public virtual void ShowSilver ()
	{	
		camera.enabled = true;
		oro.SetActive (false);
		plata.SetActive (true);
		plata.animation.Play ();
		bronce.SetActive (false);
		luz.SetActive (true);
		audio.volume = Preferences.GetFXVolume () / 100f;
		audio.Play ();
	}
	
	public virtual void ShowBronze ()
	{
		camera.enabled = true;
		oro.SetActive (false);
		plata.SetActive (false);
		bronce.SetActive (true);
		bronce.animation.Play ();
		luz.SetActive (true);
		audio.volume = Preferences.GetFXVolume () / 100f;
		audio.Play ();
	}

	/// <summary>
	/// The sound already playing is not stopped.
	/// </summary>
	public virtual void Hide ()
	{
		oro.SetActive (false);
		plata.SetActive (false);
		bronce.SetActive (false);
		camera.enabled = false;
		luz.SetActive (false);
	}
}
