using System;
using UnityEngine;

[Serializable]
public class SmoothFollowMap : MonoBehaviour
{
	// References
	public Transform target;
	public Transform oldTarget;
	public float smoothTime = 0.3f;
	private Vector2 velocity;
	
	public virtual void  Start ()
	{
		// The target at Start is the one that BackToRealTarget restores.
		oldTarget = target;
	}
	
	public virtual void  LateUpdate ()
	{
		if (target == null)
	    {
	        // Until a target exists, the scene is searched for the marker every frame.
	        GameObject aro = GameObject.Find("Mapa/Aro");
	        if(aro){
	            target = aro.transform;
	        }
	    }
	    else
	    {
	        var xp = (float)Mathf.SmoothDamp(transform.position.x, target.position.x, ref velocity.x, smoothTime);
	        // Z follows the target 30 units behind it, storing its velocity in velocity.y, and the
	        // result is clamped to the map's depth range.
	        var zp = (float)Mathf.SmoothDamp(transform.position.z, target.position.z - 30, ref velocity.y, smoothTime);
	        var preX = (float)xp;
	        var newPos = transform.position;
	        newPos.x = preX;
	        transform.position = newPos;
	        var preZ = (float) Mathf.Clamp( zp, -42.71246f,-22.13153f );
	        var newPosZ = transform.position;
	        newPosZ.z = preZ;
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
