/*
 * Shows a background highlight behind a character marker and fades the marker's alpha in or out.
 * Update turns the background on only in one-player play with control, no intro running, more than
 * one character and a visible marker. Ocultar and Mostrar set a target alpha, and ChangeAlpha
 * moves toward it frame by frame through the MarcadorExtra component on the same object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class MarcadorPersonaje : MonoBehaviour
{
	[Serializable]
	public enum TipoPersonaje
	{
		none,
		pingu1,
		pingu2,
		conejo1,
		conejo2,
		tortuga1,
		tortuga2
	}

	bool isVisible;

	public GameObject fondo;

	float val;

	public float alpha;

	int alphaNumber;

	float alphaTarget;

	MainScript mainScript;

	public TipoPersonaje tipo;

	public MarcadorPersonaje ()
	{
		isVisible = true;
		val = 100;
		alpha = 1f;
		alphaTarget = 1f;
		tipo = TipoPersonaje.none;
	}

	public virtual void Start ()
	{
		isVisible = true;
		mainScript = MainScript.Instance ();
	} 
	
	public virtual void Update ()
	{
		// Markers with tipo none are never touched, so their background keeps whatever state it
		// has.
		if (tipo != TipoPersonaje.none && mainScript != null) {
			// If any condition fails, the background is switched off.
			if (mainScript.numeroJugadores == 1 && mainScript.GetControl () && !mainScript.introRunning && mainScript.GetSelectedCharacter () != null && mainScript.GetCharacters () > 1 && isVisible) {
				switch (tipo) {
				case TipoPersonaje.pingu1:
					// Penguin markers match by name prefix, rabbit markers by exact name, and
					// turtle markers by a "t" prefix.
					if (mainScript.GetSelectedCharacter ().name.StartsWith ("pen"))
						fondo.SetActive (true);
					else 
						fondo.SetActive (false);
					break;
				case TipoPersonaje.pingu2:
					break;
				case TipoPersonaje.conejo1:
					if (mainScript.GetSelectedCharacter().name == "conejo1")
						fondo.SetActive (true);
					else 
						fondo.SetActive (false);
					break;
				case TipoPersonaje.conejo2:
					if (mainScript.GetSelectedCharacter().name == "conejo2")
						fondo.SetActive (true);
					else 
						fondo.SetActive (false);
					break;
				case TipoPersonaje.tortuga1:
					if (mainScript.GetSelectedCharacter().name.StartsWith("t"))
						fondo.SetActive (true);
					else 
						fondo.SetActive (false);
					break;
				case TipoPersonaje.tortuga2:
					break;
				}
			} else
				fondo.SetActive (false);
		}
	}
	
	public virtual IEnumerator ChangeAlpha ()
	{
		// Each run takes a new number, so a run started later makes any older loop stop at its
		// next check.
		alphaNumber++;
		int myNumber = alphaNumber;
		while (myNumber == alphaNumber && alpha != alphaTarget) {
			// The target is always 0 or 1, so 0.5 picks the direction. At 2 units per second, a
			// full fade takes half a second: a frame with deltaTime 0.02 moves alpha by 0.04.
			if (alphaTarget > 0.5f) {
				float offset = Time.deltaTime * 2f;
				if (alpha + offset > alphaTarget)
					alpha = alphaTarget;
				else
					alpha += offset;
			} else {
				float offset = Time.deltaTime * 2f;
				if (alpha - offset < alphaTarget)
					alpha = alphaTarget;
				else
					alpha -= offset;
			}
			
			((MarcadorExtra)GetComponent (typeof(MarcadorExtra))).SetAlpha (alpha);
			yield return null;
		}	
	}

	public virtual void Ocultar ()
	{
		isVisible = false;
		// A fade starts only when the target actually flips, so repeated calls do not restart it.
		if (alphaTarget > 0.5f) {
			alphaTarget = 0;
			StartCoroutine (ChangeAlpha ());
		}
	}

	public virtual void Mostrar ()
	{
		isVisible = true;
		if (alphaTarget < 0.5f) {
			alphaTarget = 1;
			StartCoroutine (ChangeAlpha ());
		}
	}

	public virtual void Main ()
	{
	}
}
