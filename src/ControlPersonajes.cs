/*
 * Plays a timed script of character, camera, sound and effect actions. Index i of listaAcciones,
 * listaInicios and listaFinales together describe one action and its time window, in seconds since
 * Start. Update calls FAccion each frame while the elapsed time is inside a window and StopFAccion
 * each frame after it. Most actions run once and then move both of their times to 1000000, which
 * pushes the window out of reach. The cam index moves forward through listaCamaras as NextCamera
 * actions fire.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ControlPersonajes : MonoBehaviour {
	
	public List<Accion> listaAcciones;
	public List<float> listaInicios;
	public List<float> listaFinales;

	public List<GameObject> listaCamaras;
	/// <summary>
	/// Holds one flag per camera, marking cameras that NextCamera has already switched on.
	/// </summary>
	private List<bool> boolCamaras;
	public GameObject aura;
	private float startTime;
	private int cam = 0;

	public GameObject zana;

	public AudioClip sonido;
	
	[System.Serializable]
	public enum Accion
	{
		AndarLeft,
		AndarRight,
		NextCamera,
		PlayCamAnim,
		AuraConejo,
		PlayConejoSusto,
		PlayConejoTorito,
		ConejoDerecha,
		/// <summary>
		/// The explicit 9 makes the numbering jump from ConejoDerecha (7) to 9, so PlayTortuSusto
		/// is 10, Sonido 11 and ConejoDerechaStop 14.
		/// </summary>
		PlayPinguSusto = 9,
		PlayTortuSusto,
		Sonido,
		PlayPrevCamAnim,
        DestroyZana,
		ConejoDerechaStop

	}

	// Use this for initialization
	public virtual void Start () {
		startTime = Time.time;
		
		boolCamaras = new List<bool>();
		for (int i = 0; i < listaCamaras.Count(); i++)
		{
			boolCamaras.Add(false);
			// Stops any camera animation at the start, so it only plays when PlayCamAnim or
			// PlayPrevCamAnim fires.
			if (listaCamaras[i].animation) listaCamaras[i].animation.Stop();
		}
	}
	
	private GameObject solesMagic;
	public virtual void LateUpdate () {
		// Keeps the SolesMagia effect, set by AuraConejo, following the rabbit every frame.
		if (solesMagic) solesMagic.transform.position = MainScript.Instance().GetRabbit(0).transform.position;
	}
	
	public virtual void StopFAccion(int i)
	{
		Accion accion = listaAcciones[i];
		if (accion == Accion.AndarLeft)
		{
		}
		else if (accion == Accion.AndarRight)
		{
			// Runs every frame after the AndarRight window ends, undoing the DerechaFija(true)
			// that FAccion repeated during the window.
			MainScript.Instance().DerechaFija(false);
		}
		else if (accion == Accion.PlayCamAnim)
		{
		}
	}
	
	
	public virtual void FAccion(int i) {
		Accion accion = listaAcciones[i];
		if (accion == Accion.Sonido)
		{
			Debug.Log("Effect");
			audio.clip = sonido;
			audio.Play();
			// Moving both times to 1000000 ends this window, and StopFAccion is never reached
			// because the elapsed time stays below the new end.
			listaInicios[i] = 1000000f;
			listaFinales[i] = 1000000f;
			return;
		}
		else if (accion == Accion.DestroyZana)
		{
			if (zana)
			{
				Destroy(zana);
				listaInicios[i] = 1000000f;
				listaFinales[i] = 1000000f;
			}
			
			return;
		}
		
		else if (accion == Accion.AndarLeft)
		{	return;
		}
		else if (accion == Accion.ConejoDerecha)
		{
			((Rabbit)MainScript.Instance().GetRabbit(0).GetComponent(typeof(Rabbit))).PlayDerecha();	
		}
		else if (accion == Accion.ConejoDerechaStop)
		{
			((Rabbit)MainScript.Instance().GetRabbit(0).GetComponent(typeof(Rabbit))).StopDerecha();	
			Destroy(aura);
		}
		else if (accion == Accion.PlayConejoSusto)
		{
			((Rabbit)MainScript.Instance().GetRabbit(0).GetComponent(typeof(Rabbit))).PlaySusto();
			listaInicios[i] = 1000000f;
			listaFinales[i] = 1000000f;
		}
		else if (accion == Accion.PlayPinguSusto)
		{
			((Penguin)MainScript.Instance().GetPenguin(0).GetComponent(typeof(Penguin))).PlaySusto();
			listaInicios[i] = 1000000f;
			listaFinales[i] = 1000000f;
		}
		else if (accion == Accion.PlayTortuSusto)
		{
			((Turtle)MainScript.Instance().GetTurtle(0).GetComponent(typeof(Turtle))).PlaySusto();
			listaInicios[i] = 1000000f;
			listaFinales[i] = 1000000f;
		}
		else if (accion == Accion.PlayConejoTorito)
		{
			((Rabbit)MainScript.Instance().GetRabbit(0).GetComponent(typeof(Rabbit))).PlayTorito();
			listaInicios[i] = 1000000f;
			listaFinales[i] = 1000000f;
		}
		else if (accion == Accion.AndarRight)
		{
			// This action keeps its times, so the call repeats every frame until its window ends.
			MainScript.Instance().DerechaFija(true);
		}
		else if (accion == Accion.AuraConejo)
		{
            aura.transform.position = MainScript.Instance().GetRabbit(0).transform.position;
			// Places the aura one unit below the rabbit, for example rabbit y 3 gives aura y 2.
			aura.transform.position = new Vector3(aura.transform.position.x, aura.transform.position.y-1, aura.transform.position.z);
            aura.SetActive(true);
            Invoke("PlayAura", 1.0f);
            solesMagic = aura.transform.Find("SolesMagia").gameObject;
            solesMagic.animation[solesMagic.animation.clip.name].time = 0;
            solesMagic.animation[solesMagic.animation.clip.name].speed = 0.75f;
            solesMagic.animation.Play();
			solesMagic.audio.Play();
			listaInicios[i] = 1000000f;
			listaFinales[i] = 1000000f;
		}
		else if (accion == Accion.NextCamera)
		{
			// If every camera has been used, nothing happens and the window stays open.
			if (cam < listaCamaras.Count() && !boolCamaras[cam])
			{
				boolCamaras[cam] = true;
				listaCamaras[cam].SetActive(true);
				listaInicios[i] = 1000000f;
				listaFinales[i] = 1000000f;
				// Turns off the camera that was active before this one, so one camera stays on.
				if (cam > 0) listaCamaras[cam-1].SetActive(false);
				cam++;
			}
		}
		else if (accion == Accion.PlayCamAnim)
		{
			Debug.Log("*** "+cam);
			// After NextCamera, cam points at the next camera not yet switched on, not at the
			// active one.
			if (cam < listaCamaras.Count())
			{
				Debug.Log("*** B");
				if (listaCamaras[cam].animation && listaCamaras[cam].animation.clip && !listaCamaras[cam].animation.isPlaying)
				{
					Debug.Log("*** C");
					listaCamaras[cam].animation.Play();
					listaInicios[i] = 1000000f;
					listaFinales[i] = 1000000f;
				}
			}
		}
		else if (accion == Accion.PlayPrevCamAnim)
		{
			Debug.Log("*** "+cam);
			// cam-1 is the camera NextCamera switched on last; when cam is 0 nothing plays.
			if (cam-1 < listaCamaras.Count() && cam-1 >= 0)
			{
				Debug.Log("*** B");
				if (listaCamaras[cam-1].animation && listaCamaras[cam-1].animation.clip && !listaCamaras[cam-1].animation.isPlaying)
				{
					Debug.Log("*** C");
					listaCamaras[cam-1].animation.Play();
					listaInicios[i] = 1000000f;
					listaFinales[i] = 1000000f;
				}
			}
		}
	}
	
	public virtual void PlayAura() {
		aura.particleSystem.Play();
		aura.audio.Play();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		float currentTime = Time.time - startTime;
		for (int i = 0; i < listaInicios.Count(); i++)
		{
			// The window includes both ends. An action whose times were moved to 1000000 falls
			// into neither branch.
			if (currentTime >= listaInicios[i] && currentTime <= listaFinales[i])
			{
				FAccion(i);
			}
			else if (currentTime > listaFinales[i])
			{
				StopFAccion(i);
			}
		}
	}

}
