// Stand-in for Unity's standard-assets DepthOfFieldScatter image effect: keeps its focus target, draws nothing.
using UnityEngine;

public class DepthOfFieldScatter : MonoBehaviour
{
	public Transform focalTransform;
}
