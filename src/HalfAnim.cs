/*
 * Starts the Palomas22 animation at 3.25 seconds when isHalf is set, or from the beginning
 * otherwise, and registers its GameObject with MainScript as resettable.
 */
using UnityEngine;

[System.Serializable]
public class HalfAnim : MonoBehaviour {

  public bool isHalf;
  
  private MainScript mainScript;
  
  private Vector3 startPosition;
  private Quaternion startRotation;

  public virtual void Start ()
  {
  	startPosition = transform.localPosition;
  	startRotation = transform.localRotation;
    
    Reset();
    
    mainScript = MainScript.Instance();
    mainScript.AddResetableGameObject(gameObject);
  }
  
  public virtual void Reset ()
  {
  	// Stopping first means the time set next is where Play restarts the clip.
  	animation.Stop();
  	if (isHalf) animation["Palomas22"].time = 3.25f;
  	else animation["Palomas22"].time = 0.0f;
  	animation.Play();
  }

  public virtual void Main () {} // Force Unitify
    
} //class
