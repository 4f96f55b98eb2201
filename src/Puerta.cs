/*
 * On Explotar, places an explosive instance at the door's position, activates it, sends it Explode
 * and reports victory to MainScript; Reset and Explotar both create the instance from Resources
 * when the field is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Puerta : MonoBehaviour
{
	public GameObject explosive;

	public virtual void Reset ()
	{
		if (explosive == null)
		explosive = Instantiate(Resources.Load("Prefabs/Explosive")) as GameObject;
		explosive.name = "Explosive";
	}

	public virtual void Explotar ()
	{
		if (explosive == null)
		{
			explosive = Instantiate(Resources.Load("Prefabs/Explosive")) as GameObject;
			explosive.name = "Explosive";
		}
		explosive.transform.position = transform.position;
		explosive.SetActive(true);
		explosive.SendMessage("Explode");
		MainScript.Instance().Victoria();
	}

	public virtual void Start ()
	{
		Reset ();
	}

	public virtual void Update ()
	{
	}
}
