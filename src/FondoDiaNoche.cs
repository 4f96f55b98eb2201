using UnityEngine;

/// <summary>
/// Scenery behind the levels (background, hills): LevelLoader tells it the time of day and it
/// shows its day or its night look.
/// </summary>
[System.Serializable]
public class FondoDiaNoche : MonoBehaviour {

	public Material materialDia;
	public Material materialNoche;

	public virtual void Day()
	{
		renderer.sharedMaterial = materialDia;
	}

	public virtual void Night()
	{
		renderer.sharedMaterial = materialNoche;
	}
}
