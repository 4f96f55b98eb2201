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
		if (_i == null)
		{
			_i = this;
		}
	}

	/// <summary>
	/// Returns null until some Pool has run Awake. The first Pool to wake stays the instance.
	/// </summary>
	public static Pool Instance()
	{
		if (_instance == null)
		{
			_instance = _i;
		}
		return _instance;
	}

	public virtual GameObject GiveMeABomb()
	{
		// Every call makes a new copy of the template at the origin. The caller must position it.
		GameObject gameObject = UnityEngine.Object.Instantiate(bomb, Vector3.zero, Quaternion.identity) as GameObject;
		// The stored templates are kept inert (collider, renderer and physics switched off), so
		// each copy is made live here: it collides, is drawn and falls under gravity.
		gameObject.collider.enabled = true;
		((SkinnedMeshRenderer)gameObject.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
		return gameObject;
	}

	public virtual GameObject GiveMeAPenguin()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(penguin, Vector3.zero, Quaternion.identity) as GameObject;
		gameObject.collider.enabled = true;
		// This relies on the template having a child named "PenguinMesh" that carries the
		// renderer. If Find returns null, the next line throws.
		Transform transform = gameObject.transform.Find("PenguinMesh");
		((SkinnedMeshRenderer)transform.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
		Transform transform2 = gameObject.transform.Find("SelectSphere");
		// The "SelectSphere" child's collider is switched on so the piece can be picked by the
		// player.
		transform2.collider.enabled = true;
		return gameObject;
	}

	public virtual GameObject GiveMeATurtle()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(turtle, Vector3.zero, Quaternion.identity) as GameObject;
		gameObject.collider.enabled = true;
		Transform transform = gameObject.transform.Find("Tortuga");
		((SkinnedMeshRenderer)transform.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		// The turtle also has a separate collider on its "Cabeza" child, which must be enabled
		// alongside the body.
		transform = gameObject.transform.Find("Cabeza");
		transform.collider.enabled = true;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
		Transform transform2 = gameObject.transform.Find("SelectSphere");
		transform2.collider.enabled = true;
		return gameObject;
	}

	public virtual GameObject GiveMeATorito()
	{
		// This uses the rabbit template, and its mesh child is "RabbitMesh".
		GameObject gameObject = UnityEngine.Object.Instantiate(rabbit, Vector3.zero, Quaternion.identity) as GameObject;
		gameObject.collider.enabled = true;
		Transform transform = gameObject.transform.Find("RabbitMesh");
		((SkinnedMeshRenderer)transform.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
		Transform transform2 = gameObject.transform.Find("SelectSphere");
		transform2.collider.enabled = true;
		return gameObject;
	}

	public virtual GameObject GiveMeAEva()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(eva, Vector3.zero, Quaternion.identity) as GameObject;
		gameObject.collider.enabled = true;
		// The eva template is looked up by the same "RabbitMesh" child name as the rabbit, so it
		// must contain a child with that name.
		Transform transform = gameObject.transform.Find("RabbitMesh");
		((SkinnedMeshRenderer)transform.GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
		Transform transform2 = gameObject.transform.Find("SelectSphere");
		transform2.collider.enabled = true;
		return gameObject;
	}
}
