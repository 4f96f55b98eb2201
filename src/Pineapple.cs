/*
 * Each frame, while MainScript exists and is not paused, makes sure this object has enabled
 * Takeable and Resetable components, adding any that is missing and re-enabling any that is
 * switched off.
 */
using UnityEngine;

public class Pineapple : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start (){}

	// Update is called once per frame
	public virtual void Update ()
	{
		MainScript mainScript = MainScript.Instance();
		
		if(mainScript && !mainScript.paused)
		{
			Takeable _takeable = (Takeable)GetComponent(typeof(Takeable));
			Resetable _resetable = (Resetable)GetComponent(typeof(Resetable));
			
			if(_takeable)
			{
				if(!_takeable.enabled)
					_takeable.enabled = true;
			}
			else
			{
				gameObject.AddComponent(typeof(Takeable));
			}
			
			if(_resetable)
			{
				if(!_resetable.enabled)
					_resetable.enabled = true;
			}
			else
			{
				gameObject.AddComponent(typeof(Resetable));
			}
		}
	}
}
