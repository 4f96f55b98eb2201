/*
 * Shows a player slot in a menu and turns it on or off based on how many joysticks are connected.
 * Update calls checkJoysticks every frame, and that method chooses which controller and keyboard
 * icons are visible and calls Enable or Disable. Those two set isEnabled, send EnableButton or
 * DisableButton to the UIButton component, and change the alpha of the icons and labels. When
 * versionFeria is false, slot 2 or 3 can count the keyboard as one player; when it is true, every
 * extra slot needs its own joystick.
 */
using UnityEngine;

[System.Serializable]
public class PlayerNum : MonoBehaviour 
{
	//Componentes
	MainScript mainScript;

	//Parámetros
	public int number;
	public GameObject mando1;
	public GameObject mando2;
	public GameObject mando3;
	public GameObject teclado;
	public GameObject numeroLabel;
	public GameObject background;
	bool isEnabled = true;
	int previousControllers = -1;
	
	// Use this for initialization
	public virtual void Start () 
	{
		if(!mainScript)
			mainScript = MainScript.Instance();
		// Slots above 1 start out disabled; after that, checkJoysticks in Update decides on every
		// frame.
		if(this.number > 1)
			Disable();
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		checkJoysticks();
	}
	
	public virtual bool IsEnabled()
	{
		return isEnabled;
	}
	
	/// <summary>
	/// Dims every icon to half alpha; icons that were not assigned are skipped.
	/// </summary>
	public virtual void Disable()
	{
		//Opciones mediante c#
		isEnabled = false;
		GetComponent("UIButton").SendMessage("DisableButton");

		//Opciones visuales
		if(mando1)
			mando1.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		if(mando2)
			mando2.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		if(mando3)
			mando3.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		if(teclado)
			teclado.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		if(numeroLabel)
			numeroLabel.SendMessage("SetAlpha", 0.5f);
		if(background)
			background.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
	}
	
	public virtual void Enable()
	{
		//Opciones mediante c#
		isEnabled = true;	
		GetComponent("UIButton").SendMessage("EnableButton");
		
		//Opciones visuales
		if(mando1)
			mando1.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		if(mando2)
			mando2.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		if(mando3)
			mando3.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		if(teclado)
			teclado.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		if(numeroLabel)
			numeroLabel.SendMessage("SetAlpha", 1.0f);
		if(background)
			background.SendMessage("SetColor", new Vector4(1.0f, 1.0f, 1.0f, 1.0f));
	}
	
	/// <summary>
	/// In normal mode, slot 2 is enabled with two or more joysticks (both controller icons), or
	/// with one (keyboard plus controller). With none it is disabled. Slot 3 works the same way
	/// with thresholds of 3 and 2.
	/// </summary>
	public virtual void checkJoysticks()
	{
		int numControllers = Input.GetJoystickNames().Length;
		
		if(!this.mainScript.versionFeria)
		{
			switch (this.number)
			{
			case 1:
				if(numControllers > 0)
				{
					mando1.SetActive(true);
					teclado.SetActive(false);
				}
				else
				{
					mando1.SetActive(false);
					teclado.SetActive(true);
				}
				break;
			case 2:	//TECLADO + MANDO1
				if(numControllers > 1)
				{
					mando1.SetActive(true);
					mando2.SetActive(true);
					teclado.SetActive(false);
					this.Enable();
				}
				else if(numControllers > 0)
				{
					mando1.SetActive(false);
					mando2.SetActive(true);
					teclado.SetActive(true);
					this.Enable();
				}
				else
				{
					mando1.SetActive(false);
					mando2.SetActive(true);
					teclado.SetActive(true);
					this.Disable();
				}
				break;
			case 3:	
				if(numControllers > 2)
				{
					mando1.SetActive(true);
					mando2.SetActive(true);
					mando3.SetActive(true);
					teclado.SetActive(false);
					this.Enable();
				}
				else if(numControllers > 1)
				{
					mando1.SetActive(false);
					mando2.SetActive(true);
					mando3.SetActive(true);
					teclado.SetActive(true);
					this.Enable();
				}
				else
				{
					mando1.SetActive(false);
					mando2.SetActive(true);
					mando3.SetActive(true);
					teclado.SetActive(true);
					this.Disable();
				}
				break;
			}
			
			previousControllers = numControllers;
		}
		else//this.versionFeria
		{
			switch (this.number)
			{
			case 1:
				if(numControllers > 0)
				{
					mando1.SetActive(true);
					teclado.SetActive(false);
				}
				else
				{
					mando1.SetActive(false);
					teclado.SetActive(true);
				}
				break;
			case 2:	//TECLADO + MANDO1
				if(numControllers > 1)
				{
					mando1.SetActive(true);
					mando2.SetActive(true);
					teclado.SetActive(false);
					this.Enable();
				}
				else
				{
					teclado.SetActive(false);
					this.Disable();
				}
				break;
			case 3:	
				if(numControllers > 2)
				{
					mando1.SetActive(true);
					mando2.SetActive(true);
					mando3.SetActive(true);
					teclado.SetActive(false);
					this.Enable();
				}
				else
				{
					teclado.SetActive(false);
					this.Disable();
				}
				break;
			}
		}

	}
	
}
