using UnityEngine;

/// <summary>
/// On level 22 the hole in the level follows one of its two bombs: MainScript says which
/// (ChangeBomba1, ChangeBomba2) while one is held or the other is out, and ChangeNull once both
/// are out, when the hole stays where it is.
/// </summary>
[System.Serializable]
public class HoleFollowTarget : MonoBehaviour {

	public Transform hole;
	private Transform target;

	public virtual void ChangeBomba1()
	{
		target = MainScript.Instance().GetBomba(0).transform;
	}

	public virtual void ChangeBomba2()
	{
		target = MainScript.Instance().GetBomba(1).transform;
	}

	public virtual void ChangeNull()
	{
		target = null;
	}

	public virtual void LateUpdate()
	{
		if (target)
			hole.position = new Vector3(hole.position.x, target.position.y, target.position.z);
	}
}
