using UnityEngine;

// Clase para añadir scripts a los tramos de isla
// Se encarga de sonar y de todo lo relacionado con la animacion del tramo de hierba
// Ej. Las flechitas verdes que les entran al tronco

[System.Serializable]
[RequireComponent (typeof (AudioSource))]
public class GroundScript : MonoBehaviour {

	public enum musica {
        selva,
        night,
        techno_selva,
        underground
    }
   
   private AudioSource audioSrc;
   public AudioClip hit1Sound;
   public AudioClip hit2Sound;
   public AudioClip hit3Sound;
   public musica music = musica.selva;

   public enum TimeOfDay {
      none,
      day,
      night,
      evening,
      morning
   }
   public TimeOfDay timeOfDay = TimeOfDay.day;

   
   public bool editando;
   public Fondo fondo;
   
   public Material holeMaterialDay;
	public Material holeMaterialMorning;
	public Material holeMaterialEvening;
	public Material holeMaterialNight;
	public Material holeMaterialDay2;
	public Material holeMaterialMorning2;
	public Material holeMaterialEvening2;
	public Material holeMaterialNight2;
	
	public Vector3 zoomCameraPos;
   
	/// <summary>
  	///  Función que nos guarda los sonidos en su variables.
  	/// </summary>
   public virtual void Start ()
   {
   	// RequireComponent guarantees an AudioSource here. Looping and play on awake are off so a hit
   	// sounds only when played, starting with hit1Sound.
   	audioSrc = audio;
   	audioSrc.loop = false;
   	audioSrc.playOnAwake = false;
   	audioSrc.clip = hit1Sound;
   	audioSrc.volume = 1.0f;
   }
   
   public virtual void Iniciar()
   {
	  // Only direct children are visited. Stop then Play restarts each child animation from its
	  // start. On level 22 no child is restarted.
	  foreach (Transform child in transform)
	  {
	   
       if (child.gameObject.animation && MainScript.Instance().level != 22)
	   {
		    child.gameObject.animation.Stop();
        	child.gameObject.animation.Play();
		}//  if (child.gameObject.animation)
	  }// foreach
	}// Iniciar
	       
   public virtual void Main () {} // Force Unitify
    
} //class
