/*
 * Shows up to three star rewards, each playing its star's animation and a sound through one
 * AudioSource added in Start, so Start must run before any star call. Each star call replaces the
 * shared clip, which cuts off any sound still playing.
 */
using System;
using UnityEngine;

[Serializable]
public class PanelPuntos : MonoBehaviour
{
	public GameObject estrella1;

	public GameObject estrella2;

	public GameObject estrella3;

	private AudioSource audioSrc;

	public AudioClip estrella1Sound;

	public AudioClip estrella2Sound;

	public AudioClip estrella3Sound;

	public virtual void star1()
	{
		estrella1.animation.Play();
		// Sets the volume to the effects setting as a percentage, e.g. 50 / 100 = 0.5; star2 and
		// star3 keep whatever volume this leaves.
		audioSrc.volume = Preferences.GetFXVolume() / 100f;
		audioSrc.clip = estrella1Sound;
		audioSrc.Play();
	}

	public virtual void star2()
	{
		estrella2.animation.Play();
		if (audioSrc.isPlaying)
		{
			audioSrc.Stop();
		}
		audioSrc.clip = estrella2Sound;
		audioSrc.Play();
	}

	public virtual void star3()
	{
		estrella3.animation.Play();
		// Switches stars one and two to their "zoomStar" clip and replays them, so all three stars
		// animate together when the third appears.
		estrella1.animation.clip = estrella1.animation.GetClip("zoomStar");
		estrella2.animation.clip = estrella2.animation.GetClip("zoomStar");
		estrella1.animation.Play();
		estrella2.animation.Play();
		if (audioSrc.isPlaying)
		{
			audioSrc.Stop();
		}
		audioSrc.clip = estrella3Sound;
		audioSrc.Play();
	}

	public virtual void Start()
	{
		audioSrc = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSrc.loop = false;
		audioSrc.playOnAwake = false;
		audioSrc.clip = estrella1Sound;
		// This full volume holds only until star1 rescales it by the effects setting.
		audioSrc.volume = 1f;
	}

	public virtual void Main()
	{
	}
}
