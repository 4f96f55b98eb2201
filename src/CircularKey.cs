/*
 * Makes a portal switch that counts objects on layer 11 inside its trigger and turns on while at
 * least one is present. Turning on and off plays a sound and changes the particle length. When
 * this switch and both linked portals are on, a static flag is set and Abrir runs two seconds
 * later, stopping all three particle systems and exploding the door. The flag is shared by every
 * instance, so once it is set all switches stop updating until Reset clears it.
 */
using UnityEngine;

[System.Serializable]
public class CircularKey : MonoBehaviour {

	/// <summary>
	/// The number of layer-11 colliders inside the trigger, raised on enter and lowered on exit.
	/// </summary>
	int personajes = 0;

	/// <summary>
	/// Static, so one door opening freezes every CircularKey at once.
	/// </summary>
	[System.NonSerialized]
	static bool puertaAbierta = false;

	public CircularKey portal1;
	public CircularKey portal2;

	bool activated = false;
	public AudioClip soundOn;
	public AudioClip soundOff;
	public Puerta puerta;
	public AudioClip abrirSound;

	public bool IsActivated(){
		return activated;
	}

	// Use this for initialization
	public void Start () {
	}

	/// <summary>
	/// Restores the idle look and clears the shared flag. CancelInvoke drops any pending Abrir.
	/// </summary>
	public void Reset(){
		(particleSystem.renderer as ParticleSystemRenderer).lengthScale = 5;
		personajes = 0;
		activated = false;
		puertaAbierta = false;
		particleSystem.Play();
		puerta.gameObject.SetActive(true);
		CancelInvoke();
	}

	public void Abrir(){
		particleSystem.Stop();
		portal1.gameObject.particleSystem.Stop();
		portal2.gameObject.particleSystem.Stop();
		puerta.Explotar();
		audio.Stop();
		audio.clip = abrirSound;
		audio.Play();
	}
	
	// Update is called once per frame
	public void Update () {
		if(puertaAbierta == false){
			if(personajes > 0){
				if(activated == false){
					audio.clip = soundOn;
					audio.Play();
				}
				activated = true;
			}
			else{
				if(activated){
					audio.clip = soundOff;
					audio.Play();
				}
				activated = false;
			}

			if(activated){
				(particleSystem.renderer as ParticleSystemRenderer).lengthScale = 12;
				// Only the first switch in a frame to see all three on sets the flag, so Abrir is
				// scheduled once.
				if(portal1.IsActivated() && portal2.IsActivated() && puertaAbierta == false){
					puertaAbierta = true;
					Invoke("Abrir", 2);
				}
			}
			else{
				(particleSystem.renderer as ParticleSystemRenderer).lengthScale = 5;
			}
		}
	}
	
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 11){
			personajes++;
		}
	}

	public void OnTriggerExit(Collider other){
		if(other.gameObject.layer == 11){
			personajes--;
		}
	}
}
