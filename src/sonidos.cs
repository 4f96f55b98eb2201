/*
 * Unity component holding eight audio clips, one per play method. Each method loads its clip into
 * the attached audio source, sets the volume from the FX preference, then plays. Every method
 * shares that one source, so each call restarts it with the new clip. Main is empty.
 */
using UnityEngine;

[System.Serializable]
public class sonidos : UnityEngine.MonoBehaviour{

	public AudioClip extinguir;
	public AudioClip error;
	public AudioClip victoria;
	public AudioClip whistle;
	public AudioClip gallo;
	public AudioClip buho;
	
	public AudioClip zoomIn;
	public AudioClip zoomOut;
	

	public virtual void  PlayExtinguir (){
		// Needs an AudioSource on the same GameObject, since audio is that component.
		audio.clip = extinguir;
		// Preference is scaled by 100 to the source's 0–1 range, so 75 gives 0.75.
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}
	
	public virtual void  PlayError (){
		audio.clip = error;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}

	public virtual void  PlayVictoria (){
		audio.clip = victoria;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}

	public virtual void  PlayWhistle (){
		audio.clip = whistle;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}

	public virtual void  PlayGallo (){
		audio.clip = gallo;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}

	public virtual void  PlayBuho (){
		audio.clip = buho;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}
	
	public virtual void  PlayZoomIn (){
		audio.clip = zoomIn;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}
	
	public virtual void  PlayZoomOut (){
		audio.clip = zoomOut;
		audio.volume = Preferences.GetFXVolume()/100.0f;
		audio.Play ();
	}

	public virtual void  Main (){}
}
