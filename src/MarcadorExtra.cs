/*
 * Stores a marker's alpha; with noNGUI set, a changed value is also written into the alpha of the
 * renderer material's "_Color".
 */
using System;
using UnityEngine;

[Serializable]
public class MarcadorExtra : MonoBehaviour
{
	float alpha;

	public bool noNGUI;

	public virtual void Start ()
	{
		alpha = 1;
	}

	public virtual float GetAlpha ()
	{
		return alpha;
	}

	public virtual void SetAlpha (float v)
	{
		if (noNGUI) {
			// Skipping equal values avoids touching the material every frame.
			if (alpha != v) {
				alpha = v;
				Color color = gameObject.renderer.material.GetColor ("_Color");
				gameObject.renderer.material.SetColor ("_Color", new Color (color.r, color.g, color.b, alpha));
			}
		} else
			alpha = v;
	}

	public virtual void Main ()
	{
	}
}
