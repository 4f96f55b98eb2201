/*
 * Maps up to three player slots to input devices and turns each device's axes and buttons into
 * readings for each player. A device is assigned to a slot with SetDevicePlayer1 to
 * SetDevicePlayer3. Every Get method builds a list whose index 0 is None, so player numbers 1 to 3
 * index their own slot directly. It then reads the Unity input axis or button whose name ends in
 * that device's suffix. A fixed-right mode, switched with DerechaFija, overrides most readings,
 * and one instance is exposed through Instance once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class IBInput : MonoBehaviour {

	/// <summary>
	/// Slots start as None, the enum's first value, so an unassigned player reads zero axes and
	/// unpressed buttons.
	/// </summary>
	public enum Device { None, Keyboard, Joystick1, Joystick2, Joystick3 };
	private Device player1Device;
	private Device player2Device;
	private Device player3Device;
	
	#region Class variables
	
	MainScript mainScript;
	
	[System.NonSerialized]
	static IBInput _i; 
    [System.NonSerialized]
	static IBInput _instance; 
	
	#endregion
	
	#region Class methods
    public virtual void Awake() {
        if (_i == null) _i = this;
    }
    /// <summary>
    /// If Instance is called before any Awake it returns null, and it tries again on the next call
    /// because the null check repeats each time.
    /// </summary>
    public static IBInput Instance() {
        if (_instance == null) _instance = _i;
        return _instance;
    }

    private bool derechaFija;
    /// <summary>
    /// The flag is shared by all players, since there is only one field for it.
    /// </summary>
    public virtual void DerechaFija(bool v) {
        derechaFija = v;
    }

    /// <summary>
    /// Player 0 always maps to None and reads 0, while a player number below 0 or above 3 makes the
    /// list indexer throw ArgumentOutOfRangeException. Axis names such as HorizontalKb must exist
    /// in the project's input settings.
    /// </summary>
    public virtual float GetHorizontal(int player) {
      List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
	   float value = 0;

      // In fixed-right mode the device is not read at all, so even a player with no device gets
      // full right input of 1.
      if (derechaFija) {
          // Si el jugador tiene marcha voluntariamente la derecha fija
          // el frog se va siempre hacia la derecha
          return 1;
      }
        switch (devices[player]) {
            case Device.None: value = 0; break;
            case Device.Keyboard: value = Input.GetAxis("HorizontalKb"); break;
            case Device.Joystick1: value = Input.GetAxis("HorizontalJ1"); break;
            case Device.Joystick2: value = Input.GetAxis("HorizontalJ2"); break;
            case Device.Joystick3: value = Input.GetAxis("HorizontalJ3"); break;
        } // switch
        return value;
    } // GetHorizontal
    
	public virtual float GetVertical(int player) {
	   List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
		float value = 0;
        if (derechaFija) {
            // No puede ir ni arriba ni abajo por la derecha fija
            return 0;
        }
        switch(devices[player]){
        	case Device.None: value=0; break;
        	case Device.Keyboard: value = Input.GetAxis("VerticalKb"); break;
        	case Device.Joystick1: value = Input.GetAxis("VerticalJ1"); break;
        	case Device.Joystick2: value = Input.GetAxis("VerticalJ2"); break;
        	case Device.Joystick3: value = Input.GetAxis("VerticalJ3"); break;
        }// switch
        return value;
    } // GetVertical
    
    public virtual bool GetAction(int player) {
       List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
       bool value = false;
       if (derechaFija) {
            // El frog no puede disparar por la derecha fija
            return false;
        }
        switch(devices[player]){
        	case Device.None: value=false; break;
           case Device.Keyboard: value = Input.GetButton("ActionKb"); break;
           case Device.Joystick1: value = Input.GetButton("ActionJ1"); break;
           case Device.Joystick2: value = Input.GetButton("ActionJ2"); break;
           case Device.Joystick3: value = Input.GetButton("ActionJ3"); break;   
         }// switch
       return value;
    } // GetAction
    
    /// <summary>
    /// Pause is the only reading that ignores fixed-right mode, so a player can still pause while
    /// it is on.
    /// </summary>
    public virtual bool GetPause(int player) {
      List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
       bool value = false;
       switch(devices[player]) {
         case Device.None: value=false; break;
         case Device.Keyboard: value = Input.GetButton("PauseKb"); break;
         case Device.Joystick1: value = Input.GetButton("PauseJ1"); break;
         case Device.Joystick2: value = Input.GetButton("PauseJ2"); break;
         case Device.Joystick3: value = Input.GetButton("PauseJ3"); break;
       } // switch
       return value;
    } // GetPause
    
    public virtual bool GetZoom(int player) {
        // Zoom uses GetButtonDown, which is true only on the frame the button goes down. Action,
        // pause and both switches use GetButton and stay true while the button is held.
        if (derechaFija) {
            // En el modo derecha fija está desactivado el zoom de la cámara
            return false;
        }
        
      List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
       bool value = false;

        switch(devices[player]) {
          case Device.None: value=false; break;
          case Device.Keyboard: value = Input.GetButtonDown("ZoomKb"); break;
          case Device.Joystick1: value = Input.GetButtonDown("ZoomJ1"); break;
          case Device.Joystick2: value = Input.GetButtonDown("ZoomJ2"); break;
          case Device.Joystick3: value = Input.GetButtonDown("ZoomJ3"); break;
        } // switch
        return value;
    } // GetZoom
    
    public virtual bool GetSwitch(int player) {
        if (derechaFija) {
            // El frog nunca cambia de posición con la derecha fija
            return false;
        }
        
        List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
       bool value = false;

        switch(devices[player]) {
          case Device.None: value=false; break;
          case Device.Keyboard: value = Input.GetButton("SwitchKb"); break;
          case Device.Joystick1: value = Input.GetButton("SwitchJ1"); break;
          case Device.Joystick2: value = Input.GetButton("SwitchJ2"); break;
          case Device.Joystick3: value = Input.GetButton("SwitchJ3"); break;
        } // switch
       return value;
    } // GetSwitch
    
       public virtual bool GetInverseSwitch(int player) {
        if (derechaFija) {
            // El frog nunca cambia de posición con la derecha fija
            return false;
        }
        
		List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
	   bool value = false;

		switch(devices[player]) {
		  case Device.None: value=false; break;
		  case Device.Keyboard: value = Input.GetButton("InverseSwitchKb"); break;
		  case Device.Joystick1: value = Input.GetButton("InverseSwitchJ1"); break;
		  case Device.Joystick2: value = Input.GetButton("InverseSwitchJ2"); break;
		  case Device.Joystick3: value = Input.GetButton("InverseSwitchJ3"); break;
		} // switch
	   return value;
	} // GetInverseSwitch
	
	/// <summary>
	/// Any of the three joysticks counts as a joystick, while None and Keyboard do not, and
	/// fixed-right mode does not change this answer.
	/// </summary>
	public virtual bool IsUsingJoystick(int player) {
	   List<Device> devices = new List<Device> {Device.None, player1Device, player2Device, player3Device};
	   bool value = false;
	   switch(devices[player]){
	   	case Device.None: value=false; break;
	   	case Device.Keyboard: value=false; break;
	   	default: value=true; break;
	   }
	   return value;
	}
    #endregion

    public virtual void Start ()
    {
    	mainScript = MainScript.Instance();
    }        
    
    public virtual void Update ()
    {
    }
    
    /// <summary>
    /// Nothing stops two players from sharing one device, and both would then read the same axes
    /// and buttons.
    /// </summary>
    public virtual void SetDevicePlayer1(Device device) { player1Device = device; }
    public virtual void SetDevicePlayer2(Device device) { player2Device = device; }
    public virtual void SetDevicePlayer3(Device device) { player3Device = device; }
} // class
