/*
 * Keeps a list of flags indexed by id, which starts with one false entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Misterio : MonoBehaviour
{
	List<bool> misterios;

	public Misterio ()
	{
	}

	public virtual void Awake ()
	{
		misterios = new List<bool> ();
		misterios.Add (false);
	}

	public virtual void SetMisterio (int id, bool value)
	{
		// Only id 0 exists until SetMisterios replaces the list, and any other id throws.
		misterios [id] = value;
	}
	
	public virtual bool GetMisterio (int id)
	{
		return misterios [id];
	}

	public virtual List<bool> GetMisterios ()
	{
		return misterios;
	}

	public virtual void SetMisterios (List<bool> listaMisterios)
	{
		// The given list itself is kept, not a copy.
		misterios = listaMisterios;
	}
}
