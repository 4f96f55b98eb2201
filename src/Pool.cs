/*
 * Makes fresh, fully active copies of five prefabs assigned to this component, placed at the world
 * origin with no rotation. Awake records the first Pool to wake in _i, and Instance() copies it
 * into _instance on first use, so Instance() gives null until some Pool has run Awake. Each GiveMe
 * method instantiates its prefab, switches on the collider and skinned mesh renderer, and makes
 * the rigidbody dynamic with gravity. Some also enable colliders on named children. Nothing is
 * pooled for reuse: every call creates a new object that the caller owns.
 */
using System;
using UnityEngine;

[Serializable]
public class Pool : MonoBehaviour
{
	[NonSerialized]
	private static Pool _i;

	[NonSerialized]
	private static Pool _instance;

	public GameObject penguin;

	public GameObject rabbit;

	public GameObject eva;

	public GameObject turtle;

	public GameObject bomb;

	public virtual void Awake()
	{
		// Only the first Pool to run Awake is kept; later ones leave _i unchanged.
		if (_i == null)
		{
			_i = this;
		}
	}

	public static Pool Instance()
	{
		// _instance is filled lazily from _i. While it is still null, each call looks at _i again,
		// so a call made before any Awake is retried on the next call.
		if (_instance == null)
		{
			_instance = _i;
		}
		return _instance;
	}

	public virtual GameObject GiveMeABomb()
	{
		// Placement is left to the caller; the copy starts at Vector3.zero with identity rotation.
		GameObject copy = UnityEngine.Object.Instantiate(bomb, Vector3.zero, Quaternion.identity) as GameObject;
		// Collider, renderer and physics are set explicitly on the copy, so the result is visible
		// and simulated whatever state the prefab was saved in.
		copy.collider.enabled = true;
		((SkinnedMeshRenderer)copy.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		copy.rigidbody.isKinematic = false;
		copy.rigidbody.useGravity = true;
		return copy;
	}

	public virtual GameObject GiveMeAPenguin()
	{
		GameObject copy = UnityEngine.Object.Instantiate(penguin, Vector3.zero, Quaternion.identity) as GameObject;
		copy.collider.enabled = true;
		// Find looks up a child by name; if there is no such child, mesh is null and the next line
		// throws.
		Transform mesh = copy.transform.Find("PenguinMesh");
		((SkinnedMeshRenderer)mesh.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		copy.rigidbody.isKinematic = false;
		copy.rigidbody.useGravity = true;
		// The SelectSphere child carries its own collider, which is enabled separately from the
		// root collider.
		Transform selectSphere = copy.transform.Find("SelectSphere");
		selectSphere.collider.enabled = true;
		return copy;
	}

	public virtual GameObject GiveMeATurtle()
	{
		GameObject copy = UnityEngine.Object.Instantiate(turtle, Vector3.zero, Quaternion.identity) as GameObject;
		copy.collider.enabled = true;
		Transform mesh = copy.transform.Find("Tortuga");
		((SkinnedMeshRenderer)mesh.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		// The turtle also has a collider on its Cabeza child that needs enabling.
		Transform cabeza = copy.transform.Find("Cabeza");
		cabeza.collider.enabled = true;
		copy.rigidbody.isKinematic = false;
		copy.rigidbody.useGravity = true;
		Transform selectSphere = copy.transform.Find("SelectSphere");
		selectSphere.collider.enabled = true;
		return copy;
	}

	public virtual GameObject GiveMeATorito()
	{
		// GiveMeATorito copies the rabbit prefab field.
		GameObject copy = UnityEngine.Object.Instantiate(rabbit, Vector3.zero, Quaternion.identity) as GameObject;
		copy.collider.enabled = true;
		Transform mesh = copy.transform.Find("RabbitMesh");
		((SkinnedMeshRenderer)mesh.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		copy.rigidbody.isKinematic = false;
		copy.rigidbody.useGravity = true;
		Transform selectSphere = copy.transform.Find("SelectSphere");
		selectSphere.collider.enabled = true;
		return copy;
	}

	public virtual GameObject GiveMeAEva()
	{
		GameObject copy = UnityEngine.Object.Instantiate(eva, Vector3.zero, Quaternion.identity) as GameObject;
		copy.collider.enabled = true;
		// The eva copy's renderer is looked up under the child name RabbitMesh, the same name the
		// rabbit uses.
		Transform mesh = copy.transform.Find("RabbitMesh");
		((SkinnedMeshRenderer)mesh.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		copy.rigidbody.isKinematic = false;
		copy.rigidbody.useGravity = true;
		Transform selectSphere = copy.transform.Find("SelectSphere");
		selectSphere.collider.enabled = true;
		return copy;
	}
}
