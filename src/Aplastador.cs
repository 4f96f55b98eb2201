using UnityEngine;

[System.Serializable]
[RequireComponent(typeof (BoxCollider))]

public class Aplastador : MonoBehaviour {
	public bool aplastante = false;
	
	/// <summary>
	/// Runs every physics step while overlapping, so a crushing surface keeps calling Explode and
	/// Aplastar each step until the object leaves the trigger.
	/// </summary>
	public void OnTriggerStay(Collider collision){
		Debug.Log(collision.gameObject.name);
		if(collision.gameObject.tag=="Bomba"){
			Debug.Log("Collision con bomba");
			if(aplastante) (collision.gameObject.GetComponent(typeof(Bomba)) as Bomba).Explode();
			
		}else if(collision.gameObject.tag=="Player" || collision.gameObject.tag=="Player2" || collision.gameObject.tag=="Player3"){
			if(aplastante) {Debug.Log("Aplastar1"); collision.gameObject.SendMessage("Aplastar");}
		}
	}
}
