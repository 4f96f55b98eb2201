/*
 * Raises the object's local z in a one-second arc after Levantar records the start time, and
 * otherwise holds it at the z captured in Start.
 */
using UnityEngine;

public class Piedra : MonoBehaviour
{
	private float timeStartJump;
	private float startYPos;

	// Use this for initialization
	public virtual void Start ()
	{
		startYPos = transform.localPosition.z;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		float timeJump = (Time.time - timeStartJump);
		float yPos;
		
		if(timeJump <= 1f)
		{
			// The offset peaks at 2 when timeJump is 0.5; it is clamped to 0 before about 0.075 s
			// and after about 0.925 s.
			yPos = (startYPos + Mathf.Clamp(-Mathf.Pow((timeJump-0.5f)*3.33f,2f)+2f,0,2f));
			
			Vector3 newPosition = transform.localPosition;
			newPosition.z = yPos;
			transform.localPosition = newPosition;
		}
		else
		{
			yPos = (startYPos);
			
			Vector3 newPosition = transform.localPosition;
			newPosition.z = yPos;
			transform.localPosition = newPosition;
		}
	}

	public virtual void Levantar ()
	{
		timeStartJump = Time.time;
	}

	public virtual void Main (){}
}
