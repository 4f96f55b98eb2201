/*
 * While a collider stays in this trigger and aplastante is set, Bomba-tagged objects explode and
 * the three player tags get an Aplastar message.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof (BoxCollider))]

public class Aplastador : MonoBehaviour {
	public bool aplastante = false;
	
	public void OnTriggerStay(Collider other){
		Debug.Log(other.gameObject.name);
		if(other.gameObject.tag=="Bomba"){
			Debug.Log("Collision con bomba");
			// Any Bomba-tagged object needs a Bomba component, or this cast yields null and the
			// call throws.
			if(aplastante) (other.gameObject.GetComponent(typeof(Bomba)) as Bomba).Explode();
			
		}else if(other.gameObject.tag=="Player" || other.gameObject.tag=="Player2" || other.gameObject.tag=="Player3"){
			if(aplastante) {Debug.Log("Aplastar1"); other.gameObject.SendMessage("Aplastar");}
		}
	}
}
