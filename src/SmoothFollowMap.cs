/*
 * Eases the camera along X to the target's X and along Z to 30 units behind the target, with Z
 * clamped to a fixed range. While no target is set it looks up "Mapa/Aro" by name each frame.
 * SetTmpTarget follows another transform for two seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class SmoothFollowMap : MonoBehaviour
{
	// References
	public Transform target;
	public Transform oldTarget;
	public float smoothTime = 0.3f;
	/// <summary>
	/// The y component holds the Z velocity.
	/// </summary>
	private Vector2 velocity;
	
	public virtual void  Start ()
	{
		// The target present at Start is the one reverted to.
		oldTarget = target;
	}
	
	public virtual void  LateUpdate ()
	{
		if (target == null)
	    {
	        GameObject aro = GameObject.Find("Mapa/Aro");
	        if(aro){
	            target = aro.transform;
	        }
	    }
	    else
	    {
	        var xp = Mathf.SmoothDamp(transform.position.x, target.position.x, ref velocity.x, smoothTime);
	        var zp = Mathf.SmoothDamp(transform.position.z, target.position.z - 30, ref velocity.y, smoothTime);
	        var newPos = transform.position;
	        newPos.x = xp;
	        transform.position = newPos;
	        var newPosZ = transform.position;
	        newPosZ.z = Mathf.Clamp( zp, -42.71246f,-22.13153f );
	        transform.position = newPosZ;
	    }	
	}

    public virtual void  SetTmpTarget ( Transform tmp  )
	{
		target = tmp;
		// After 2 seconds the camera reverts to the target captured at Start; a later call
		// replaces the pending revert.
		CancelInvoke ( "BackToRealTarget" );
		Invoke ( "BackToRealTarget" , 2 );
	}

	public virtual void  BackToRealTarget (   )
	{
		target = oldTarget;
	}
}
