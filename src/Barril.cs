/*
 * Runs a leaking-barrel water chain: once a Pincho-named collider has entered and then left the
 * trigger, four particle systems start in sequence. The second stream tilts with the canaleta's z
 * position, and aguaBaja rises. A Pincho entering again stops the first two streams.
 */
using UnityEngine;

[System.Serializable]
public class Barril : MonoBehaviour{
	public ParticleSystem agua;
	public ParticleSystem agua2;
	public ParticleSystem agua3;
	public ParticleSystem agua4;
	/// <summary>
	/// Set only by a Pincho entering; it is never cleared, so the hole is permanent.
	/// </summary>
	bool agujero = false;
	/// <summary>
	/// True while a Pincho sits in the trigger, so water flows only after it leaves.
	/// </summary>
	bool taponado = false;
	
	public GameObject aguagua1;
	public GameObject aguagua2;
	public Transform canaleta;
	public Transform aguaBaja;
	
	public void Start () {
	
	}
	
	public void DestroyAgua(){
		Destroy(agua);
	}
	
	public void Update () {
		if(agujero){ //barril con agujero
			if(! taponado){
				//AGUACHORRO
				if(agua && ! agua.isPlaying){
					// DestroyAgua runs after the time left in the current cycle; CancelInvoke in
					// the plugged branch drops it.
					Invoke("DestroyAgua", agua.duration - agua.time);
					agua.Clear();
					agua.Play();
				}
				// After 2.5 s of the first stream, the second starts and both aguagua objects are
				// removed.
				if(agua && agua.isPlaying && agua.time >2.5f && ! agua2.isPlaying){
					agua2.Play();
					Destroy(aguagua1);
					Destroy(aguagua2);
				}
				if(agua2.isPlaying && canaleta.localPosition.z > 6.2f){
					int angulo = 0;
					Quaternion nuevaRotacion = agua2.transform.localRotation;
					Vector3 nuevaRotacionEuler = nuevaRotacion.eulerAngles;
					nuevaRotacionEuler.x = angulo;
					nuevaRotacion.eulerAngles = nuevaRotacionEuler;
					agua2.transform.localRotation = nuevaRotacion;
					//AGUACANAL
					if(! agua3.isPlaying && agua2.time > 2 && agua2.time < 6){
						Debug.Log(agua2.time);
						agua3.Play();
					}
				}
				else if(agua2.isPlaying){ //Agua rotando
					// Maps canaleta z from 2.2 to 6.2 onto a tilt from -54 to 0 degrees; z = 4.2
					// gives t = 0.5 and -27. Lerp clamps t, so below 2.2 it stays at -54.
					float t = (canaleta.localPosition.z - 2.2f) / (6.2f-2.2f);
					float angulo = Mathf.Lerp(-54,0,t);
					Quaternion nuevaRotacion = agua2.transform.localRotation;
					Vector3 nuevaRotacionEuler = nuevaRotacion.eulerAngles;
					nuevaRotacionEuler.x = angulo;
					nuevaRotacion.eulerAngles = nuevaRotacionEuler;
					agua2.transform.localRotation = nuevaRotacion;
					
					Debug.Log("Agua rotando "+agua2.transform.localRotation.eulerAngles.x);
				}
				//AGUAESTANQUE
				if(agua3.isPlaying && agua3.time > 2.25f && ! agua4.isPlaying){
					agua4.Play();
				}
				if(agua4.isPlaying && agua4.time < 1){ //AGUAESTABAJANDO
					// Rises 3 units per second, but only during agua4's first second, and stops
					// once past the limit.
					if(aguaBaja.localPosition.z < -2.361812f){
						float nuevoZ = aguaBaja.localPosition.z + (Time.deltaTime * 3);
						Vector3 nuevaPosicion = aguaBaja.localPosition;
						nuevaPosicion.z = nuevoZ;
						aguaBaja.localPosition = nuevaPosicion;
					}
				}
			}
			else if(agua && agua.isPlaying){ //ha sido taponado
				agua.Stop();
				agua2.Stop();
				agua2.time = 0;
				CancelInvoke();
			}
		}
	}
	
	public void OnTriggerEnter (Collider other){
		if(other.name.StartsWith("Pincho")){
			agujero = true;
			taponado = true;
		}
	}
	
	public void OnTriggerExit (Collider other){
		if(other.name.StartsWith("Pincho")){
			taponado = false;
		}
	}
}
