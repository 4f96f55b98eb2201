/*
 * Stores the alpha that BombIndicator pushes each fade frame, readable through GetAlpha.
 */
using UnityEngine;

[System.Serializable]
public class BombIndicatorExtra : MonoBehaviour {

	float alpha;
	
	public void Start () {
	
	}
	
	public float GetAlpha()  {
		return alpha;
	}
	
	public void SetAlpha(float v)  {
		alpha=v;
	}
}
