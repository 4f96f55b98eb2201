/*
 * Runs an in-game options menu: it shows and hides the menu panels, moves a highlighted selection
 * between menu elements using axis input, and forwards hover, press, click and slider steps to the
 * selected element through SendMessage. Each setting is kept in a field that every setter writes
 * through to Preferences. ShowValues pushes the settings to the widgets, Aplicar saves and applies
 * them, Cancel loads them again and Reset restores them. Instance() hands out one shared
 * component. Start shows and then hides the menu once, so the widgets receive their values before
 * first use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class Options : MonoBehaviour
{
	
	/// <summary>
	/// Filled from _i on the first Instance() call, or again once it compares equal to null, for
	/// example after the object is destroyed. Otherwise it keeps the first component even if a
	/// later one runs Awake.
	/// </summary>
	static Options _instance;
	static Options _i;
	public bool isVisible;
	public GameObject panel1;
	public GameObject panelFondo;
	
	public GameObject defaultElement;
	/// <summary>
	/// Element that currently receives input. It is assumed non-null while the menu is visible,
	/// because Update dereferences it without checks.
	/// </summary>
	private GameObject selectedElement;
	private List<GameObject> elementosAjenos;
	/// <summary>
	/// True when a new axis step may be accepted. It is cleared by each accepted step and set again
	/// by releasing the axis or by the repeat delay in Update.
	/// </summary>
	private bool sinPulsar;
	/// <summary>
	/// True while the action button is held, from the frame it was pressed until its release.
	/// </summary>
	private bool pulsado;
	/// <summary>
	/// Time of the last accepted axis step, used for auto-repeat.
	/// </summary>
	private float timePulsar;
	public bool popup = false;
	
	//otptions control
	private int hides = 0;
	private bool fullScreen;
	private bool vSync;
	private Resolution resolution;
	private int qualityLevel;
	private int musicVolume;
	private int fxVolume;
	private Language language;
	
	public GameObject vSyncGO,fullScreenGO,resolutionGO,qualityGO,languageGO,musicGO,fxGO,reiniciarGO;
	public GameObject botonCancelar,botonControles,botonReset,botonAplicar;
	/// <summary>
	/// When set, Update reads Unity's Horizontal/Vertical axes and the "Action" button. When null,
	/// it reads IBInput for MainScript's pausing player instead.
	/// </summary>
	public GameObject isla;

	//---------------------------------------------Interno-----------------------------------------
	
	public static Options Instance ()
	{
		
		if (_instance == null){
			_instance = _i;
		}
		return _instance;
		
	}
	
	
	public void Awake(){

		_i = this;
		
	}
	public void Start () {

		_i = this;
		
		
		Instance().Show();
		Instance().Hide();
		
		ShowValues();
		timePulsar = Time.time;
	}
	
	public GameObject GetSelectedObject(){
		
		return selectedElement;
		
	}
	/// <summary>
	/// Unhovers the old element and, if it has an open list popup, closes it. The popup flag is
	/// cleared when the old element is not a list widget. The new element does not receive OnHover
	/// here. Passing the current selection again changes nothing.
	/// </summary>
	public void SetSelectedObject(GameObject go){
		
		if(selectedElement != null){
			if(go != selectedElement){
				
				if(selectedElement.GetComponent("UILanguageList")==null && selectedElement.GetComponent("UIQualityList")==null && selectedElement.GetComponent("UIResolutionList")==null)
					popup = false;
				
				if(popup){
		
					selectedElement.SendMessage("OnSelect",false);
					
									
				}
				
				selectedElement.SendMessage("OnHover",false);
				
			}
		}
		
		selectedElement = go;
		
	}
	
	/// <summary>
	/// Turns off the colliders of all twelve controls while the action button is held.
	/// ActivarColliders restores them on release.
	/// </summary>
	public void DesactivarColliders(){
		
		Debug.Log("Desactivando Colliders...");
		
		vSyncGO.collider.enabled=false;
		fullScreenGO.collider.enabled=false;
		resolutionGO.collider.enabled=false;
		qualityGO.collider.enabled=false;
		languageGO.collider.enabled=false;
		musicGO.collider.enabled=false;
		fxGO.collider.enabled=false;
		reiniciarGO.collider.enabled=false;
		botonCancelar.collider.enabled=false;
		botonControles.collider.enabled=false;
		botonReset.collider.enabled=false;
		botonAplicar.collider.enabled=false;
			
	}
	public void ActivarColliders(){
		
		Debug.Log("Activando Colliders...");
		
		vSyncGO.collider.enabled=true;
		fullScreenGO.collider.enabled=true;
		resolutionGO.collider.enabled=true;
		qualityGO.collider.enabled=true;
		languageGO.collider.enabled=true;
		musicGO.collider.enabled=true;
		fxGO.collider.enabled=true;
		reiniciarGO.collider.enabled=true;
		botonCancelar.collider.enabled=true;
		botonControles.collider.enabled=true;
		botonReset.collider.enabled=true;
		botonAplicar.collider.enabled=true;
		
	}
	
	public void Update () {
		
		if(isVisible){
			
			var h =Input.GetAxis("Horizontal");
			var v =Input.GetAxis("Vertical");
			if(isla == null){
				h =IBInput.Instance().GetHorizontal(MainScript.Instance().playerPausing);
				v =IBInput.Instance().GetVertical(MainScript.Instance().playerPausing);
			}
		
			// Sets the auto-repeat rate for a held axis. It is 0.5s when the game is not paused
			// and 0.05s when paused. For example, holding down while paused moves the selection
			// about every 0.05s. Releasing the axis allows the next step at once.
			if(!MainScript.Instance().paused){
				if(Mathf.Abs(h)+Mathf.Abs(v)<0.0001f || (Time.time-timePulsar > 0.5f))
					sinPulsar = true;
			}else{
				if(Mathf.Abs(h)+Mathf.Abs(v)==0 || (Time.time-timePulsar > 0.05f))
					sinPulsar = true;
			}
				
			// An accepted step sets sinPulsar to false but still runs the movement code below in
			// the same frame, so each accepted step moves the selection exactly once.
			if(sinPulsar){
		
				//Pulsar para mover o en los dems elemstos
				if(Mathf.Abs(h)+Mathf.Abs(v)>0){
					
					sinPulsar = false;
					timePulsar = Time.time;
					
				}
				else{
			
					// The action button is handled only while no axis is pushed. List widgets and
					// checkboxes get OnClick, sliders get nothing and any other element gets
					// OnPress(true).
					if(!pulsado)
						if((isla != null && Input.GetButton("Action")) || (isla == null && IBInput.Instance().GetAction(MainScript.Instance().playerPausing))){
							DesactivarColliders();
							pulsado = true;
							
							if(selectedElement.GetComponent("UILanguageList")!=null || selectedElement.GetComponent("UIQualityList")!=null || selectedElement.GetComponent("UIResolutionList")!=null || selectedElement.GetComponent("UICheckbox")!=null){
								selectedElement.SendMessage("OnClick",true);
							}
							else if(selectedElement.GetComponent("UISlider") == null){
								selectedElement.SendMessage("OnPress",true);
							}
						}
			
					// On release, every element type gets OnPress(false), including sliders and
					// lists.
					if(pulsado)
						if((isla != null && !Input.GetButton("Action")) || (isla == null && !IBInput.Instance().GetAction(MainScript.Instance().playerPausing))){
							ActivarColliders();
							pulsado = false;
							selectedElement.SendMessage("OnPress",false);
						}
				}
		
		
				//Mover selector
				if(Mathf.Abs(v)>0 && !pulsado && !Input.GetMouseButton(0)){
					
					var me = ((selectedElement.GetComponent(typeof(MenuElement))) as MenuElement);
					
					if(selectedElement.GetComponent("UILanguageList")==null && selectedElement.GetComponent("UIQualityList")==null && selectedElement.GetComponent("UIResolutionList")==null)
						popup = false;
					
					// With a list popup open, up/down moves within the list instead of between
					// elements. Without one, the MenuElement neighbour is used, and if that
					// neighbour is null the selection stays put.
					if(popup){
						
						if(v>0){
							selectedElement.SendMessage("Up");//popup Up();
						}
						else{
							selectedElement.SendMessage("Down");//popup Down();
						}
						
					}else{
						
						if(me.elementoArriba != null  && v>0){
				
							selectedElement.SendMessage("OnHover",false);
							selectedElement = me.elementoArriba;
							selectedElement.SendMessage("OnHover",true);
				
						}else if(me.elementoAbajo != null && v<0){
				
							selectedElement.SendMessage("OnHover",false);
							selectedElement = me.elementoAbajo;
							selectedElement.SendMessage("OnHover",true);
				
						}
					}
					
					
					
				}//Mover selector
				else if(Mathf.Abs(h)>0 && !pulsado && !Input.GetMouseButton(0)){
					
					
					
					if(selectedElement.GetComponent("UILanguageList")==null && selectedElement.GetComponent("UIQualityList")==null && selectedElement.GetComponent("UIResolutionList")==null)
						popup = false;
					
					if(popup){
						
						selectedElement.SendMessage("OnSelect",false);
						
					}
					
					var slider = selectedElement.GetComponent("UISlider");
					if(slider != null){
						
						if(h>0){
							slider.SendMessage("Right");
						}
						else{
							slider.SendMessage("Left");
						}
						
					}
					else{
						
						var me = ((selectedElement.GetComponent(typeof(MenuElement))) as MenuElement);
					
						if(me.elementoDerecha != null  && h>0){
					
							selectedElement.SendMessage("OnHover",false);
							selectedElement = me.elementoDerecha;
							selectedElement.SendMessage("OnHover",true);
					
						}else if(me.elementoIzquierda != null && h<0){
					
							selectedElement.SendMessage("OnHover",false);
							selectedElement = me.elementoIzquierda;
							selectedElement.SendMessage("OnHover",true);
					
						}
						
					}
					
				}//Mover selector
				
			}
			
			// Runs every frame and overrides colliders according to which list popup is open. The
			// language list disables only the restart control, the quality list disables the FX
			// and music controls, and the resolution list disables all five. With no popup open,
			// all five are enabled.
			if(!pulsado && !Input.GetMouseButton(0)){
				
				if(popup){
					
					
					
					if(selectedElement.GetComponent("UILanguageList")!=null){
						
						reiniciarGO.collider.enabled = false;
						fxGO.collider.enabled=true;
						musicGO.collider.enabled=true;
						qualityGO.collider.enabled=true;
						languageGO.collider.enabled=true;
						
					}else if(selectedElement.GetComponent("UIQualityList")!=null){
						
						fxGO.collider.enabled=false;
						musicGO.collider.enabled=false;
						qualityGO.collider.enabled=true;
						languageGO.collider.enabled=true;
						reiniciarGO.collider.enabled=true;
						
					}else if(selectedElement.GetComponent("UIResolutionList")!=null){
						
						fxGO.collider.enabled=false;
						musicGO.collider.enabled=false;
						qualityGO.collider.enabled=false;
						languageGO.collider.enabled=false;
						reiniciarGO.collider.enabled=false;
						
					}
					
				}
				else{
					fxGO.collider.enabled=true;
					musicGO.collider.enabled=true;
					qualityGO.collider.enabled=true;
					languageGO.collider.enabled=true;
					reiniciarGO.collider.enabled=true;
				}
				
			}
			
			
		}
	}
	
	/// <summary>
	/// Order matters here. Colliders and panels are enabled before ShowValues sends values to the
	/// widgets, and only then is the default element hovered and made the selection.
	/// </summary>
	public void Show(){
		
		ActivarColliders();
		
		panel1.SetActive(true);
		panelFondo.SetActive(true);
		
		isVisible = true;
		ShowValues();
		
		defaultElement.SendMessage("OnHover",true);
		selectedElement = defaultElement;
		
		//Aadimos cierto retraso, que no se pueda volver a pulsar un elemento
		timePulsar =Time.time + 0.125f;
		// Moves the resolution control and the fullscreen checkbox to one of two layouts. The
		// choice depends on whether the language's enum value is a multiple of 5.
		if((int)Preferences.GetLanguage() % 5 > 0){
			resolutionGO.transform.parent.localPosition = new Vector3(-138.8574f,resolutionGO.transform.parent.localPosition.y,resolutionGO.transform.parent.localPosition.z);
			fullScreenGO.transform.localPosition = new Vector3(0.2697751f,fullScreenGO.transform.localPosition.y,fullScreenGO.transform.localPosition.z);
		}else{
			resolutionGO.transform.parent.localPosition = new Vector3(-91.16102f,resolutionGO.transform.parent.localPosition.y,resolutionGO.transform.parent.localPosition.z);
			fullScreenGO.transform.localPosition = new Vector3(0.2116089f,fullScreenGO.transform.localPosition.y,fullScreenGO.transform.localPosition.z);
		}
		
		if(isla == null)
			isla = GameObject.Find("/ISLA");
		
	}
	
	/// <summary>
	/// The first call moves both panels to y = -4000 and schedules a second Hide 0.5s later. That
	/// second call restores the positions and deactivates the panels. Every later call takes the
	/// restore-and-deactivate path at once.
	/// </summary>
	public void Hide(){
		
		
		hides++;
		
		if(hides==1){
			Invoke("Hide",0.5f);
			panelFondo.transform.localPosition = new Vector3(panelFondo.transform.localPosition.x,-4000,panelFondo.transform.localPosition.z);
			panel1.transform.Find("CameraFront/Anchor").localPosition = new Vector3(panel1.transform.Find("CameraFront/Anchor").localPosition.x,-4000,panel1.transform.Find("CameraFront/Anchor").localPosition.z);
		}else{
			panelFondo.transform.localPosition = new Vector3(panelFondo.transform.localPosition.x,-28.89993f,panelFondo.transform.localPosition.z);
			panel1.transform.Find("CameraFront/Anchor").localPosition = new Vector3(panel1.transform.Find("CameraFront/Anchor").localPosition.x,0,panel1.transform.Find("CameraFront/Anchor").localPosition.z);
			panel1.SetActive(false);
			panelFondo.SetActive(false);
		}

		
		// Set in both branches, so Update stops handling input immediately, even during the 0.5s
		// delay.
		isVisible = false;
		
	}
	public void SetFullScreen(bool v){
		fullScreen = v;
		Preferences.SetFullScreen(this.fullScreen);
	}
	public bool GetFullScreen(){
		return fullScreen;
	}
	public void SetVSync(bool v){
		vSync = v;
		Preferences.SetVSync(this.vSync);
	}
	public bool GetVSync(){
		return vSync;
	}
	/// <summary>
	/// The volume is an integer percentage, scaled to Unity's 0–1 range. For example, 75 becomes
	/// 0.75 on MainScript's AudioSource. This is the only setter in this class that also applies
	/// its value live.
	/// </summary>
	public void SetMusicVolume(int v){
		musicVolume = v;
		Preferences.SetMusicVolume(this.musicVolume);
		MainScript.Instance().audio.volume = musicVolume/100.0f;
	}
	public int GetMusicVolume(){
		return musicVolume;
	}
	public void SetFXVolume(int v){
		fxVolume = v;
		Preferences.SetFXVolume(this.fxVolume);
	}
	public int GetFXVolume(){
		return fxVolume;
	}
	public void SetQualityLevel(int q){
		qualityLevel = q;
		Preferences.SetQualityLevel(this.qualityLevel);
	}
	public int GetQualityLevel(){
		return qualityLevel;
	}
	public void SetResolution(Resolution r){
		resolution = r;
		Preferences.SetResolution(this.resolution);
	}
	public Resolution GetResolution(){
		return resolution;
	}
	public void SetLanguage(Language l){
		language = l;
		Preferences.SetLanguage(this.language);
	}
	public Language GetLanguage(){
		return language;
	}
	/// <summary>
	/// Saves first, then applies the general settings and the quality settings, then asks
	/// MainScript to close the menu.
	/// </summary>
	public void Aplicar(){
		
		Preferences.Save();
		Preferences.Apply();
		Preferences.ApplyQualitySettings();
		
		MainScript.Instance().HideOptions();
		
	}
	/// <summary>
	/// Refreshes the widgets after the preferences are reset, so they show the reset values.
	/// </summary>
	public void Reset(){
		
		Preferences.Reset();
		ShowValues();
		
	}
	/// <summary>
	/// Loads the preferences again and reapplies the volume settings, so a music volume changed
	/// live by SetMusicVolume follows the loaded value.
	/// </summary>
	public void Cancel(){
		
		Preferences.Load();
		Preferences.ApplyVolumeSettings();
		
		MainScript.Instance().HideOptions();
		
	}
	
	
	public String GetLanguageString(){
		
		// Any language not listed here falls back to "english".
		return (GetLanguage()==Language.es)? "español":(GetLanguage()==Language.fr)? "français":(GetLanguage()==Language.de)? "deutsch":(GetLanguage()==Language.pt)? "português":(GetLanguage()==Language.it)? "italiano":"english";
		
	}
	
	public void ShowValues(){
		
		// If Preferences is not loaded, the current field values are sent to the widgets
		// unchanged.
		if(Preferences.IsLoaded()){
			
			fullScreen = Preferences.GetFullScreen();
			vSync = Preferences.GetVSync();
			resolution = Preferences.GetResolution();
			qualityLevel = Preferences.GetQualityLevel();
			musicVolume = Preferences.GetMusicVolume();
			fxVolume = Preferences.GetFXVolume();
			language = Preferences.GetLanguage();
			
			Debug.Log("Options loaded");
			
		}
		else Debug.Log("Las Preferencias no se han cargado");
		
		Debug.Log(GetVSync()+", "+GetFullScreen());
		
		// Every widget receives its value through an "Establecer" message, and the language widget
		// gets the display name from GetLanguageString.
		vSyncGO.SendMessage("Establecer",GetVSync());
		fullScreenGO.SendMessage("Establecer",GetFullScreen());
		resolutionGO.SendMessage("Establecer",GetResolution());
		qualityGO.SendMessage("Establecer",GetQualityLevel());
		languageGO.SendMessage("Establecer",GetLanguageString());
		musicGO.SendMessage("Establecer",GetMusicVolume());
		fxGO.SendMessage("Establecer",GetFXVolume());
		
	}
	
}
