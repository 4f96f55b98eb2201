// Stand-in for the Fade script: coroutines that fade a material's alpha over time.
using System.Collections;
using UnityEngine;

public class Fade
{
	public static bool isFading;
	public static float fadeObjectAlpha;
	private static Fade instance;
	private static int latest;

	public static Fade use
	{
		get { return instance ?? (instance = new Fade()); }
	}

	public IEnumerator Alpha(Material material, float start, float end, float time)
	{
		int id = ++latest;
		isFading = true;
		float t = time > 0f ? 0f : 1f;
		SetAlpha(material, start + (end - start) * t);
		while (t < 1f)
		{
			yield return null;
			t += Time.deltaTime / time;
			if (t > 1f) t = 1f;
			SetAlpha(material, start + (end - start) * t);
		}
		if (id == latest) isFading = false;
	}

	private static void SetAlpha(Material material, float alpha)
	{
		fadeObjectAlpha = alpha;
		if (material == null) return;
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}
}
