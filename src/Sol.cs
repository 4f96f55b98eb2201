using UnityEngine;

/// <summary>
/// A sun to collect, in a level or on the map: the first character or map animal that touches
/// it takes it.
/// </summary>
[System.Serializable]
public class Sol : MonoBehaviour {

	bool cogido;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (cogido || (other.GetComponent(typeof(IBPlayer)) == null && other.GetComponent(typeof(PlayerMap)) == null))
			return;
		cogido = true;
		MainScript.Instance().CogeSol(gameObject.name);
		Destroy(gameObject);
	}
}
