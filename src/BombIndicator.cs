/*
 * Shows a bomb indicator that fades in and out and reports, for its bomb ID, whether it hangs over
 * the left or the right player's area. Mostrar and Ocultar set the visibility flag and start the
 * ChangeAlpha coroutine. That coroutine steps alpha toward its target and pushes it to three
 * BombIndicatorExtra components and the arrow material. LateUpdate then shows or parks the
 * background and bar, and updates both CheckPlaying components every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BombIndicator : MonoBehaviour {
	public GameObject fondo;
	public GameObject bar;
	public GameObject flecha;
	bool isVisible = false;
	bool started =false;
	public float alpha;
	/// <summary>
	/// Generation counter: each new ChangeAlpha run bumps it, so older runs see a mismatch and end.
	/// </summary>
	int alphaNumber;
	float alphaTarget;
	int myIDNumber;
	public GameObject labelVidas;
	public GameObject sol;
	
	public void Awake () {
		// Takes the characters after the fifth as a 1-based number; a name like "Bomba3" gives ID
		// 2. A non-numeric suffix throws here.
		myIDNumber = System.Convert.ToInt32(gameObject.name.Substring(5))-1;
		
	}
	
	public void Start () {
		isVisible=false;
	}
	
	public IEnumerator ChangeAlpha () {
	
		alphaNumber++;
		int myNumber = alphaNumber;
		// The loop ends when a newer run starts or alpha reaches the target exactly, which the
		// clamping below guarantees.
		while(myNumber == alphaNumber && alpha != alphaTarget){
			// Fading in runs at 1 per second, so 0 to 1 takes about a second.
			if(alphaTarget>0.5f){
				float offset = Time.deltaTime;
				if(alpha + offset > alphaTarget )
					alpha=alphaTarget;
				else
					alpha = alpha + offset;
			}
			else{
				// Fading out runs four times faster, about a quarter second from 1 to 0.
				float offset = Time.deltaTime*4;
				if(alpha - offset < alphaTarget )
					alpha = alphaTarget;
				else
					alpha = alpha - offset;
			}

			
			(GetComponent (typeof(BombIndicatorExtra))as BombIndicatorExtra).SetAlpha(alpha);
			(fondo.GetComponent (typeof(BombIndicatorExtra))as BombIndicatorExtra).SetAlpha(alpha);
			(bar.GetComponent (typeof(BombIndicatorExtra))as BombIndicatorExtra).SetAlpha(alpha);
			
			
			// The arrow takes its alpha through the material's _Color, with white RGB.
			flecha.renderer.material.SetColor("_Color",new Color(1,1,1,alpha));
			
			
			
			yield return null;
		}
	}
	
	public void LateUpdate () {
		if(isVisible){
			// Runs once per show: it activates the pieces and pulls the indicator back to z = 0
			// from its parked depth.
			if(!fondo.activeSelf){
				fondo.SetActive(true);
				bar.SetActive(true);
				Vector3 position = transform.position;
		        position.z = 0;
		        transform.position = position;
			}
			fondo.transform.position=transform.position;
			bar.transform.position=transform.position;
			
			// Comprobacion estado de los perdedores dentro de la misma barra de arriba
			if (transform.position.y >= -11.34f){
				// Player 1(el de la izquierda):
				if(transform.position.x <= labelVidas.transform.position.x + 0.232661f){
					(labelVidas.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverLeft(myIDNumber, true);
					
					// Se indica al player2 que no esta gafado
					(sol.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverRight(myIDNumber, false);
				}
				
				// Player 2(el de la derecha):
				else if(transform.position.x >= (sol.transform.position.x - 0.232661f)){
					(sol.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverRight(myIDNumber, true);
					
					// Se indica al player1 que no esta gafado
					(labelVidas.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverLeft(myIDNumber, false);
				}
				
				// Si no esta gafado ninguno
				else{
					(labelVidas.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverLeft(myIDNumber, false);
					(sol.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverRight(myIDNumber, false);
				}
			}
			
			// Caso de que la barra ha caido por el suelo
			else{
				// Player 1(el de la izquierda):
				(labelVidas.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverLeft(myIDNumber, false);
					
				// Player 2(el de la derecha):
				(sol.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverRight(myIDNumber, false);
			}
		}
		else{
			// Parks the pieces at z = 5000 only after the fade-out has reached exactly 0.
			if(fondo.activeSelf && alpha==0){
				fondo.SetActive(false);
				bar.SetActive(false);
				Vector3 position = transform.position;
		        position.z = 5000;
		        transform.position = position;
			}
			
			// Al acabarse el tiempo, se le indica a todos que ninguno esta gafado
			(labelVidas.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverLeft(myIDNumber, false);
			(sol.transform.parent.parent.gameObject.GetComponent(typeof(CheckPlaying)) as CheckPlaying).SetBombOverRight(myIDNumber, false);			
		}
	}
	
	public void Ocultar () {
		isVisible=false;
		// Starts a fade only if one toward 1 was the last target, so repeated calls don't restart
		// it.
		if(alphaTarget>0.5f){
			alphaTarget=0;
			StartCoroutine(ChangeAlpha());
		}
	}
	
	/// <summary>
	/// Hides at once with no fade; alpha and alphaTarget are left unchanged.
	/// </summary>
	public void OcultarRapido () {
		isVisible=false;
		fondo.SetActive(false);
		bar.SetActive(false);
		Vector3 position = transform.position;
        position.z = 5000;
        transform.position = position;
	}
	
	public void Mostrar () {
		isVisible=true;
		// Mirrors Ocultar: it starts a fade-in only when the last target was 0.
		if(alphaTarget<0.5f){
			alphaTarget=1;
			StartCoroutine(ChangeAlpha());
		}
	}
	
	public void SetPercent (float v) {
		if(bar.activeSelf){
			// v is a percentage; 75 becomes 0.75 for the sprite's SetValue.
			bar.GetComponent("UISprite").SendMessage("SetValue",v/100);
		}
	}
}
