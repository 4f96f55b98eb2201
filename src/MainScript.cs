/*
 * Runs the in-game controller on the camera object. Awake and Start build the shared lists and the
 * time-of-day cycle, pick input devices, and show the main menu when no loader object exists.
 * UpdateGameLogic is then polled every frame to fire scheduled actions, move the camera, place
 * off-screen bomb indicators, handle character switching and zoom toggles, and detect victory.
 * Most delayed work (reload, level load, fades, turbo, zoom return, round intro) is stored as a
 * flag plus an absolute Time.time deadline that UpdateGameLogic checks. loadLevel, reloadLevel and
 * DestruirTodo move between levels by toggling the pooled bomb and character lists and destroying
 * tagged or registered objects.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class MainScript : IslaBombaScript
{
    // Static singleton property
    static MainScript _i;
    /// <summary>
    /// _i is set by the first Awake to run and never replaced. Instance() copies it into _instance
    /// once it is non-null and then keeps returning that cached value.
    /// </summary>
    static MainScript _instance;
    
    /// <summary>
    /// ***************************************** MÉTODOS PÚBLICOS *****************************************************
    /// </summary>
    /// 
    public override void OnPostRender()
    {

        // Does its work only on the one frame after quitarTextura is set, because the flag is
        // cleared first. It restores the intro skybox and stops the camera rendering into a
        // texture. It then disables the camera with depth-only clearing and destroys the object
        // returned by GetGameLevel.
        if (quitarTextura)
        {
            quitarTextura = false;
            RenderSettings.skybox = skyBoxIntro;
            Camera cam = (Camera)this.GetComponent(typeof(Camera));
            cam.targetTexture = null;
            cam.enabled = false;
            cam.clearFlags = CameraClearFlags.Depth;


            Destroy(GetGameLevel());

            Debug.Log("Quitando la textura " + Time.realtimeSinceStartup);
        }
    }
    
    #region Zoom and derecha
    /// <summary>
    /// Only stores the flag. UpdateGameLogic forwards it to IBInput on every unpaused frame and
    /// forces false into IBInput while paused.
    /// </summary>
    public override void DerechaFija(bool v)
    {
        derechaFija = v;
    }

    /// <summary>
    /// Setting noControlledZoomOut makes UpdateGameLogic skip its automatic zoom-out and return
    /// branch and reset isZoomingOut, haVuelto and volviendo every frame. This variant uses
    /// zOffsetZoom 0; OtroZoomOut2 is identical except it uses 12.5.
    /// </summary>
    public override void OtroZoomOut()
    {
        noControlledZoomOut = true;
        zOffsetZoom = 0;
    }

    public override void OtroZoomOut2()
    {
        noControlledZoomOut = true;
        zOffsetZoom = 12.5f;
    }

    /// <summary>
    /// Cancels any pending FueraOtroZoom before scheduling a new one, so repeated calls push the
    /// end of the external zoom back by 3 seconds instead of stacking several calls. Invoke delays
    /// follow Time.timeScale.
    /// </summary>
    public override void VolverDelOtroZoomOut()
    {
        CancelInvoke("FueraOtroZoom");
        Invoke("FueraOtroZoom", 3.0f);
    }

    /// <summary>
    /// Clearing the flag lets the automatic zoom-out and return logic in UpdateGameLogic run again
    /// from the next frame.
    /// </summary>
    public override void FueraOtroZoom()
    {
        noControlledZoomOut = false;
    }
    #endregion
    /// <summary>
    /// Creates every shared list here, before any Start runs, so other objects can add bombs,
    /// characters or resetable objects without null checks.
    /// </summary>
    public override void Awake()
    {
        //Singleton Unity3D Pattern:
        if (_i == null)
            _i = this;


        Time.timeScale = GAME_SPEED;
        mensaje.SetActive(false);

        HideSoles();

        bombs = new List<GameObject>();
        penguins = new List<GameObject>();
        conejos = new List<GameObject>();
        tortugas = new List<GameObject>();
        characters = new List<GameObject>();
        bombList = new List<GameObject>();
        mechaList = new List<float>();
        // The List constructor copies levels, so later edits to levels do not show up in
        // levelsCompleta.
        levelsCompleta = new List<int>(levels);
        resetableList = new List<GameObject>();
        levelsRapida = new List<int>();

        // levelsRapida is a fixed sequence of eleven level numbers, kept in exactly this order.
        levelsRapida.Add(11);
        levelsRapida.Add(1);
        levelsRapida.Add(9);
        levelsRapida.Add(3);
        levelsRapida.Add(4);
        levelsRapida.Add(15);
        levelsRapida.Add(5);
        levelsRapida.Add(8);
        levelsRapida.Add(17);
        levelsRapida.Add(14);
        levelsRapida.Add(16);

        // Objects tagged EditorOnly are removed at startup. Destroy completes at the end of the
        // frame, so they still exist for the rest of Awake.
        GameObject[] editorOnly = GameObject.FindGameObjectsWithTag("EditorOnly");
        foreach (GameObject go in editorOnly)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }



        // The presence of a root object named Progress decides the startup path. Here it only
        // triggers applying the stored language; Start checks the same object to decide whether to
        // load everything and show the menu.
        loader = GameObject.Find("/Progress");
        if (loader)
        {

            Preferences.ApplyLanguageSettings();
            language = Preferences.GetLanguage();
        }

        cargandoPartida = 0;
    }

    public override void Start()
    {
        // Builds a 21-step cycle: entries 0–8 are day, 9–11 evening, 12–17 night and 18–20
        // morning.
        dayArray = new List<GroundScript.TimeOfDay>();

        for (int i = 0; i < 9; i++)
            dayArray.Add(GroundScript.TimeOfDay.day);
        for (int i = 0; i < 3 ; i++)
            dayArray.Add(GroundScript.TimeOfDay.evening);
        for (int i = 0; i < 6; i++)
            dayArray.Add(GroundScript.TimeOfDay.night);
        for (int i = 0; i < 3; i++)
            dayArray.Add(GroundScript.TimeOfDay.morning);

        tiempoMargen = Time.time;
        // recordOriginal keeps the loaded record so Derrota can tell whether a higher record was
        // reached before saving it.
        record = SavingSystem.Instance().LoadRecord();
        recordOriginal = record;
        background = GameObject.Find("/Background1");

        isZoomingOut = false;
        haVuelto = false;
        volviendo = false;

        timeOfDay = GroundScript.TimeOfDay.day;

        //Para poder usar touches con la camara
        Input.multiTouchEnabled = true;

        
        // The HUD hierarchy must already exist at this exact path when Start runs, since the
        // result is dereferenced immediately.
        fadeMesh = GameObject.Find("/HUD/MainHUD/Camera/Anchor/Panel/FadeMesh").transform;

        //Chequear si es la primera vez que se entra en el juego.
        loader = GameObject.Find("/Progress");
        // Without a Progress object this is a first entry. Everything is loaded, saved quality
        // settings are applied if present, and the main menu appears one second later.
        if (!loader)
        {
            loadAllElements();

            if (Preferences.IsApplied())
                Preferences.ApplyQualitySettings();

            showMainMenuDelayed();
            
            //Language setting 
            language = Preferences.GetLanguage();
        }
        Debug.Log("Loader loaded");

        solCogido = new List<bool>();

        timeInMainScreen = Time.time;

        rio.SetActive(false);

        InitControllers();
    }

    /// <summary>
    /// Maps the count of connected joystick names to the three player slots. Zero names gives
    /// player 1 the keyboard, or Joystick1 when torneo is set. One name gives keyboard plus
    /// Joystick1, two add Joystick2 for player 3, and three give joysticks to all. Four or more
    /// match no case and leave the previous assignment unchanged.
    /// </summary>
    public override void InitControllers()
    {
        string[] controllerNames = Input.GetJoystickNames();
        switch (controllerNames.Length)
        {
            case 0:
                if (torneo)
                {
                    IBInput.Instance().SetDevicePlayer1(IBInput.Device.Joystick1);
                    IBInput.Instance().SetDevicePlayer2(IBInput.Device.None);
                    IBInput.Instance().SetDevicePlayer3(IBInput.Device.None);
                }
                else
                {
                    IBInput.Instance().SetDevicePlayer1(IBInput.Device.Keyboard);
                    IBInput.Instance().SetDevicePlayer2(IBInput.Device.None);
                    IBInput.Instance().SetDevicePlayer3(IBInput.Device.None);
                }
                break;
            case 1:
                IBInput.Instance().SetDevicePlayer1(IBInput.Device.Keyboard);
                IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick1);
                IBInput.Instance().SetDevicePlayer3(IBInput.Device.None);
                break;
            case 2:
                IBInput.Instance().SetDevicePlayer1(IBInput.Device.Keyboard);
                IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick1);
                IBInput.Instance().SetDevicePlayer3(IBInput.Device.Joystick2);
                break;
            case 3:
                IBInput.Instance().SetDevicePlayer1(IBInput.Device.Joystick1);
                IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick2);
                IBInput.Instance().SetDevicePlayer3(IBInput.Device.Joystick3);
                break;
        }

    }

    /// <summary>
    /// Deadlines are absolute Time.time values. While paused, each active deadline is pushed
    /// forward by this frame's deltaTime, so the remaining wait is kept: a reload due in 2 seconds
    /// is still 2 seconds away after unpausing. Being paused does not return early; the rest of the
    /// method still runs.
    /// </summary>
    public override void UpdateGameLogic()
    {
        if (paused)
        {
            if (introRunning && !victoria)
                goTime += Time.deltaTime;
            if (invocadoVolverZoomNormal)
                tiempoVolverZoomNormal += Time.deltaTime;
            if (invokingLoadLevel)
                timeToLoadLevel += Time.deltaTime;
            if (invokingReload)
                timeToReload += Time.deltaTime;
            if(invokingBackToTarget)
                timeToBackToTarget += Time.deltaTime;
            if(invokingfadeOut)
                timeToBackToFadeOut += Time.deltaTime;
            if(invokingTurbo)
                timeToTurbo += Time.deltaTime;
            if(invokingFastFadeIn)
                timeToFastFadeIn += Time.deltaTime;
            if(invokingRonda)
                timeStartIntro += Time.deltaTime;

            // While paused, the fixed-right input is forced off. The else branch restores it from
            // derechaFija on the first unpaused frame.
            if (derechaFija)
                IBInput.Instance().DerechaFija(false);
        }
        else
            IBInput.Instance().DerechaFija(derechaFija);

        // While a SalirYa, Completa or Rapida Invoke is pending, everything below is skipped,
        // including victory checks, indicators and input.
        if (IsInvoking("SalirYa") || IsInvoking("Completa") || IsInvoking("Rapida"))
            return;

        if (invokingReload)
        {
            if (Time.time > timeToReload)
            {
                reloadLevel();
            }
        }

        if (invocadoVolverZoomNormal)
        {
            if (Time.time > tiempoVolverZoomNormal)
            {
                volverZoomNormal();
            }
        }

        // The intro ends through go() once goTime passes, but only while the map camera is
        // inactive. go() clears introRunning, so this stops firing after it succeeds.
        if (cameraM && !cameraM.activeSelf && introRunning && !victoria)
        {
            if (Time.time > goTime)
                go();
        }

        if (invokingLoadLevel)
        {
            if (Time.time > timeToLoadLevel)
            {
                loadLevel();
            }
        }

        if (invokingBackToTarget)
        {
            if (Time.time > timeToBackToTarget)             
                BackToTarget();
        }

        if (invokingfadeOut)
        {
            if (Time.time > timeToBackToFadeOut)
                fadeOut();
        }

        if (invokingTurbo)
        {
            if (Time.time > timeToTurbo)             
                turbo();
        }

        if (invokingFastFadeIn)
        {
            if (Time.time > timeToFastFadeIn)
                fastFadeIn();
        }

        if (invokingRonda)
        {
            if (Time.time > timeStartIntro)
            {
                // The flag is cleared before instantiating, so the Ronda prefab is created once
                // per scheduling.
                invokingRonda = false;

                Instantiate(Resources.Load("Prefabs/Ronda"), Vector3.zero, Quaternion.identity);

            }
        }

        //Chequear si hay controladores conectados
        string[] controllerNames = Input.GetJoystickNames();
        // mogaConnected makes each change happen once per transition instead of every frame.
        // Connecting any pad turns the gyroscope off, and losing all pads turns it back on.
        if (!mogaConnected && controllerNames.Length > 0)
        {
            mogaConnected = true;
            Debug.Log("GamePad Connected, Gyroscope OFF");
            Input.gyro.enabled = false;
        }
        else if (mogaConnected && controllerNames.Length == 0)
        {
            mogaConnected = false;
            Debug.Log("GamePad Disconnected, Gyroscope ON");
            Input.gyro.enabled = true;
        }

        //Posicion camara manual:
        if (target && zooming)
        {
            // While zooming and more than 6 units from the target, each axis is lerped separately
            // toward a point 2 units above the target, at different rates. With journeyTime 2 and
            // 1 second elapsed, x uses 1/3.5 ≈ 0.29, y uses 1.5 (Lerp clamps it to 1), and z uses
            // 0.75. Level 26 divides all three fractions by 5. Because each frame starts from the
            // current position, the approach speeds up over time.
            if (Vector3.Distance(target.position, transform.position) > 6)
            {
                Vector3 posicionNueva = new Vector3(target.position.x, target.position.y + 2, target.position.z);
                float distCovered = (Time.time - startTime) / (journeyTime * 1.75f);
                float distCovered2 = (Time.time - startTime) / (journeyTime / 3f);
                float distCovered3 = (Time.time - startTime) / (journeyTime / 1.5f);
                float divisor = level != 26 ? 1f : 5f;

                transform.position = new Vector3(Mathf.Lerp(transform.position.x, posicionNueva.x, distCovered / divisor), transform.position.y, transform.position.z);
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, posicionNueva.y, distCovered2 / divisor), transform.position.z);
                transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(transform.position.z, posicionNueva.z, distCovered3 / divisor));

                // With a single character, the rotation blends from rot (saved in go) toward
                // looking along +x over 5 seconds from startTime.
                if (GetCharacters() == 1)
                    transform.rotation = Quaternion.Lerp(rot, Quaternion.LookRotation(Vector3.right), Mathf.Clamp01((Time.time - startTime) / 5f));
            }
        }

        //Zoom out:
        if (!controlledZoomOut && !noControlledZoomOut)
        {
            // Automatic zoom runs only when neither the manual toggle nor an external zoom is
            // active. Otherwise the else branch resets its three flags, so an interrupted zoom-out
            // or return does not resume later.
            if (isZoomingOut)
            {
                if (Vector3.Distance(targetZoomPos, transform.position) > 0.1f)
                {
                    float distCovered3 = (Time.time - startTime) / zoomOutjourneyTime;
                    transform.position = Vector3.Lerp(transform.position, targetZoomPos, distCovered3);
                }
            }
            else if (!haVuelto && volviendo)
            {
                // The return moves only x back toward oldPos, which is saved in go. It ends once
                // the camera is no more than 0.1 units left of oldPos, setting haVuelto and
                // clearing volviendo.
                if (oldPos.x - transform.position.x > 0.1f)
                {
                    float distCovered3 = (Time.time - startTime) / zoomOutjourneyTime;
                    Vector3 nuevaPos = Vector3.Lerp(transform.position, oldPos, distCovered3);
                    transform.position = new Vector3(nuevaPos.x, transform.position.y, transform.position.z);
                }
                else
                {
                    haVuelto = true;
                    volviendo = false;
                }
            }
        }
        else
        {
            isZoomingOut = false;
            haVuelto = false;
            volviendo = false;
        }

        //Victoria:
        if (bombasRestantes == 0 && !victoria && selectedCharacter.activeSelf)
        {
            // Victory needs zero remaining bombs, no earlier victory and an active selected
            // character. On level 25 it also waits until no object named Kebra can be found.
            if (level == 25)
            {
                GameObject kebra = GameObject.Find("Kebra");
                if (!kebra)
                    Victoria();
            }
            else
                Victoria();
        }

        // On level 22 the hole follower is redirected by message depending on which of the first
        // two bombs is apagada or taken. The last check sends ChangeNull when both are apagada,
        // after any earlier message in the same frame. It reads bombs[0] and bombs[1], so both
        // must exist here.
        if (level == 22 && !cameraM.activeSelf && gameLevel != null)
        {
            if (((Bomba)bombs[0].GetComponent(typeof(Bomba))).IsApagada() && !((Bomba)bombs[1].GetComponent(typeof(Bomba))).IsApagada())
                gameLevel.GetComponent("HoleFollowTarget").SendMessage("ChangeBomba2");
            else if(((Bomba)bombs[0].GetComponent(typeof(Bomba))).IsTaken())
                gameLevel.GetComponent("HoleFollowTarget").SendMessage("ChangeBomba1");

            if (((Bomba)bombs[1].GetComponent(typeof(Bomba))).IsApagada() && !((Bomba)bombs[0].GetComponent(typeof(Bomba))).IsApagada())
                gameLevel.GetComponent("HoleFollowTarget").SendMessage("ChangeBomba1");
            else if (((Bomba)bombs[1].GetComponent(typeof(Bomba))).IsTaken())
                gameLevel.GetComponent("HoleFollowTarget").SendMessage("ChangeBomba2");

            if (((Bomba)bombs[0].GetComponent(typeof(Bomba))).IsApagada() && ((Bomba)bombs[1].GetComponent(typeof(Bomba))).IsApagada())
                gameLevel.GetComponent("HoleFollowTarget").SendMessage("ChangeNull");
        }

        // control gates all player-facing logic below. When it is false, the else branch hides all
        // four bomb indicators.
        if (control)
        {
            //Indicadores de las bombandillas
            RefreshEmptyPlayer();
            Camera camara = GetComponent(typeof(Camera)) as Camera;
            foreach (GameObject b in bombList)
            {
                GameObject indicator = null;
                if (b == null)
                    continue;
                // The bomb number is parsed from the object name after its first five characters.
                // It selects both the HUD indicator bombaM1 to bombaM4 and the mechaList entry at
                // number - 1, so bomb 3 reads mechaList[2]. Only numbers 1 to 4 map to an
                // indicator.
                int bombNumber = System.Convert.ToInt32(b.name.Substring(5));
                Vector3 viewPos = camara.WorldToViewportPoint(b.transform.position);

                switch (bombNumber)
                {
                    case 1:
                        indicator = bombaM1;
                        break;
                    case 2:
                        indicator = bombaM2;
                        break;
                    case 3:
                        indicator = bombaM3;
                        break;
                    case 4:
                        indicator = bombaM4;
                        break;
                }
                // An indicator is shown only when the bomb's mechaList value is zero or more and
                // the bomb's viewport point lies outside 0..1 on either axis; otherwise it is
                // hidden. Right is tested before left, top and bottom, so a bomb off a corner uses
                // the side anchors.
                if (mechaList[bombNumber - 1] >= 0 && (viewPos.x < 0 || viewPos.x > 1 || viewPos.y < 0 || viewPos.y > 1))
                {

                    ((BombIndicator)indicator.GetComponent(typeof(BombIndicator))).SetPercent(mechaList[bombNumber - 1]);

                    //Posicion
                    if (viewPos.x > 1)
                    {
                        ((BombIndicator)indicator.GetComponent(typeof(BombIndicator))).Mostrar();
                        // The indicator starts at the right anchor, and its local y is set from
                        // the viewport y, mapping 0..1 onto -360..360. For example, viewport y
                        // 0.75 gives 180. The world y is then clamped between the bombaDOWM and
                        // bombaUP anchors.
                        indicator.transform.position = bombaRIGHT.transform.position;
                        float vertical = (viewPos.y - .5f) * 2 * 360;                       
                        indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x, vertical, indicator.transform.localPosition.z);

                        if (indicator.transform.position.y > bombaUP.transform.position.y)
                        {
                            indicator.transform.position = new Vector3(indicator.transform.position.x, bombaUP.transform.position.y, indicator.transform.position.z);
                        }
                        else if (indicator.transform.position.y < bombaDOWM.transform.position.y)
                        {
                            indicator.transform.position = new Vector3(indicator.transform.position.x, bombaDOWM.transform.position.y, indicator.transform.position.z);
                        }
                    }
                    else if (viewPos.x < 0)
                    {
                        ((BombIndicator)indicator.GetComponent(typeof(BombIndicator))).Mostrar();
                        // Same as the right edge, but anchored at bombaLEFT, with the same
                        // -360..360 vertical mapping and clamping.
                        indicator.transform.position = bombaLEFT.transform.position;
                        float vertical = (viewPos.y - .5f) * 2 * 360;
                        indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x, vertical, indicator.transform.localPosition.z);

                        if (indicator.transform.position.y > bombaUP.transform.position.y)
                        {
                            indicator.transform.position = new Vector3(indicator.transform.position.x, bombaUP.transform.position.y, indicator.transform.position.z);
                        }
                        else if (indicator.transform.position.y < bombaDOWM.transform.position.y)
                        {
                            indicator.transform.position = new Vector3(indicator.transform.position.x, bombaDOWM.transform.position.y, indicator.transform.position.z);
                        }
                    }
                    else if (viewPos.y > 1)
                    {
                        ((BombIndicator)indicator.GetComponent(typeof(BombIndicator))).Mostrar();
                        // Off the top, local x comes from the viewport x mapped onto -640..640, so
                        // viewport x 0.25 gives -320. The world x is clamped between the bombaLEFT
                        // and bombaRIGHT anchors.
                        indicator.transform.position = bombaUP.transform.position;
                        float horizontal = (viewPos.x - .5f) * 2 * 640;
                        indicator.transform.localPosition = new Vector3(horizontal, indicator.transform.localPosition.y, indicator.transform.localPosition.z);

                        if (indicator.transform.position.x > bombaRIGHT.transform.position.x)
                        {
                            indicator.transform.position = new Vector3(bombaRIGHT.transform.position.x, indicator.transform.position.y, indicator.transform.position.z);
                        }
                        else if (indicator.transform.position.x < bombaLEFT.transform.position.x)
                        {
                            indicator.transform.position = new Vector3(bombaLEFT.transform.position.x, indicator.transform.position.y, indicator.transform.position.z);
                        }
                    }
                    else if (viewPos.y < 0)
                    {
                        ((BombIndicator)indicator.GetComponent(typeof(BombIndicator))).Mostrar();
                        // Same as the top edge, but anchored at bombaDOWM.
                        indicator.transform.position = bombaDOWM.transform.position;
                        float horizontal = (viewPos.x - .5f) * 2 * 640;
                        indicator.transform.localPosition = new Vector3(horizontal, indicator.transform.localPosition.y, indicator.transform.localPosition.z);

                        if (indicator.transform.position.x > bombaRIGHT.transform.position.x)
                        {
                            indicator.transform.position = new Vector3(bombaRIGHT.transform.position.x, indicator.transform.position.y, indicator.transform.position.z);
                        }
                        else if (indicator.transform.position.x < bombaLEFT.transform.position.x)
                        {
                            indicator.transform.position = new Vector3(bombaLEFT.transform.position.x, indicator.transform.position.y, indicator.transform.position.z);
                        }
                    }

                    //Rotacion
                    Transform flecha = indicator.transform.Find("Flecha");

                    // The arrow direction runs from the bomb's main-camera viewport point to the
                    // indicator's HUD-camera viewport point. Both are in 0..1 viewport space, so
                    // the two cameras can be compared directly.
                    Camera cameraHUD = GameObject.Find("/HUD/MainHUD/Camera").GetComponent(typeof(Camera)) as Camera;
                    Vector3 menuPos = cameraHUD.WorldToViewportPoint(indicator.transform.position);

                    Vector2 origen = new Vector2(menuPos.x, menuPos.y);
                    Vector2 destino = new Vector2(viewPos.x, viewPos.y);

                    Vector2 dir = new Vector2(origen.x - destino.x, origen.y - destino.y);
                    dir.Normalize();

                    // Atan2 returns radians; 57.29578 is degrees per radian. The negated angle is
                    // written to the arrow's z rotation.
                    float ang = Mathf.Atan2(dir.y, dir.x) * 57.29578f;
                    flecha.eulerAngles = new Vector3(flecha.eulerAngles.x, flecha.eulerAngles.y, -ang);
                }
                else
                {
                    ((BombIndicator)indicator.GetComponent(typeof(BombIndicator))).Ocultar();
                }
            }

            //Cambio de personaje:
            if (numeroJugadores == 1)
            {
                // sinPulsarR and sinPulsarL act as edge detectors. They rearm only on a frame
                // where the button is up, and a switch happens on the first pressed frame after
                // that, so holding a button advances just one character. Right (or isBPressed)
                // steps forward and wraps from the last character to 0; left steps back and wraps
                // from -1 to the last.
                if (characters.Count > 1)
                {
                    if (!sinPulsarR && !(IBInput.Instance().GetSwitch(1)) && !isBPressed)
                        sinPulsarR = true;
                    else if (sinPulsarR && (IBInput.Instance().GetSwitch(1) || isBPressed))
                    {
                        sinPulsarR = false;
                        charIndex++;

                        if (charIndex == characters.Count)
                            charIndex = 0;

                        SetSelectedCharacter(characters[charIndex]);
                    }
                    if (!sinPulsarL && !(IBInput.Instance().GetInverseSwitch(1)))
                        sinPulsarL = true;
                    else if (sinPulsarL && IBInput.Instance().GetInverseSwitch(1))
                    {
                        sinPulsarL = false;
                        charIndex--;

                        if (charIndex == -1)
                            charIndex = characters.Count - 1;

                        SetSelectedCharacter(characters[charIndex]);
                    }
                }
            }
            else
            {
                if (characters.Count > 1)
                {
                    GameObject newPlayer;
                    // With more characters than players, each of the first two players cycles to
                    // the next character held by neither player1 nor player2. Since this branch
                    // needs at least three characters, the search finds a free one; player 3 is
                    // not considered here.
                    if (characters.Count > numeroJugadores)
                    {//Cambiables
                        if (!sinPulsarR && !(IBInput.Instance().GetSwitch(1)) && !isBPressed)
                            sinPulsarR = true;
                        else if (sinPulsarR && (IBInput.Instance().GetSwitch(1) || isBPressed))
                        {
                            sinPulsarR = false;

                            //asignamos nuevo personaje con un bucle hasta encontrar uno no usado en los otros players.
                            charIndex = characters.IndexOf(player1);
                            // Starts from player1's current position in characters rather than the
                            // shared charIndex, so the other player's changes do not affect this
                            // step.
                            charIndex++;

                            if (charIndex == characters.Count)
                                charIndex = 0;
                            newPlayer = characters[charIndex];
                            while (newPlayer == player1 || newPlayer == player2)
                            {
                                charIndex++;
                                if (charIndex == characters.Count)
                                    charIndex = 0;
                                newPlayer = characters[charIndex];
                            }

                            // The released character gets SetPlayer 0 and the newly taken one
                            // SetPlayer 1. These messages keep each character's own player number
                            // in step with player1 and player2.
                            player1.SendMessage("SetPlayer", (object)0);
                            player1 = newPlayer;
                            player1.SendMessage("SetPlayer", 1);
                        }
                        if (!sinPulsarL && !(IBInput.Instance().GetInverseSwitch(1)))
                            sinPulsarL = true;
                        else if (sinPulsarL && IBInput.Instance().GetInverseSwitch(1))
                        {

                            sinPulsarL = false;

                            //asignamos nuevo personaje.
                            charIndex = characters.IndexOf(player1);

                            charIndex--;

                            if (charIndex == -1)
                                charIndex = characters.Count - 1;

                            newPlayer = characters[charIndex];
                            while (newPlayer == player1 || newPlayer == player2)
                            {
                                charIndex--;
                                if (charIndex == -1)
                                    charIndex = characters.Count - 1;
                                newPlayer = characters[charIndex];
                            }

                            player1.SendMessage("SetPlayer", (object)0);
                            player1 = newPlayer;
                            player1.SendMessage("SetPlayer", 1);
                        }

                        // Player 2 uses the same forward search with switch input 2 and tags its
                        // new character with SetPlayer 2. isBPressed also counts here, so it moves
                        // both players forward in the same frame.
                        if (!sinPulsarR2 && !(IBInput.Instance().GetSwitch(2)) && !isBPressed)
                            sinPulsarR2 = true;
                        else if (sinPulsarR2 && (IBInput.Instance().GetSwitch(2) || isBPressed))
                        {
                            sinPulsarR2 = false;

                            //asignamos nuevo personaje con un bucle hasta encontrar uno no usado en los otros players.
                            charIndex = characters.IndexOf(player2);
                            charIndex++;

                            if (charIndex == characters.Count)
                                charIndex = 0;
                            newPlayer = characters[charIndex];
                            while (newPlayer == player1 || newPlayer == player2)
                            {
                                charIndex++;
                                if (charIndex == characters.Count)
                                    charIndex = 0;
                                newPlayer = characters[charIndex];
                            }

                            player2.SendMessage("SetPlayer", (object)0);
                            player2 = newPlayer;
                            player2.SendMessage("SetPlayer", 2);
                        }
                        if (!sinPulsarL2 && !(IBInput.Instance().GetInverseSwitch(2)))
                            sinPulsarL2 = true;
                        else if (sinPulsarL2 && IBInput.Instance().GetInverseSwitch(2))
                        {
                            sinPulsarL2 = false;

                            //asignamos nuevo personaje.
                            charIndex = characters.IndexOf(player2);

                            charIndex--;

                            if (charIndex == -1)
                                charIndex = characters.Count - 1;

                            newPlayer = characters[charIndex];
                            while (newPlayer == player1 || newPlayer == player2)
                            {
                                charIndex--;
                                if (charIndex == -1)
                                    charIndex = characters.Count - 1;
                                newPlayer = characters[charIndex];
                            }

                            player2.SendMessage("SetPlayer", (object)0);
                            player2 = newPlayer;
                            player2.SendMessage("SetPlayer", 2);
                        }
                    }
                    else
                    {//Basico
                        // In basic mode, where characters do not outnumber players, the four flags
                        // only track which switch buttons are down and nothing cycles.
                        if (!sinPulsarR && !(IBInput.Instance().GetSwitch(1)) && !isBPressed)
                            sinPulsarR = true;
                        else if (sinPulsarR && (IBInput.Instance().GetSwitch(1) || isBPressed))
                        {
                            sinPulsarR = false;
                        }
                        if (!sinPulsarL && !(IBInput.Instance().GetInverseSwitch(1)))
                            sinPulsarL = true;
                        else if (sinPulsarL && IBInput.Instance().GetInverseSwitch(1))
                        {
                            sinPulsarL = false;
                        }

                        if (!sinPulsarR2 && !(IBInput.Instance().GetSwitch(2)) && !isBPressed)
                            sinPulsarR2 = true;
                        else if (sinPulsarR2 && (IBInput.Instance().GetSwitch(2) || isBPressed))
                        {
                            sinPulsarR2 = false;
                        }
                        if (!sinPulsarL2 && !(IBInput.Instance().GetInverseSwitch(2)))
                            sinPulsarL2 = true;
                        else if (sinPulsarL2 && IBInput.Instance().GetInverseSwitch(2))
                        {
                            sinPulsarL2 = false;
                        }

                        // Arms the swap only after all four switch buttons are up at once.
                        if (sinPulsarL && sinPulsarR && sinPulsarL2 && sinPulsarR2)
                            swapDisponible = true;

                        // A flag is false while its button is held. The swap fires when both
                        // players hold a switch button at the same time while armed: player1 and
                        // player2 exchange characters and are re-tagged. It then stays disarmed
                        // until every button is released.
                        if (swapDisponible && (!sinPulsarL || !sinPulsarR))
                            if (!sinPulsarL2 || !sinPulsarR2)
                            {
                                swapDisponible = false;

                                GameObject aux = player2;
                                player2 = player1;
                                player1 = aux;
                                player1.SendMessage("SetPlayer", 1);
                                player2.SendMessage("SetPlayer", 2);
                            }
                    }
                }

            }


            //Zoom Out Manual:
            if (numeroJugadores > 1)
            {
                // Only player slots 1–3 that currently have a selected character can toggle the
                // manual zoom. Each press flips controlledZoomOut, so two players pressing in the
                // same frame cancel each other out.
                List<int> indexesList = new List<int>();

                for (int i = 1; i <= 3; i++)
                    if (GetSelectedCharacter(i))
                        indexesList.Add(i);
                foreach (int idPlayer in indexesList)
                {
                    if (IBInput.Instance().GetZoom(idPlayer))
                    {
                        controlledZoomOut = !controlledZoomOut;
                        //Play zoom sound
                        if (controlledZoomOut)
                        {
                            zOffsetZoom = 0;
                            ((sonidos)this.emptySonido.GetComponent(typeof(sonidos))).PlayZoomOut();
                        }
                        else
                            ((sonidos)this.emptySonido.GetComponent(typeof(sonidos))).PlayZoomIn();
                    }
                }
            }
            else
            {
                // Single-player zoom toggle. Zooming out resets zOffsetZoom to 0 and plays the
                // zoom-out sound; toggling back plays the zoom-in sound.
                if (IBInput.Instance().GetZoom(1))
                {
                    controlledZoomOut = !controlledZoomOut;
                    //Play zoom sound
                    if (controlledZoomOut)
                    {
                        zOffsetZoom = 0;
                        ((sonidos)this.emptySonido.GetComponent(typeof(sonidos))).PlayZoomOut();
                    }
                    else
                        ((sonidos)this.emptySonido.GetComponent(typeof(sonidos))).PlayZoomIn();
                }

            }



        }
        else
        {

            ((BombIndicator)this.bombaM1.GetComponent(typeof(BombIndicator))).Ocultar();
            ((BombIndicator)this.bombaM2.GetComponent(typeof(BombIndicator))).Ocultar();
            ((BombIndicator)this.bombaM3.GetComponent(typeof(BombIndicator))).Ocultar();
            ((BombIndicator)this.bombaM4.GetComponent(typeof(BombIndicator))).Ocultar();
        }
        //Mover el raton:
        if (Screen.fullScreen && allLoaded)
        {
            if (Screen.showCursor)
            {
                if (Input.mousePosition == (Vector3)lastMousePosition)
                {
                    mouseStaticIterations++;
                    // The cursor hides after the mouse stays still for more than 300 consecutive
                    // calls of this method, counted in calls rather than seconds. It reappears on
                    // the first call where the mouse has moved.
                    if (mouseStaticIterations > 300)
                        Screen.showCursor = false;
                }
                else
                {
                    mouseStaticIterations = 0;
                    lastMousePosition = Input.mousePosition;
                }
            }
            else
            {
                if (Input.mousePosition != (Vector3)lastMousePosition)
                {
                    mouseStaticIterations = 0;
                    lastMousePosition = Input.mousePosition;
                    Screen.showCursor = true;
                }
            }

        }

        // Outside tutorial, victory, the map and level 25, Action, isAPressed or the left mouse
        // button skips the intro. With more than 3.5 seconds of animation left, turbo fires after
        // 20% of the remaining time while a fade-out runs over that span, and fastFadeIn follows
        // after 80%. For example, 10 seconds left gives turbo at +2 and the fast fade-in at +8.
        // With 3.5 seconds or less, turbo runs at once.
        if (introRunning && !tutorial && !GetVictoria() && !cameraM.activeSelf && level != 25)
        {

            if (Input.GetButton("Action") || isAPressed || (Input.GetMouseButton(0)))
            {
                // Remaining time is the clip length minus the playback time of the animation state
                // named after that clip. Each frame the button stays held recomputes it and both
                // deadlines.
                remainTime = animation.clip.length - animation[animation.clip.name].time;
                if (remainTime > 3.5f)
                {
                    invokingTurbo = true;
                    timeToTurbo = Time.time + remainTime * 0.2f;

                    fadeOut(remainTime * 0.2f);

                    invokingFastFadeIn = true;
                    timeToFastFadeIn = Time.time + remainTime * 0.8f;
                }
                else
                    turbo();
            }
            // Set on every frame this block runs during the intro, whether or not a button was
            // pressed.
            started = true;

        }
    }

    /// <summary>
    /// The one-second Invoke delay scales with Time.timeScale.
    /// </summary>
    public override void showMainMenuDelayed()
    {
        Invoke("showMainMenu", 1f);
    }

    // Static singleton property
    public static MainScript Instance()
    {
        // Keeps copying _i until it is non-null, so a call made before any Awake returns null but
        // a later call still picks up the instance.
        if (_instance == null)
            _instance = _i;

        return _instance;
    }

    /// <summary>
    /// Replaces the first shared material whose name contains HOLE with the GroundScript material
    /// for the current timeOfDay. The none value falls back to the day material. The array is
    /// edited and then assigned back to the renderer, which is what applies the change.
    /// </summary>
    public override void CheckHoles()
    {
        if (gameLevel == null)
            return;

        //Miro si el material de los huecos es el default, y le ponermos el de cada estacion dependiendo
        //de la estacion del juego.
        Material[] mats = gameLevel.renderer.sharedMaterials;
        Material holeMat = null;
        int indexOfHoleMat = 0;
        // Only the first match is used; later HOLE materials stay as they are.
        for (int i = 0; i < mats.Count(); i++)
        {
            if (mats[i] && !string.IsNullOrEmpty(mats[i].name)
            && mats[i].name.Contains("HOLE"))
            {
                holeMat = mats[i];
                indexOfHoleMat = i;
                break;
            }
        }
        //Si no era el material del "agujero", me piro:
        if (holeMat == null)
            return;

        Debug.Log("MainScript tiene " + timeOfDay + " y el Level tiene " + ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).timeOfDay);

        switch (timeOfDay)
        {
            case GroundScript.TimeOfDay.night:
                mats[indexOfHoleMat] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialNight;
                // On level 22 the slot right after the hole material gets the second variant, so
                // there the hole material must not be the last entry.
                if (level == 22)
                    mats[indexOfHoleMat+1] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialNight2;
                break;
            case GroundScript.TimeOfDay.day:
                mats[indexOfHoleMat] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialDay;
                if (level == 22)
                    mats[indexOfHoleMat+1] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialDay2;
                break;
            case GroundScript.TimeOfDay.morning:
                mats[indexOfHoleMat] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialMorning;
                if (level == 22)
                    mats[indexOfHoleMat+1] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialMorning2;
                break;
            case GroundScript.TimeOfDay.evening:
                mats[indexOfHoleMat] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialEvening;
                if (level == 22)
                    mats[indexOfHoleMat+1] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialEvening2;
                break;
            case GroundScript.TimeOfDay.none:
                mats[indexOfHoleMat] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialDay;
                if (level == 22)
                    mats[indexOfHoleMat+1] = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).holeMaterialDay2;
                break;

        }
        gameLevel.renderer.sharedMaterials = mats;
    }

    /// <summary>
    /// Tears down the current level without starting another. It destroys the level object, every
    /// object tagged BorrarInGame or Caja and everything in resetableList, resets bombas to 1, and
    /// deactivates the pooled objects. resetableList is not cleared here, so its entries remain
    /// until loadLevel or a level 21 or 26 reload clears it.
    /// </summary>
    public override void DestruirTodo()
    {
        Destroy(gameLevel);
        gameLevel = null;

        bombas = 1;

        GameObject[] todo = GameObject.FindGameObjectsWithTag("BorrarInGame");

        foreach (GameObject go in todo)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }

        todo = GameObject.FindGameObjectsWithTag("Caja");
        foreach (GameObject go in todo)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }

        foreach (GameObject go in resetableList)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }


        // Pooled bombs and characters are only deactivated, not destroyed, so loadLevel and
        // reloadLevel can switch them back on.
        foreach (GameObject go in bombs)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }


        foreach (GameObject go in penguins)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        foreach (GameObject go in conejos)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        foreach (GameObject go in tortugas)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }



    }

    /// <summary>
    /// Moves to the entry after the current level in levels. For example, with levels [3,5,7],
    /// level 5 gives levelIndex 2 and loads 7, while level 7 gives 3, equal to Count, and returns
    /// to the map. A level missing from levels gives IndexOf -1 and so loads the first entry.
    /// </summary>
    public override void loadLevel()
    {
        reloadCharacters();

        // Cleared right away so UpdateGameLogic does not call this again on the next frame.
        invokingLoadLevel = false;

        Debug.Log("*** Preparando transición... " + Time.realtimeSinceStartup);
        

        foreach (GameObject go in bombs)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in penguins)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in conejos)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in tortugas)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        Destroy(gameLevel);
        gameLevel = null;

        bombas = 1;

        GameObject[] todo = GameObject.FindGameObjectsWithTag("BorrarInGame");

        foreach (GameObject go in todo)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }

        todo = GameObject.FindGameObjectsWithTag("Caja");
        foreach (GameObject go in todo)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }

        foreach (GameObject go in resetableList)
        {
            Debug.Log("Destruyendo " + go);
            Destroy(go);
        }


        resetableList.Clear();     


        // Progress is saved in both branches, before the map is shown or the next level is
        // initialised.
        levelIndex = levels.IndexOf(level) + 1;
        if (levelIndex == levels.Count)
        {
            // After the last level the map comes back: it is reset and marked completed, the map
            // camera and map characters are enabled, and the pooled in-level objects are switched
            // off again.
            mapa.SetActive(true);
            ((Mapa)mapa.GetComponent(typeof(Mapa))).NoListo();
            ((Mapa)mapa.GetComponent(typeof(Mapa))).CasillaCompleted();

            cameraM.SetActive(true);

            Time.timeScale  = GAME_SPEED;

            //Colocar a los personajes en su casa del mapa
            penguinMapa.SetActive(true);
            conejoMapa.SetActive(true);
            tortugaMapa.SetActive(true);

            fadeIn();
            
            audio.loop = true;
            // Music volume is stored as 0–100 and scaled into AudioSource's 0–1 range, so 80
            // becomes 0.8.
            audio.volume = Preferences.GetMusicVolume() / 100f;
            audio.clip = mapMusic;

            if (!esElMacDeEdu)
                audio.Play();

            foreach (GameObject go in bombs)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }


            foreach (GameObject go in penguins)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }

            foreach (GameObject go in conejos)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }

            foreach (GameObject go in tortugas)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }

            SavingSystem.Instance().SavePartida(profileSelected);
        }
        else
        {
            SavingSystem.Instance().SavePartida(profileSelected);
            
            level = levels[levelIndex];
            LevelLoader.Instance().InitLevel(level);
        }

    }

    /// <summary>
    /// Registers an object to be destroyed on the next level change. It records only in play mode
    /// and only once Awake has created the list.
    /// </summary>
    public override void AddResetableGameObject(GameObject go)
    {
        if(Application.isPlaying && resetableList != null)
            resetableList.Add(go);
    }

    /// <summary>
    /// Restarts the current level. Pooled objects are reactivated and bombas reset to 1. Only
    /// levels 21 and 26 also destroy the level object and all tagged or registered objects before
    /// LevelLoader initialises the level again; other levels keep them.
    /// </summary>
    public override void reloadLevel()
    {
        reloadCharacters();
        invokingReload = false;

        foreach (GameObject go in bombs)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in penguins)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in conejos)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in tortugas)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        bombas = 1;



        // Same teardown as loadLevel, limited to levels 21 and 26.
        if (level == 21 || level == 26)
        {
            Destroy(gameLevel);
            gameLevel = null;

            GameObject[] todo = GameObject.FindGameObjectsWithTag("BorrarInGame");

            foreach (GameObject go in todo)
            {
                Debug.Log("Destruyendo " + go);
                Destroy(go);
            }

            todo = GameObject.FindGameObjectsWithTag("Caja");
            foreach (GameObject go in todo)
            {
                Debug.Log("Destruyendo " + go);
                Destroy(go);
            }

            foreach (GameObject go in resetableList)
            {
                Debug.Log("Destruyendo " + go);
                Destroy(go);
            }


            resetableList.Clear();
        }

        LevelLoader.Instance().InitLevel(level);
    }

    /// <summary>
    /// The camera pose is saved even when the check below fails. rot feeds the single-character
    /// rotation blend, and oldPos is where the zoom-out return moves back to.
    /// </summary>
    public override void go()
    {
        xPos = transform.position.x;
        yPos = transform.position.y;
        zPos = transform.position.z;
        rot = transform.rotation;
        // Runs only with an active selected character and the map camera off. UpdateGameLogic
        // keeps calling this after goTime until it succeeds, which clears introRunning.
        if (selectedCharacter.activeSelf && !cameraM.activeSelf)
        {
            introRunning = false;
            Time.timeScale =GAME_SPEED;
            Debug.Log("Go en " + Time.realtimeSinceStartup);
            control = true;
            if(level == 26)
                Instantiate(Resources.Load("Prefabs/Encuentra"), Vector3.zero, Quaternion.identity);
            else if(level != 28)
                Instantiate(Resources.Load("Prefabs/Apagala"), Vector3.zero, Quaternion.identity);

            // Level 28 has no follow target. One player or one character follows that character
            // directly; otherwise the camera follows emptyPlayer, which RefreshEmptyPlayer places
            // between the players.
            if (level == 28)
                ((SmoothFollow2D)(GetComponent(typeof(SmoothFollow2D)))).SetTarget(null);
            else if (numeroJugadores == 1 || characters.Count() == 1)
                ((SmoothFollow2D)(GetComponent(typeof(SmoothFollow2D)))).SetTarget(selectedCharacter.transform);
            else
                ((SmoothFollow2D)(GetComponent(typeof(SmoothFollow2D)))).SetTarget(emptyPlayer.transform);


            oldPos = transform.position;

            foreach (GameObject b in bombList)
            {
                ((Bomba)b.GetComponent(typeof(Bomba))).go();
            }


            ((sonidos)this.emptySonido.GetComponent(typeof(sonidos))).PlayWhistle();

            timeStartLevel = Time.time;

        }
    }

    /// <summary>
    /// First compacts player1 to player3 into aux slots by skipping missing ones, so with only
    /// player2 and player3 present they become aux1 and aux2. It then positions emptyPlayer, the
    /// shared camera target. x follows the first present player, z is the plain mean, and y is a
    /// weighted mean counting the highest player twice.
    /// </summary>
    public override void RefreshEmptyPlayer()
    {
        GameObject player1aux = null, player2aux = null, player3aux = null;
        if (player1)
        {
            player1aux = player1;
            if (player2)
            {
                player2aux = player2;
                if (player3)
                    player3aux = player3;
                else
                    player3aux = null;
            }
            else
            {
                if (player3)
                {
                    player2aux = player3;
                    player3aux = null;
                }
                else
                {
                    player2aux = null;
                    player3aux = null;
                }
            }
        }
        else
        {
            if (player2)
            {
                player1aux = player2;
                if (player3)
                {
                    player2aux = player3;
                    player3aux = null;
                }
                else
                {
                    player2aux = null;
                    player3aux = null;
                }
            }
            else
            {
                if (player3)
                {
                    player1aux = player3;
                    player2aux = null;
                    player3aux = null;
                }
            }
        }



        if (player1aux)
        {
            if (player2aux)
            {
                if (player3aux)
                {
                    emptyPlayer.transform.position = new Vector3(player1aux.transform.position.x,
                            emptyPlayer.transform.position.y,
                            emptyPlayer.transform.position.z);


                    float zPos = (player1aux.transform.position.z + player2aux.transform.position.z + player3aux.transform.position.z) / 3;

                    float yPos;
                    // For three players at y 6, 0 and 0, the highest counts twice: (12 + 0 + 0) /
                    // 4 = 3.
                    if (player1aux.transform.position.y > player2aux.transform.position.y)
                        if (player1aux.transform.position.y > player3aux.transform.position.y)
                            yPos = (player1aux.transform.position.y * 2 + player2aux.transform.position.y + player3aux.transform.position.y) / 4;
                        else
                            yPos = (player3aux.transform.position.y * 2 + player1aux.transform.position.y + player2aux.transform.position.y) / 4;
                    else
                        if (player2aux.transform.position.y > player3aux.transform.position.y)
                            yPos = (player2aux.transform.position.y * 2 + player1aux.transform.position.y + player3aux.transform.position.y) / 4;
                        else
                            yPos = (player3aux.transform.position.y * 2 + player1aux.transform.position.y + player2aux.transform.position.y) / 4;

                    emptyPlayer.transform.position = new Vector3(emptyPlayer.transform.position.x,
                            yPos,
                            emptyPlayer.transform.position.z);

                    emptyPlayer.transform.position = new Vector3(emptyPlayer.transform.position.x,
                            emptyPlayer.transform.position.y,
                            zPos);

                }
                else
                {
                    emptyPlayer.transform.position = new Vector3(player1aux.transform.position.x,
                            emptyPlayer.transform.position.y,
                            emptyPlayer.transform.position.z);

                    float zPos = (player1aux.transform.position.z + player2aux.transform.position.z) / 2;

                    float yPos;
                    // Level 19 uses the plain mean for two players. Elsewhere the higher one
                    // counts twice, so y values 4 and 1 give (8 + 1) / 3 = 3.
                    if (level == 19)
                        yPos = (player1aux.transform.position.y + player2aux.transform.position.y) / 2;
                    else
                    {
                        if (player1aux.transform.position.y > player2aux.transform.position.y)
                            yPos = (player1aux.transform.position.y * 2 + player2aux.transform.position.y) / 3;
                        else
                            yPos = (player2aux.transform.position.y * 2 + player1aux.transform.position.y) / 3;
                    }
                    emptyPlayer.transform.position = new Vector3(emptyPlayer.transform.position.x,
                            yPos,
                            emptyPlayer.transform.position.z);

                    emptyPlayer.transform.position = new Vector3(emptyPlayer.transform.position.x,
                            emptyPlayer.transform.position.y,
                            zPos);
                }
            }
            else
            {
                // With one player, emptyPlayer copies its position exactly. With none, it is left
                // where it was.
                emptyPlayer.transform.position = player1aux.transform.position;
            }
        }
    }

    /// <summary>
    /// Resetting startTime restarts the lerp fractions in UpdateGameLogic. zooming is not cleared
    /// anywhere in this method.
    /// </summary>
    public override void Zoom()
    {
        startTime = Time.time;
        zooming = true;
    }

    /// <summary>
    /// Also sets the follow target directly, so the manual zoom and the follow script aim at the
    /// same transform.
    /// </summary>
    public override void ZoomWithPlayer(Transform t)
    {
        Zoom();
        target = t;
        ((SmoothFollow2D)GetComponent(typeof(SmoothFollow2D))).SetOnlyTarget(t);
    }

    /// <summary>
    /// Victory in UpdateGameLogic triggers when this count reaches zero. Level 25 also plays the
    /// extinguish sound on each decrement.
    /// </summary>
    public override void RestarBomba()
    {
        if (level == 25)
            ((sonidos)emptySonido.GetComponent(typeof(sonidos))).PlayExtinguir();
        bombasRestantes--;
    }

    public override void sumarPuntos(int p)
    {
        puntos += p;

        // misRecords holds the best score per level, and puntosTotales is their sum. When the
        // running score reaches the stored best, the total swaps the old best for the new one, so
        // a level adds only its best to the total.
        if (misRecords[level] <= puntos)
        {
            puntosTotales -= misRecords[level];
            puntosTotales += puntos;
            misRecords[level] = puntos;
        }

        // Grants at most one life per call. If the total jumps from 4900 to 10100 at once,
        // vidasExtra is 2 but vidasDadasPorPuntos rises by one, and the second life arrives on a
        // later call. maxVidas tracks the highest life count reached.
        int vidasExtra = puntosTotales / 5000;
        if (vidasExtra > vidasDadasPorPuntos)
        {
            vidasDadasPorPuntos++;
            vidas++;

            if (vidas > maxVidas)
                maxVidas = vidas;
        }
    }

    /// <summary>
    /// Starts the automatic zoom toward pos. Clearing haVuelto and volviendo cancels any return
    /// still in progress.
    /// </summary>
    public override void zoomOut(Vector3 pos)
    {
        Debug.Log("******* zoom out *******");
        startTime = Time.time;
        targetZoomPos = pos;
        isZoomingOut = true;
        haVuelto = false;
        volviendo = false;
    }

    /// <summary>
    /// Starts the x-only return toward oldPos. With several players and several characters, the
    /// follow target also goes back to emptyPlayer immediately.
    /// </summary>
    public override void volverZoomNormal()
    {

        Debug.Log("Volver a zoom...");
        startTime = Time.time;
        isZoomingOut = false;
        volviendo = true;
        haVuelto = false;
        invocadoVolverZoomNormal = false;

        if (numeroJugadores > 1 && GetCharacters() > 1)
            BackToTarget();

    }

    /// <summary>
    /// Level 17 waits 2.5 seconds and others wait 4.5. A second call replaces the pending deadline
    /// instead of adding a new one.
    /// </summary>
    public override void BackToZoomDelayed()
    {
        Debug.Log("BackToZoomDelayed...");

        if (level == 17)
        {
            invocadoVolverZoomNormal = true;
            tiempoVolverZoomNormal = Time.time + 2.5f;
        }
        else
        {
            invocadoVolverZoomNormal = true;
            tiempoVolverZoomNormal = Time.time + 4.5f;
        }
    }

    /// <summary>
    /// Returns to the normal zoom at once and drops any delayed return still pending.
    /// </summary>
    public override void BackToZoom()
    {
        invocadoVolverZoomNormal = false;
        volverZoomNormal();
    }

    /// <summary>
    /// Acts only while control is true and then clears it, so further calls before control is
    /// restored do nothing. Each defeat costs a life, counts a death for the current level, shows
    /// the defeat prefab, removes the Apagala prompt, plays the defeat music once, and schedules a
    /// fade-out at +3.5 seconds.
    /// </summary>
    public override void Derrota(Vector3 o)
    {
        if (control)
        {
            vidas--;
            // muertes is indexed by level number, like misRecords.
            muertes[level] = muertes[level] + 1;

            explosion = o;
            
            Debug.Log("Derrota");

            Instantiate(Resources.Load("Prefabs/Derrota"), Vector3.zero, Quaternion.identity);


            GameObject go = GameObject.Find("/Apagala(Clone)");
            if (go != null)
                Destroy(go);

            if (!esElMacDeEdu)
                audio.Stop();
            
            audio.volume = Preferences.GetMusicVolume() / 100f;
            audio.clip = derrotaMusic;
            audio.loop = false;
            audio.Play();


            control = false;
            derrota = true;



            invokingfadeOut = true;
            timeToBackToFadeOut = Time.time + 3.5f;


            // Lives are checked after the decrement, so 1 becomes 0 and still reloads at +4.5
            // seconds, while 0 becomes -1 and ends the run.
            if (vidas >= 0)
            {
                invokingReload = true;
                timeToReload = Time.time + 4.5f;
            }
            else
            {
                // A higher record is saved. In the versionFeria tournament setup an alarm,
                // fade-out and teardown are invoked and the method returns without sending the
                // report or exiting.
                if (record > recordOriginal)
                {
                    SavingSystem.Instance().SaveRecord(record);
                    if (versionFeria && torneo)
                    {
                        Invoke("showAlarm", 2f);
                        Invoke("fadeOut", 2f);
                        Invoke("DestruirTodo", 3.5f);
                        return;
                    }
                }

                this.SendInforme(true, false);
                Invoke("SalirDelTodo", 4.5f);

                
            }
        }
    }

    /// <summary>
    /// Destroys the menu, loader, island and water objects that are no longer needed once play
    /// starts. It then unloads the intro skybox and main theme.
    /// </summary>
    public override void LiberarMemoriaMenu()
    {
        Destroy(spinWheel);
        Destroy(backButton1);
        Destroy(backButton2);
        Destroy(backButton3);
        Destroy(deleteButton);
        Destroy(copyButton);

        Destroy(whatPartida);
        Destroy(seguroPartida);
        Destroy(whatPartidaCopiar);
        Destroy(dondePartida);    
        
        Destroy(windowBack);
        Destroy(playerNum1);
        Destroy(playerNum2);
        Destroy(playerNum3);
        Destroy(howManyPlayers);
        Destroy(profile1);
        Destroy(profile2);
        Destroy(profile3);


        Destroy(selectGame);

        Destroy(_panelMainScreen);
        Destroy(_panelMainScreen2);

        Destroy(mainScreen);
        Destroy(demoRapida);
        Destroy(demoCompleta);
        Destroy(opciones);
        Destroy(loader);

        Destroy(isla);

        Destroy(waterModule);
        Destroy(waterSurface);

        // UnloadAsset releases these two assets directly. UnloadUnusedAssets then frees whatever
        // is no longer referenced after the destroys above.
        Resources.UnloadAsset(skyBoxIntro);
        Resources.UnloadAsset(mainThemeMusic);

        Resources.UnloadUnusedAssets(); // Boom, MainMemory free
    }

    /// <summary>
    /// The first call waits 1.5 seconds, or 4 on level 17. A call while one is already pending
    /// resets the deadline to 3 seconds from now on any level.
    /// </summary>
    public override void BackToTargetDelayed()
    {
        if (!invokingBackToTarget)
        {
            invokingBackToTarget = true;
            timeToBackToTarget = Time.time + (level != 17 ? 1.5f : 4.0f);
        }
        else
            timeToBackToTarget = Time.time + 3.0f;
    }

    /// <summary>
    /// One player or one character follows that character. Otherwise the camera follows
    /// emptyPlayer, and volviendo is cleared so the x-only return in UpdateGameLogic stops moving
    /// the camera.
    /// </summary>
    public override void BackToTarget()
    {
        invokingBackToTarget = false;
        if (numeroJugadores == 1 || GetCharacters() == 1)
            ((SmoothFollow2D)(GetComponent(typeof(SmoothFollow2D)))).SetTarget(selectedCharacter.transform);
        else
        {
            volviendo = false;
            ((SmoothFollow2D)(GetComponent(typeof(SmoothFollow2D)))).SetTarget(emptyPlayer.transform);
        }
    }

    /// <summary>
    /// Marks the restart, stops the music in most setups, removes control so Derrota and input are
    /// ignored, and fades out.
    /// </summary>
    public override void Restart()
    {
        restarting = true;

        if (!esElMacDeEdu)
            audio.Stop();

        control = false;

        fadeOut();

        // reloadLevel runs through the deadline check in UpdateGameLogic about one second later,
        // or later still if the game is paused.
        invokingReload = true;
        timeToReload = Time.time + 1.0f;
    }
}
