/*
 * Runs the front end and the flow between the title menu, the map and the levels, as overrides of
 * MainScript that share its fields. Update runs every frame. It first handles pausing through the
 * pause controller, then the pause menu and yes/no dialogs, then the title-menu state machine
 * keyed on mainMenu, and reaches UpdateGameLogic only when no branch has returned. Menu actions
 * form a chain: PerfilGoAhead opens the player count, JugarYa assigns devices, and Completa, run
 * one second later through Invoke, builds a new or saved game on the map. The per-level lists
 * solCogido, misRecords, muertes and reinicios are rebuilt with 30 entries indexed by level
 * number. The flags sinPulsarMenu and sinPulsarAction turn held input into single steps and single
 * presses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameLogic : MainScript
{
	#region Methods

	/// <summary>
	/// Starts a game from the player-count screen. The highlighted button index maps to a player
	/// count (0, 1, 2 give 1, 2, 3 players), and a tournament forces one player. Input devices are
	/// then bound by how many joysticks are connected. For example, two players with one pad give
	/// the keyboard to player 1 and Joystick1 to player 2.
	/// </summary>
	public override void JugarYa()
	{
		numeroJugadores = menuItemSelected + 1;
		if (torneo)
		{
			numeroJugadores = 1;
		}
		// Completa runs one second later, so the fade-out started below has a second to cover the
		// switch from menu to map.
		Invoke("Completa", 1);
		mainMenu = MainMenu.Nada;
		fadeOut();
		// The joystick count is the length of the name list Input reports, and it decides whether
		// the keyboard takes player 1.
		int numOfJoysticks = Input.GetJoystickNames().Length;
		if (numeroJugadores == 1)
		{
			if (numOfJoysticks == 0)
			{
				IBInput.Instance().SetDevicePlayer1(IBInput.Device.Keyboard);
			}
			else
			{
				IBInput.Instance().SetDevicePlayer1(IBInput.Device.Joystick1);
			}
			// Seats with no player are set to Device.None, so no binding stays from an earlier
			// game that had more players.
			IBInput.Instance().SetDevicePlayer2(IBInput.Device.None);
			IBInput.Instance().SetDevicePlayer3(IBInput.Device.None);
		}
		else if (numeroJugadores == 2)
		{
			// With fewer than two pads, player 1 stays on the keyboard and player 2 takes the
			// first joystick.
			if (numOfJoysticks < 2)
			{
				IBInput.Instance().SetDevicePlayer1(IBInput.Device.Keyboard);
				IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick1);
			}
			else
			{
				IBInput.Instance().SetDevicePlayer1(IBInput.Device.Joystick1);
				IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick2);
			}
			IBInput.Instance().SetDevicePlayer3(IBInput.Device.None);
		}
		else if (numeroJugadores == 3)
		{
			// With fewer than three pads, player 1 uses the keyboard and the other two players
			// take joysticks 1 and 2. Otherwise every player gets a pad.
			if (numOfJoysticks < 3)
			{
				IBInput.Instance().SetDevicePlayer1(IBInput.Device.Keyboard);
				IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick1);
				IBInput.Instance().SetDevicePlayer3(IBInput.Device.Joystick2);
			}
			else
			{
				IBInput.Instance().SetDevicePlayer1(IBInput.Device.Joystick1);
				IBInput.Instance().SetDevicePlayer2(IBInput.Device.Joystick2);
				IBInput.Instance().SetDevicePlayer3(IBInput.Device.Joystick3);
			}
			
		}
	}

	/// <summary>
	/// Handles the tournament start key pressed on the title screen, when Update calls it. A fair
	/// build fades out and runs Completa a second later, or in a tournament goes through JugarYa,
	/// which also schedules Completa. Any other build hides the three menu buttons and opens the
	/// exit confirmation instead.
	/// </summary>
	public override void CompletaDelayed()
	{
		if (versionFeria)
		{
			if (!torneo)
			{
				fadeOut();
				Invoke("Completa", 1);
			}
			else
			{
				JugarYa();
			}
		}
		else
		{
			demoRapida.SetActive(false);
			demoCompleta.SetActive(false);
			opciones.SetActive(false);
			Salir();
		}
		// Nada takes the title state machine out of every menu branch in Update while the next
		// scene step runs.
		mainMenu = MainMenu.Nada;
	}

	/// <summary>
	/// Continues after the play choice. A fair build skips the save slots and goes straight to the
	/// player count through PerfilGoAhead. Other builds show the three profile slots with the spin
	/// wheel and enter EligePartida. Update then shows a loading label until all three profiles
	/// report ready.
	/// </summary>
	public override void RapidaDelayed()
	{
		if (versionFeria)
		{
			backButton1.SetActive(false);
			deleteButton.SetActive(false);
			copyButton.SetActive(false);
			howManyPlayers.SetActive(false);
			playerNum1.SetActive(false);
			playerNum2.SetActive(false);
			playerNum3.SetActive(false);
			backButton2.SetActive(false);
			demoRapida.SetActive(false);
			opciones.SetActive(false);
			demoCompleta.SetActive(false);
			_panelMainScreen2.SetActive(false);
			PerfilGoAhead();
		}
		else
		{
			selectGame.SetActive(true);
			profile1.SetActive(true);
			profile2.SetActive(true);
			profile3.SetActive(true);
			backButton1.SetActive(false);
			deleteButton.SetActive(false);
			copyButton.SetActive(false);
			spinWheel.SetActive(true);
			howManyPlayers.SetActive(false);
			playerNum1.SetActive(false);
			playerNum2.SetActive(false);
			playerNum3.SetActive(false);
			backButton2.SetActive(false);
			demoRapida.SetActive(false);
			opciones.SetActive(false);
			demoCompleta.SetActive(false);
			_panelMainScreen2.SetActive(false);
			// Highlighting profile 1 matches the selection Update assumes when EligePartida first
			// becomes usable.
			profile1.SendMessage("OnHover", true);
			mainMenu = MainMenu.EligePartida;
		}
	}

	/// <summary>
	/// Enters a level from the map unless the loader flag is set. It rebuilds the character pools,
	/// then fades out and calls InitLevel one second later for the first queued level.
	/// </summary>
	public override void PlayFromMap(bool s)
	{
		if (!loader)
		{
			Debug.Log("Play From Map");
			reloadCharacters();
			special = s;
			fadeOut();
			// levels[0] is the next queued level. The list is emptied in Completa and Rapida and
			// filled elsewhere, so it must not be empty here.
			level = levels[0];
			levelIndex = 0;
			Invoke("InitLevel", 1);
			// Map music stops unless rentaLia is set or the level is 28.
			if (!rentaLia && level != 28)
				audio.Stop();
		}
	}

	/// <summary>
	/// Opens the options panel from the main menu and hides every menu element under it.
	/// HideOptions undoes this.
	/// </summary>
	public override void Opciones()
	{
		demoRapida.SetActive(false);
		opciones.SetActive(false);
		demoCompleta.SetActive(false);
		mainScreen.SetActive(false);
		_logoMENU.SetActive(false);
		_panelMainScreen2.SetActive(false);
		Options.Instance().Show();
		_transparentBackground.SetActive(false);
	}

	/// <summary>
	/// Closes the options panel and restores whichever menu opened it. An active map camera means
	/// the title menu, and otherwise it is the pause menu.
	/// </summary>
	public override void HideOptions()
	{
		if (cameraMapa.activeSelf)
		{
			demoRapida.SetActive(true);
			opciones.SetActive(true);
			demoCompleta.SetActive(true);
			_logoMENU.SetActive(true);
			Options.Instance().Hide();
			demoRapida.SendMessage("OnHover", true);
			// tiempoMargen holds off the title-menu input in Update for 0.15 s, so the press that
			// closed options does not also trigger the button now highlighted.
			tiempoMargen = Time.time + 0.15f;
			_transparentBackground.SetActive(true);
			_panelMainScreen2.SetActive(true);
		}
		else
		{
			Options.Instance().Hide();
			_continuar.SetActive(true);
			_reiniciar.SetActive(true);
			_salir.SetActive(true);
			_pausa.SetActive(true);
			_logoMENU.SetActive(true);
			_transparentBackground.SetActive(true);
			_continuar.SendMessage("OnHover", true);
			tiempoMargen = Time.time + 0.15f;
		}
	}

	/// <summary>
	/// Tells whether the selected save slot holds a game. Only slots 1 to 3 are checked. Any other
	/// value, such as the 4 that PerfilGoAhead sets in fair and demo builds, returns false, and
	/// Completa then starts a new game.
	/// </summary>
	public override bool CheckPartida()
	{
		var used = false;
		if (profileSelected == 1)
		{
			used = ((Profile)profile1.GetComponent(typeof(Profile))).IsUsed();
		}
		else if (profileSelected == 2)
		{
			used = ((Profile)profile2.GetComponent(typeof(Profile))).IsUsed();
		}
		else if (profileSelected == 3)
		{
			used = ((Profile)profile3.GetComponent(typeof(Profile))).IsUsed();
		}
		return used;
	}

	/// <summary>
	/// Returns the saved game of slot 1, 2 or 3, or a default Partida for any other slot. Completa
	/// reads it only after CheckPartida has returned true.
	/// </summary>
	public override SavingSystem.Partida GetPartida()
	{
		SavingSystem.Partida partida = default(SavingSystem.Partida);
		if (profileSelected == 1)
		{
			partida = ((Profile)profile1.GetComponent(typeof(Profile))).GetPartida();
		}
		else if (profileSelected == 2)
		{
			partida = ((Profile)profile2.GetComponent(typeof(Profile))).GetPartida();
		}
		else if (profileSelected == 3)
		{
			partida = ((Profile)profile3.GetComponent(typeof(Profile))).GetPartida();
		}
		return partida;
	}

	/// <summary>
	/// Builds the game on the map, either fresh or from the selected save. It sets the day cycle,
	/// lives and level, lets LevelLoader apply the time of day, and switches from the menu camera
	/// to the map. It then resets the map, rebuilds the per-level lists, restores saved squares,
	/// suns, points and mysteries, and starts music and the report counters.
	/// </summary>
	public override void Completa()
	{
		bool nuevoJuego = !CheckPartida();
		SavingSystem.Partida partida = default(SavingSystem.Partida);
		if (!nuevoJuego)
		{
			partida = GetPartida();
		}

		_panelMainScreen2.SetActive(false);
		demoRapida.SetActive(false);
		opciones.SetActive(false);
		demoCompleta.SetActive(false);
		playerNum1.SetActive(false);
		playerNum2.SetActive(false);
		playerNum3.SetActive(false);
		backButton2.SetActive(false);
		howManyPlayers.SetActive(false);
		// Completa always runs the full game, so the quick-demo flag is cleared here. soles is
		// recounted below from the saved flags.
		isDemoRapida = false;
		soles = 0;
		if (nuevoJuego)
		{
			// A new game starts at day 0 with VIDAS lives on level 2.
			dayIndex = 0;
			vidas = VIDAS;
			level = 2;
		}
		else
		{
			// The saved day index is used one step back. A saved 3 gives 2, and a saved 0 gives
			// -1, which the next check wraps to the last entry of dayArray.
			dayIndex = partida.dayIndex - 1;
			vidas = partida.vidas;
			level = partida.level;
			if (dayIndex < 0)
			{
				dayIndex = dayArray.Count() - 1;
			}
			// A negative saved life count is replaced with the starting VIDAS.
			if (vidas < 0)
			{
				vidas = VIDAS;
			}
		}
		// The modulo keeps the index inside dayArray. With 4 entries, a dayIndex of 5 picks entry
		// 1.
		timeOfDay = dayArray[dayIndex % dayArray.Count()];
		if (timeOfDay == GroundScript.TimeOfDay.morning)
		{
			LevelLoader.Instance().morning(level);
		}
		else if (timeOfDay == GroundScript.TimeOfDay.day)
		{
			LevelLoader.Instance().day(level);
		}
		else if (timeOfDay == GroundScript.TimeOfDay.evening)
		{
			LevelLoader.Instance().evening(level);
		}
		else if (timeOfDay == GroundScript.TimeOfDay.night)
		{
			LevelLoader.Instance().night(level);
		}
		mainScreen.SetActive(false);
		_logoMENU.SetActive(false);
		_transparentBackground.SetActive(false);
		if (versionFeria)
		{
			fullVersion = false;
		}
		Debug.Log("Completa con versionFeria=" + versionFeria);
		((Camera)GetComponent(typeof(Camera))).enabled = true;
		((Camera)cameraMapa.GetComponent(typeof(Camera))).enabled = false;
		cameraMapa.SetActive(false);
		// These scene objects are looked up by root path only when the field is empty, so they can
		// still be null if the scene lacks them.
		if (isla == null)
		{
			isla = GameObject.Find("/ISLA");
		}
		if (waterModule == null)
		{
			waterModule = GameObject.Find("/SUIMONO_Module");
		}
		if (waterSurface == null)
		{
			waterSurface = GameObject.Find("/SUIMONO_Surface");
		}
		LiberarMemoriaMenu();
		background.SetActive(true);
		// The level queue is emptied here. PlayFromMap later reads levels[0], so something must
		// refill it before a level starts.
		levels.Clear();
		mainMenu = MainMenu.Nada;
		mainScreen.SetActive(false);
		demoRapida.SetActive(false);
		opciones.SetActive(false);
		demoCompleta.SetActive(false);
		cameraM.SetActive(true);
		// The time scale is reset because the pause menu and some victories leave it slowed.
		Time.timeScale = GAME_SPEED;
		mapa.SetActive(true);
		((Mapa)mapa.GetComponent(typeof(Mapa))).Reset();
		mapa.GetComponent<Mapa>().CheckDemo();
		// The four per-level lists are cleared and refilled so that index n always belongs to
		// level n.
		solCogido.Clear();
		misRecords.Clear();
		muertes.Clear();
		reinicios.Clear();
		Debug.Log("nuevoJuego = " + nuevoJuego);
		if (nuevoJuego)
		{
			// Thirty slots per list, so every level index used with them (CogeSol, Victoria,
			// Reiniciar, ShowSoles) must stay below 30.
			for (int i = 0; i < 30; i++)
			{
				solCogido.Add(false);
				misRecords.Add(0);
				muertes.Add(0);
				reinicios.Add(0);
			}
		}
		else
		{
			// A saved game replaces the sun and record lists wholesale. Deaths and restarts always
			// start again from zero.
			solCogido = partida.soles;
			misRecords = partida.misRecords;
			for (int i = 0; i < 30; i++)
			{
				muertes.Add(0);
				reinicios.Add(0);
			}
			int k = 0;
			// Saved completion flags are copied onto the map squares in order. If the save has
			// more entries than squares, the loop stops. If it has fewer, the remaining squares
			// keep the state Reset gave them.
			IEnumerator completadasIterator = UnityRuntimeServices.GetEnumerator(partida.casillasCompletadas);
			while (completadasIterator.MoveNext())
			{
				var completada = RuntimeServices.UnboxBoolean(completadasIterator.Current);
				if (k < mapa.GetComponent<Mapa>().Casillas.Count)
				{
					((Mapa)mapa.GetComponent(typeof(Mapa))).Casillas[k].completada = completada;
					UnityRuntimeServices.Update(completadasIterator, completada);
					if (completada)
					{
						Debug.Log("La casilla " + (k + 1) + " estaba completada");
					}
					k++;
				}
				else
				{
					break;
				}
			}
			k = 0;
			// Activation flags are restored the same way as completion, one per square in order.
			IEnumerator activadasIterator = UnityRuntimeServices.GetEnumerator(partida.casillasActivadas);
			while (activadasIterator.MoveNext())
			{
				var activa = RuntimeServices.UnboxBoolean(activadasIterator.Current);
				if (k < mapa.GetComponent<Mapa>().Casillas.Count)
				{
					((Mapa)mapa.GetComponent(typeof(Mapa))).Casillas[k].activa = activa;
					UnityRuntimeServices.Update(activadasIterator, activa);
					k++;
				}
				else
				{
					break;
				}
			}
			// soles, reset to 0 above, becomes the number of true flags in the loaded solCogido.
			var solCogidoIterator = UnityRuntimeServices.GetEnumerator(solCogido);
			while (solCogidoIterator.MoveNext())
			{
				if (RuntimeServices.UnboxBoolean(solCogidoIterator.Current))
				{
					soles++;
				}
			}

			// Adds every level's best score to puntosTotales.
			var misRecordsIterator = UnityRuntimeServices.GetEnumerator(misRecords);
			while (misRecordsIterator.MoveNext())
			{
				var puntosNivel = RuntimeServices.UnboxInt32(misRecordsIterator.Current);
				{
					puntosTotales += puntosNivel;
					UnityRuntimeServices.Update(misRecordsIterator, puntosNivel);
				}
			}

			// Integer division gives one extra life per 5000 points. For example, 12,300 points
			// give 2.
			vidasDadasPorPuntos = puntosTotales / 5000;
			Misterio misterios = (Misterio) GameObject.Find("/Misterios").GetComponent(typeof(Misterio));
			misterios.SetMisterios(partida.misterios);

			// PartidaCargada runs before the map teleports to the saved square, and
			// cargandoPartida = 1 marks this game as loaded from a save.
			mapa.GetComponent<Mapa>().PartidaCargada();
			mapa.GetComponent<Mapa>().Teletransport(partida.casillaActual);
			cargandoPartida = 1;
		}
		// Index 0 of solCogido is the map sun, which CogeSol sets. If it was never taken,
		// CreateSol spawns it half a second later and does the fade-in itself. Otherwise the
		// fade-in happens here.
		if (!solCogido[0])
		{
			Invoke("CreateSol", 0.5f);
		}
		else
		{
			fadeIn();
		}
		// The music volume preference is a percentage. A value of 80 becomes an AudioSource volume
		// of 0.8.
		audio.volume = Preferences.GetMusicVolume() / 100f;
		audio.loop = true;
		audio.clip = mapMusic;
		if (!rentaLia)
		{
			audio.Play();
		}
		// This real-time start point is what SendInforme subtracts to report the play time.
		realTimeStartGame = Time.realtimeSinceStartup;
		Informe informe = (Informe) GetComponent(typeof (Informe));
		// A value of -1 marks the first-boss stats as not yet recorded. estrellasEnded fills them
		// once, the first time it finds a negative value.
		informe.SetVidasPrimerBoss(-1);
		informe.SetSolesPrimerBoss(-1);
		informe.SetPuntosPrimerBoss(-1);
		maxVidas = vidas;
		// Builds the seat list 1..numeroJugadores, for example [1, 2, 3] with three players, which
		// RotatePlayers cycles through.
		rotatingPlayers = new List<int>();
		for (int i = 1; i <= numeroJugadores; i++)
		{
			rotatingPlayers.Add(i);
		}
	}

	/// <summary>
	/// Hands the player seats to the characters for the next level. Shared players are cleared
	/// first. With more than one player, the first numeroJugadores characters get seats read from
	/// rotatingPlayers starting at rotatingIndex, and every other character gets seat 0.
	/// </summary>
	public override void RotatePlayers()
	{
		Debug.Log("Rotating Players...");
		player1 = null;
		player2 = null;
		player3 = null;
		// The loop below moves rotatingIndex forward by numeroJugadores modulo a list of that same
		// length, so it ends where it started. This single step is what rotates the seats between
		// levels, and it happens only when there are as many players as characters.
		if (numeroJugadores == GetCharacters())
		{
			rotatingIndex = (rotatingIndex + 1)%rotatingPlayers.Count();
		}
		
		// Keeps a negative stored index out of the list lookup below.
		if(rotatingIndex < 0)
		{
			rotatingIndex = 0;
		}
		// With one player the loop is skipped, and player1 to player3 stay null after the clearing
		// above.
		if (numeroJugadores > 1)
		{
			var playersAssigned = 0;
			IEnumerator iterator = UnityRuntimeServices.GetEnumerator(characters);
			while (iterator.MoveNext())
			{
				var character = (GameObject) iterator.Current;
				if (playersAssigned < numeroJugadores)
				{
					// Example with rotatingPlayers [1,2], rotatingIndex 1 and three characters:
					// the first character gets seat 2, the second gets seat 1, and the third gets
					// 0.
					int player = rotatingPlayers[rotatingIndex];
					character.SendMessage("SetPlayer", player);
					UnityRuntimeServices.Update(iterator, character);
					if (player == 1)
					{
						player1 = character;
						UnityRuntimeServices.Update(iterator, character);
					}
					else if (player == 2)
					{
						player2 = character;
						UnityRuntimeServices.Update(iterator, character);
					}
					else if (player == 3)
					{
						player3 = character;
						UnityRuntimeServices.Update(iterator, character);
					}
					Debug.Log("Asignado jugador "+player+" a "+character.name+" con rotating index = "+rotatingIndex);
					UnityRuntimeServices.Update(iterator, character);
					playersAssigned++;
					rotatingIndex = (rotatingIndex + 1)%rotatingPlayers.Count();
				}
				else
				{
					character.SendMessage("SetPlayer", (object)0);
					UnityRuntimeServices.Update(iterator, character);
				}
			}
		}
	}

	/// <summary>
	/// Reached one second after a confirmed exit from the title menu, through SalirYa. Outside a
	/// fair build it quits the application. In a fair build it starts the quick demo. That demo
	/// works like a new game in Completa, with fresh 30-slot lists, no save and the map sun always
	/// spawned. It also destroys the island and water objects instead of calling
	/// LiberarMemoriaMenu.
	/// </summary>
	public override void Rapida()
	{
		_panelMainScreen2.SetActive(false);
		demoRapida.SetActive(false);
		opciones.SetActive(false);
		demoCompleta.SetActive(false);
		isDemoRapida = true;
		vidas = VIDAS;
		soles = 0;
		mainScreen.SetActive(false);
		_logoMENU.SetActive(false);
		_transparentBackground.SetActive(false);
		if (!versionFeria)
		{
			Debug.Log("Saliendo...");
			Application.Quit();
		}
		else
		{
			if (versionFeria)
			{
				fullVersion = false;
			}

			// The day cycle restarts at index 0, while level keeps whatever value it already has.
			dayIndex = 0;
			timeOfDay = dayArray[dayIndex % dayArray.Count()];
			if (timeOfDay == GroundScript.TimeOfDay.morning)
			{
				LevelLoader.Instance().morning(level);
			}
			else if (timeOfDay == GroundScript.TimeOfDay.day)
			{
				LevelLoader.Instance().day(level);
			}
			else if (timeOfDay == GroundScript.TimeOfDay.evening)
			{
				LevelLoader.Instance().evening(level);
			}
			else if (timeOfDay == GroundScript.TimeOfDay.night)
			{
				LevelLoader.Instance().night(level);
			}
			((Camera)GetComponent(typeof(Camera))).enabled = true;
			((Camera)cameraMapa.GetComponent(typeof(Camera))).enabled = false;
			cameraMapa.SetActive(false);
			if (isla == null)
			{
				isla = GameObject.Find("/ISLA");
			}
			if (waterModule == null)
			{
				waterModule = GameObject.Find("/SUIMONO_Module");
			}
			if (waterSurface == null)
			{
				waterSurface = GameObject.Find("/SUIMONO_Surface");
			}
			// The island and water objects are destroyed here, not hidden, so showMainMenu can
			// only reactivate them while their references are still live.
			Destroy(isla);
			Destroy(waterModule);
			Destroy(waterSurface);
			background.SetActive(true);
			levels.Clear();
			mainMenu = MainMenu.Nada;
			mainScreen.SetActive(false);
			demoRapida.SetActive(false);
			opciones.SetActive(false);
			demoCompleta.SetActive(false);
			cameraM.SetActive(true);
			Time.timeScale = GAME_SPEED;
			mapa.SetActive(true);
			((Mapa)mapa.GetComponent(typeof(Mapa))).Reset();
			((Mapa) mapa.GetComponent(typeof (Mapa))).CheckDemo();
			solCogido.Clear();
			misRecords.Clear();
			muertes.Clear();
			reinicios.Clear();
			for (int i = 0; i < 30; i++)
			{
				solCogido.Add(false);
				misRecords.Add(0);
				muertes.Add(0);
				reinicios.Add(0);
			}
			Invoke("CreateSol", 0.5f);
			audio.volume = Preferences.GetMusicVolume() / 100f;
			audio.loop = true;
			audio.clip = mapMusic;
			if (!rentaLia)
			{
				audio.Play();
			}
			realTimeStartGame = Time.realtimeSinceStartup;
			Informe informe = (Informe) GetComponent(typeof (Informe));
			informe.SetVidasPrimerBoss(-1);
			informe.SetSolesPrimerBoss(-1);
			informe.SetPuntosPrimerBoss(-1);
			maxVidas = vidas;
		}
	}

	/// <summary>
	/// Records a picked-up sun named n. A name ending in "Mapa" is the map sun: it fills slot 0,
	/// adds a sun and sets a fixed record of 1000. Any other name is the current level's sun. It
	/// counts once while that level's flag is unset, and the flag is written now only if victory
	/// was already reached. Otherwise Victoria writes it from tieneSol and recounts soles from the
	/// flags.
	/// </summary>
	public override void CogeSol(string n)
	{
		Debug.Log(n);
		if (n.EndsWith("Mapa"))
		{
			solCogido[0] = true;
			soles++;
			Debug.Log("Sol del Mapa cogido");
			// The map sun's record is set to exactly 1000 rather than added to.
			misRecords[0] = 1000;
			puntosTotales += 1000;
		}
		else
		{
			if (!solCogido[level])
			{
				soles++;
				if (GetVictoria())
				{
					solCogido[level] = true;
				}
			}
			tieneSol = true;
			Debug.Log("Sol cogido");
		}
	}

	/// <summary>
	/// Spawns the map sun, which Completa and Rapida schedule half a second after the map opens. It
	/// fades in and clears every object tagged BorrarInGame first. The new sun is parented to the
	/// map, and its spawn position is then reused as a local offset.
	/// </summary>
	public override void CreateSol()
	{
		fadeIn();
		var borrar = GameObject.FindGameObjectsWithTag("BorrarInGame");
		foreach (GameObject objeto in borrar)
		{
			Destroy(objeto);
		}
		GameObject sol = Instantiate(Resources.Load("Prefabs/SolMapa")) as GameObject;
		sol.name = "SolMapa";
		sol.transform.parent = mapa.transform;
		sol.transform.localPosition = sol.transform.position;
		sol.transform.localRotation = sol.transform.rotation;
		// With the tag set to Untagged, the BorrarInGame sweeps here and in BackToMap no longer
		// find the sun.
		sol.tag = "Untagged";
	}

	/// <summary>
	/// Forwards the menu request to the "Pause Controller" root object through its Process message.
	/// </summary>
	public override void Menu()
	{
		var pauseController = GameObject.Find("/Pause Controller");
		pauseController.SendMessage("Process");
	}

	/// <summary>
	/// Returns from a game to the title menu. It enables the map camera and disables the game
	/// camera, hides the map and its characters, and brings back the island and water. It then
	/// restores the intro skybox, cursor and main-theme music, and shows only the title panel.
	/// menuStarted is cleared, so Update waits for a key before showing the menu buttons.
	/// </summary>
	public override void showMainMenu()
	{
		if (cameraMapa == null)
		{
			cameraMapa = GameObject.Find("/cameraMapa");
		}
		cameraMapa.SetActive(true);
		cameraMapa.SendMessage("Reset");
		((Camera)GetComponent(typeof(Camera))).enabled = false;
		((Camera)cameraMapa.GetComponent(typeof(Camera))).enabled = true;
		if (cameraM == null)
		{
			cameraM = GameObject.Find("/CameraM");
		}
		if (mapa == null)
		{
			mapa = GameObject.Find("/Mapa");
		}
		cameraM.SetActive(false);
		mapa.SetActive(false);
		penguinMapa.SetActive(false);
		conejoMapa.SetActive(false);
		tortugaMapa.SetActive(false);
		if (isla == null)
		{
			isla = GameObject.Find("/ISLA");
		}
		// Island and water are reactivated only if their references still exist, since Rapida may
		// have destroyed them.
		if (isla != null)
		{
			isla.SetActive(true);
		}
		if (waterModule != null)
		{
			waterModule.SetActive(true);
		}
		if (waterSurface != null)
		{
			waterSurface.SetActive(true);
		}
		background.SetActive(false);
		// GAME_SPEED replaces any slowed time scale left by pausing or by the level-25 victory.
		RenderSettings.skybox = skyBoxIntro;
		Time.timeScale = GAME_SPEED;
		Screen.showCursor = true;
		sino = false;
		control = false;
		if (!rentaLia)
		{
			audio.Stop();
		}

		audio.clip = mainThemeMusic;
		audio.loop = true;
		audio.volume = Preferences.GetMusicVolume() / 100f;
		if (!rentaLia)
		{
			audio.Play();
		}

		mainMenu = MainMenu.Principal;
		mainScreen.SetActive(true);
		demoRapida.SetActive(false);
		demoCompleta.SetActive(false);
		opciones.SetActive(false);
		selectGame.SetActive(false);
		profile1.SetActive(false);
		profile2.SetActive(false);
		profile3.SetActive(false);
		howManyPlayers.SetActive(false);
		playerNum1.SetActive(false);
		playerNum2.SetActive(false);
		playerNum3.SetActive(false);
		backButton1.SetActive(false);
		backButton2.SetActive(false);
		deleteButton.SetActive(false);
		copyButton.SetActive(false);
		spinWheel.SetActive(false);
		_panelMainScreen.SetActive(true);
		// In a tournament, the title prompt label is switched to the "startTorneo" key.
		if(torneo)
		{
			pressCartel.SendMessage("SetKey", "startTorneo");
		}
		menuStarted = false;
		fadeIn();
	}

	/// <summary>
	/// Takes one bomb from the pool, names it with its 1-based index, keeps it in bombs and leaves
	/// it inactive until a level uses it.
	/// </summary>
	public override void LoadBomb(int j)
	{
		GameObject bomba = Pool.Instance().GiveMeABomb();
		bomba.name = "bomba" + j;
		Debug.Log(bomba);
		bombs.Add(bomba);
		bomba.SetActive(false);
	}

	/// <summary>
	/// Same pool pattern for penguins, named penguin1, penguin2 and so on.
	/// </summary>
	public override void LoadPenguin(int j)
	{
		GameObject penguin = Pool.Instance().GiveMeAPenguin();
		penguin.name = "penguin" + j;
		Debug.Log(penguin);
		penguins.Add(penguin);
		penguin.SetActive(false);
	}

	/// <summary>
	/// The first rabbit (j == 1) comes from GiveMeATorito and is also stored in conejo1. Every
	/// later index comes from GiveMeAEva and overwrites conejo2.
	/// </summary>
	public override void LoadRabbit(int j)
	{
		GameObject conejo = null;
		if (j == 1)
		{
			conejo = Pool.Instance().GiveMeATorito();
			conejo1 = conejo;
		}
		else
		{
			conejo = Pool.Instance().GiveMeAEva();
			conejo2 = conejo;
		}
		conejo.name = "conejo" + j;
		Debug.Log(conejo);
		conejos.Add(conejo);
		conejo.SetActive(false);
	}

	/// <summary>
	/// Same pool pattern for turtles, which go into tortugas inactive.
	/// </summary>
	public override void LoadTurtle(int j)
	{
		GameObject tortuga = Pool.Instance().GiveMeATurtle();
		tortuga.name = "tortuga" + j;
		Debug.Log(tortuga);
		tortugas.Add(tortuga);
		tortuga.SetActive(false);
	}

	/// <summary>
	/// True only while the player has control, the selected character's name starts with "pen", and
	/// that character is carrying something.
	/// </summary>
	public override bool IsApuntando()
	{
		if (GetControl())
		{
			if (GetSelectedCharacter().name.StartsWith("pen"))
			{
				return isCarrying;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Destroys every pooled character and bomb, empties the four lists and fills them again
	/// through LoadCharacters. PlayFromMap calls it before each level. Rabbits and bombs are
	/// activated before destruction, and null entries are skipped for that step.
	/// </summary>
	public override void reloadCharacters()
	{
		GameObject penguin;
		IEnumerator penguinsIterator = UnityRuntimeServices.GetEnumerator(penguins);
		while (penguinsIterator.MoveNext())
		{
			var l = (GameObject) penguinsIterator.Current;
			{
				penguin = l;
				Destroy(penguin);
				UnityRuntimeServices.Update(penguinsIterator, penguin);
			}
		}
		GameObject conejo;
		IEnumerator conejosIterator = UnityRuntimeServices.GetEnumerator(conejos);
		while (conejosIterator.MoveNext())
		{
			var l = (GameObject) conejosIterator.Current;
			{
				conejo = l;
				if (conejo != null)
				{
					conejo.SetActive(true);
					UnityRuntimeServices.Update(conejosIterator, conejo);
				}
				Destroy(conejo);
				UnityRuntimeServices.Update(conejosIterator, conejo);
			}
		}
		GameObject tortuga;
		IEnumerator tortugasIterator = UnityRuntimeServices.GetEnumerator(tortugas);
		while (tortugasIterator.MoveNext())
		{
			var l = (GameObject) tortugasIterator.Current;
			{
				tortuga = l;
				Destroy(tortuga);
				UnityRuntimeServices.Update(tortugasIterator, tortuga);
			}
		}
		GameObject bomba;
		IEnumerator bombsIterator = UnityRuntimeServices.GetEnumerator(bombs);
		while (bombsIterator.MoveNext())
		{
			var l = (GameObject) bombsIterator.Current;
			{
				bomba = l;
				if (bomba != null)
				{
					bomba.SetActive(true);
					UnityRuntimeServices.Update(bombsIterator, bomba);
				}
				Destroy(bomba);
				UnityRuntimeServices.Update(bombsIterator, bomba);
			}
		}
		// The lists are cleared only after the loops, because the loops iterate over them.
		penguins.Clear();
		conejos.Clear();
		tortugas.Clear();
		bombs.Clear();
		LoadCharacters();
	}

	/// <summary>
	/// Fills the four pools in a fixed order: penguins, rabbits, turtles, then bombs. Each has a
	/// 1-based loop up to its Max field. A penguinsMax of 3 yields penguin1 to penguin3, and a Max
	/// of 0 adds nothing.
	/// </summary>
	public override void LoadCharacters()
	{
		Debug.Log("Inicializando pool de penguins...");
		Debug.Log("Creando " + penguinsMax + " penguins...");

		for (int j = 1; j <= penguinsMax; j++)
		{
			LoadPenguin(j);
		}

		Debug.Log("Inicializando pool de conejos...");
		Debug.Log("Creando " + conejosMax + " conejos...");
		for (int j = 1; j <= conejosMax; j++)
		{
			LoadRabbit(j);
		}
		Debug.Log("Inicializando pool de tortugas...");
		Debug.Log("Creando " + tortugasMax + " tortugas...");
		for (int j = 1; j <= tortugasMax; j++)
		{
			LoadTurtle(j);
		}

		Debug.Log("Inicializando pool de bombas...");
		Debug.Log("Creando " + bombasMax + " bombas...");
		for (int j = 1; j <= bombasMax; j++)
		{
			LoadBomb(j);
		}
	}

	/// <summary>
	/// The full game counts as finished once level 25 has a record above zero. estrellasEnded uses
	/// this to choose between loading the next level and ending the run.
	/// </summary>
	public override bool isDemoCompleta()
	{
		return misRecords[25] > 0;
	}

	/// <summary>
	/// Loads the Title scene additively, fills the character pools and then removes every object
	/// tagged EditorOnly. DestroyImmediate removes those objects before allLoaded is set, instead
	/// of at the end of the frame.
	/// </summary>
	public override void loadAllElements()
	{
		Debug.Log("Cargando... " + Time.realtimeSinceStartup);
		Debug.Log("En ello (1)...");
		Application.LoadLevelAdditive("Title");
		Debug.Log("Isla cargada");
		LoadCharacters();
		//EliminarObjetosPrecargados
		GameObject[] borrar = GameObject.FindGameObjectsWithTag("EditorOnly");
		foreach (GameObject objeto in borrar)
		{
			DestroyImmediate(objeto);
		}
		allLoaded = true;
	}

	/// <summary>
	/// Shows s in the message box and hides it one second later through DesaparecerMensaje.
	/// </summary>
	public override void showMessage(string s)
	{
		mensaje.SetActive(true);
		mensaje.SendMessage("SetText", s);
		Invoke("DesaparecerMensaje", 1);
	}

	public override void HideSoles()
	{
		sol1.SetActive(false);
		sol2.SetActive(false);
		sol3.SetActive(false);
	}

	/// <summary>
	/// Sets the three sun icons for levels l1, l2 and l3 of the current map square. A collected
	/// level shows the full-sun texture. An uncollected one shows the empty texture, except in a
	/// limited build, where a level missing from the allowed list shows the forbidden texture. The
	/// allowed list is levelsRapida for a single-player fair build and levelsDemo otherwise. For
	/// example, in a demo a level 7 not listed in levelsDemo gets the forbidden texture.
	/// </summary>
	public override void ShowSoles(int l1, int l2, int l3)
	{
		sol1.SetActive(true);
		sol2.SetActive(true);
		sol3.SetActive(true);
		Casilla casilla = ((Mapa)mapa.GetComponent(typeof(Mapa))).GetCasillaActual();
		if (!solCogido[l1])
		{
			if (fullVersion)
			{
				sol1.renderer.material.mainTexture = materialSinSol.mainTexture;
			}
			else
			{
				List<int> niveles = versionFeria && numeroJugadores == 1 ? casilla.levelsRapida : casilla.levelsDemo;
				if (niveles.IndexOf(l1) >= 0)
				{
					sol1.renderer.material.mainTexture = materialSinSol.mainTexture;
				}
				else
				{
					sol1.renderer.material.mainTexture = materialSolForbidden.mainTexture;
				}
			}
		}
		else
		{
			sol1.renderer.material.mainTexture = materialConSol.mainTexture;
		}
		if (!solCogido[l2])
		{
			if (fullVersion)
			{
				sol2.renderer.material.mainTexture = materialSinSol.mainTexture;
			}
			else
			{
				List<int> niveles = versionFeria && numeroJugadores == 1 ? casilla.levelsRapida : casilla.levelsDemo;
				if (niveles.IndexOf(l2) >= 0)
				{
					sol2.renderer.material.mainTexture = materialSinSol.mainTexture;
				}
				else
				{
					sol2.renderer.material.mainTexture = materialSolForbidden.mainTexture;
				}
			}
		}
		else
		{
			sol2.renderer.material.mainTexture = materialConSol.mainTexture;
		}
		if (!solCogido[l3])
		{
			if (fullVersion)
			{
				sol3.renderer.material.mainTexture = materialSinSol.mainTexture;
			}
			else
			{
				List<int> niveles = versionFeria && numeroJugadores == 1 ? casilla.levelsRapida : casilla.levelsDemo;
				if (niveles.IndexOf(l3) >= 0)
				{
					sol3.renderer.material.mainTexture = materialSinSol.mainTexture;
				}
				else
				{
					sol3.renderer.material.mainTexture = materialSolForbidden.mainTexture;
				}
			}
		}
		else
		{
			sol3.renderer.material.mainTexture = materialConSol.mainTexture;
		}
	}

	public override void DesaparecerMensaje()
	{
		mensaje.SetActive(false);
	}

	/// <summary>
	/// Answers "no" or backs out of a confirmation, depending on context. In the delete or
	/// overwrite dialog, it sets BorrarPartida, hides the dialog, restores the profile panels and
	/// calls Volver. Volver's delete and copy branch then rebuilds the slot list. With the map
	/// camera off it restores the pause menu, and otherwise the main menu buttons.
	/// </summary>
	public override void No()
	{
		sino = false;
		if (mainMenu == MainMenu.ConfirmarBorrar || mainMenu == MainMenu.ConfirmarSobreescribir)
		{
			// Both confirmation states go back through BorrarPartida, so overwrite cancels also
			// reach Volver's delete and copy branch.
			mainMenu = MainMenu.BorrarPartida;
			SI.SetActive(false);
			NO.SetActive(false);
			seguroPartida.SetActive(false);
			windowBack.SetActive(false);
			_logoMENU.SetActive(true);
			_transparentBackground.SetActive(true);
			// The panels are switched on for ShowAllAgain and off again afterwards, leaving Volver
			// to decide which ones to show.
			profile1.SetActive(true);
			profile2.SetActive(true);
			profile3.SetActive(true);
			((Profile) profile1.GetComponent(typeof (Profile))).ShowAllAgain();
			((Profile) profile2.GetComponent(typeof (Profile))).ShowAllAgain();
			((Profile) profile3.GetComponent(typeof (Profile))).ShowAllAgain();
			profile1.SetActive(false);
			profile2.SetActive(false);
			profile3.SetActive(false);
			Volver();
		}
		else if (!cameraMapa.activeSelf)
		{
			_continuar.SetActive(true);
			_reiniciar.SetActive(true);
			_salir.SetActive(true);
			_continuar.SendMessage("OnHover", true);
			SI.SetActive(false);
			NO.SetActive(false);
			SEGURO.SetActive(false);
		}
		else
		{
			demoRapida.SetActive(true);
			demoCompleta.SetActive(true);
			opciones.SetActive(true);
			demoRapida.SendMessage("OnHover", true);
			SI.SetActive(false);
			NO.SetActive(false);
			SEGURO.SetActive(false);
			mainMenu = MainMenu.Principal;
			_logoMENU.SetActive(true);
		}
	}

	/// <summary>
	/// Reports the click through the InformeGA component's SendGreenlight message, then opens an
	/// external web page.
	/// </summary>
	public override void GreenlightClicked()
	{
		GetComponent("InformeGA").SendMessage("SendGreenlight");
		Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=325043209");
	}

	/// <summary>
	/// Only reports the click, through the SendTwitter message.
	/// </summary>
	public override void TwitterClicked()
	{
		GetComponent("InformeGA").SendMessage("SendTwitter");
	}

	/// <summary>
	/// Only reports the click, through the SendFacebook message.
	/// </summary>
	public override void FacebookClicked()
	{
		GetComponent("InformeGA").SendMessage("SendFacebook");
	}

	/// <summary>
	/// Opens the yes/no exit dialog with "yes" highlighted. The sino flag sends input in Update to
	/// NavegarSiNo, and SalirYa acts on "yes". The text key depends on the screen:
	/// "seguroSalirMenu" on the map, "suresure" on the title menu, and "volerAlMapa" inside a
	/// level.
	/// </summary>
	public override void Salir()
	{
		sino = true;
		si = true;
		_continuar.SetActive(false);
		_reiniciar.SetActive(false);
		_salir.SetActive(false);
		SI.SetActive(true);
		NO.SetActive(true);
		SEGURO.SetActive(true);
		if (cameraM.activeSelf)
		{
			SEGURO.SendMessage("SetKey", "seguroSalirMenu");
		}
		else if (cameraMapa.activeSelf)
		{
			SEGURO.SendMessage("SetKey", "suresure");
		}
		else
		{
			SEGURO.SendMessage("SetKey", "volerAlMapa");
		}
		SI.SendMessage("OnHover", true);
		NO.SendMessage("OnHover", false);
	}

	/// <summary>
	/// Leaves a level for the map, one second after SalirYa fades out. Pooled characters and bombs
	/// are deactivated, not destroyed, so the next level can reuse them. The level object and every
	/// object tagged BorrarInGame, Cuerda or Llama are destroyed. Then the map, its camera, its
	/// characters and its music return.
	/// </summary>
	public override void BackToMap()
	{
		GameObject[] cajas = GameObject.FindGameObjectsWithTag("Caja");
		// Only the last object in the returned Caja array is destroyed.
		if (cajas.Count() > 0)
		{
			Destroy(cajas[cajas.Count() - 1]);
		}
		foreach (GameObject bomba in bombs)
		{
			if (bomba != null)
			{
				bomba.SetActive(false);
			}
		}
		foreach (GameObject penguin in penguins)
		{
			if (penguin != null)
			{
				penguin.SetActive(false);
			}
		}
		foreach (GameObject conejo in conejos)
		{
			if (conejo != null)
			{
				conejo.SetActive(false);
			}
		}
		foreach (GameObject tortuga in tortugas)
		{
			if (tortuga != null)
			{
				tortuga.SetActive(false);
			}
		}
		Destroy(gameLevel);
		gameLevel = null;
		// The bomb counter goes back to 1 for the next level.
		bombas = 1;
		foreach (string etiqueta in new[] { "BorrarInGame", "Cuerda", "Llama" })
		{
			foreach (GameObject objeto in GameObject.FindGameObjectsWithTag(etiqueta))
			{
				Debug.Log("Destruyendo " + objeto);
				Destroy(objeto);
			}
		}
		mapa.SetActive(true);
		((Mapa)mapa.GetComponent(typeof(Mapa))).Listo();
		cameraM.SetActive(true);
		Time.timeScale = GAME_SPEED;
		penguinMapa.SetActive(true);
		conejoMapa.SetActive(true);
		tortugaMapa.SetActive(true);
		fadeIn();
		audio.volume = Preferences.GetMusicVolume() / 100f;
		audio.clip = mapMusic;
		audio.loop = true;
		if (!rentaLia)
		{
			audio.Play();
		}
	}

	/// <summary>
	/// Hides the title panel that Update also hides when the title screen is left.
	/// </summary>
	public override void HideAds()
	{
		_panelMainScreen.SetActive(false);
	}

	/// <summary>
	/// Shows the title panel again.
	/// </summary>
	public override void ShowAds()
	{
		_panelMainScreen.SetActive(true);
	}

	/// <summary>
	/// Sends the session stats to the InformeGA component, one SendMessage per value. SendInformeGA
	/// comes last so that it sends with every value already set. The play time is real time since
	/// realTimeStartGame. The game-over level is the current level when derrotado is true, and -1
	/// otherwise.
	/// </summary>
	public override void SendInforme(bool derrotado, bool victorioso)
	{
		Informe informe = (Informe) GetComponent(typeof (Informe));
		Component informeGA = GetComponent("InformeGA");
		informeGA.SendMessage("SetFullVersion", fullVersion);
		informeGA.SendMessage("SetVersion", version);
		informeGA.SendMessage("SetDerrotado", derrotado);
		informeGA.SendMessage("SetVictorioso", victorioso);
		informeGA.SendMessage("SetVidas", vidas);
		informeGA.SendMessage("SetSoles", soles);
		informeGA.SendMessage("SetPuntos", puntosTotales);
		informeGA.SendMessage("SetTiempo", Time.realtimeSinceStartup - realTimeStartGame);
		informeGA.SendMessage("SetRecord", record);
		informeGA.SendMessage("SetMaximoVidas", maxVidas);
		informeGA.SendMessage("SetMuertesByLevel", muertes);
		informeGA.SendMessage("SetReiniciosByLevel", reinicios);
		informeGA.SendMessage("SetPuntosByLevel", misRecords);
		informeGA.SendMessage("SetSolesByLevel", solCogido);
		informeGA.SendMessage("SetSolesPrimerBoss", informe.GetSolesPrimerBoss());
		informeGA.SendMessage("SetPuntosPrimerBoss", informe.GetPuntosPrimerBoss());
		informeGA.SendMessage("SetVidasPrimerBoss", informe.GetVidasPrimerBoss());
		if (derrotado)
		{
			informeGA.SendMessage("SetLevelGameOver", level);
		}
		else
		{
			informeGA.SendMessage("SetLevelGameOver", -1);
		}
		informeGA.SendMessage("SendInformeGA");
	}

	/// <summary>
	/// Carries out a "yes" answer, chosen by state. A delete confirmation starts the deletion of
	/// slot menuItemSelected+1. An overwrite confirmation copies into the chosen slot. Otherwise it
	/// is an exit: to the quick demo or a quit from the title menu, to the map from a level, or out
	/// of the game from the map. After an exit from a level or the map, pause state, animation,
	/// time scale and pause UI are restored and leftover celebration clones are removed.
	/// </summary>
	public override IEnumerator SalirYa()
	{
		Profile profilez1;
		Profile profilez2;
		Profile profilez3;
		if (mainMenu == MainMenu.ConfirmarBorrar)
		{
			profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
			profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
			profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
			profile1.SetActive(false);
			profile2.SetActive(false);
			profile3.SetActive(false);
			// Marking all profiles not ready keeps EligePartida in Update on the loading label
			// until they report ready again.
			profilez1.ready = false;
			profilez2.ready = false;
			profilez3.ready = false;
			spinWheel.SetActive(true);
			// The delete coroutine is started without being awaited, so No() rebuilds the menu
			// while it runs.
			StartCoroutine_Auto(SavingSystem.Instance().DeletePartida(menuItemSelected + 1));
			No();
			yield break;
		}
		if (mainMenu == MainMenu.ConfirmarSobreescribir)
		{
			profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
			profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
			profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
			SI.SetActive(false);
			NO.SetActive(false);
			seguroPartida.SetActive(false);
			windowBack.SetActive(false);
			_logoMENU.SetActive(true);
			_transparentBackground.SetActive(true);
			if (menuItemSelected == 0)
			{
				profile1.SetActive(false);
				profile2.SetActive(false);
				profile3.SetActive(false);
				spinWheel.SetActive(true);
				dondePartida.SetActive(false);
				// This uses the same source rule as BorraCopiaYa. The source is the slot still
				// marked not ready since the copy step, so target slot 1 copies from slot 2 unless slot
				// 2 is ready, and then from slot 3.
				if (!profilez2.ready)
				{
					// Here the copy is awaited, so the profiles are marked not ready and No() runs
					// only after it finishes.
					yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(2, 1));
				}
				else
				{
					yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(3, 1));
				}
				profilez1.ready = false;
				profilez2.ready = false;
				profilez3.ready = false;
				No();
			}
			else if (menuItemSelected == 1)
			{
				profile1.SetActive(false);
				profile2.SetActive(false);
				profile3.SetActive(false);
				spinWheel.SetActive(true);
				dondePartida.SetActive(false);
				if (!profilez1.ready)
				{
					yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(1, 2));
				}
				else
				{
					yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(3, 2));
				}
				profilez1.ready = false;
				profilez2.ready = false;
				profilez3.ready = false;
				No();
			}
			else if (menuItemSelected == 2)
			{
				profile1.SetActive(false);
				profile2.SetActive(false);
				profile3.SetActive(false);
				spinWheel.SetActive(true);
				dondePartida.SetActive(false);
				if (!profilez1.ready)
				{
					yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(1, 3));
				}
				else
				{
					yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(2, 3));
				}
				profilez1.ready = false;
				profilez2.ready = false;
				profilez3.ready = false;
				No();
			}
			yield break;
		}
		// The fade mesh is activated so the fade-out can be seen whichever exit follows.
		fadeMesh.gameObject.SetActive(true);
		fadeOut();
		// An active map camera means the title menu. Rapida runs a second later, which quits
		// outside fair builds.
		if (cameraMapa.activeSelf)
		{
			fadeOut();
			Invoke("Rapida", 1);
			mainMenu = MainMenu.Nada;
			sino = false;
			yield break;
		}
		// With the map camera for cameraM off, the player is inside a level, so BackToMap runs a
		// second later and the game camera's blur is removed.
		if (!cameraM.activeSelf)
		{
			goTime = Time.time + 10000f;
			Invoke("BackToMap", 1);
			DestroyBlur(gameObject);
		}
		else if (((Mapa)mapa.GetComponent(typeof(Mapa))).GetListo())
		{
			DestroyBlur(cameraM);
			if (!versionFeria)
			{
				SendInforme(false, false);
			}
			Invoke("SalirDelTodo", 1f);
		}
		else
		{
			// On a map that is not ready, "yes" acts like resume. Continuar lowers the pause flag
			// and Update's unpause branch does the rest.
			DestroyBlur(cameraM);
			sino = false;
			Continuar();
			yield break;
		}
		sino = false;
		invokingReload = false;
		control = false;
		paused = false;
		SI.SetActive(false);
		NO.SetActive(false);
		SEGURO.SetActive(false);
		// Resumes the animation from the time stored when pausing. A stored value at or below -0.5
		// is skipped.
		if (animPos > -0.5f)
		{
			animation[animation.clip.name].time = animPos;
			animation.Play();
		}
		Debug.Log("Previous Time scale = " + previousTimeScale);
		// Restores the time scale saved when the pause began. Update had slowed it to 0.05 or
		// 0.005.
		Time.timeScale = previousTimeScale;
		pauseController.activatePause = false;
		pauseController.DeactivatePauseProtocol();
		_transparentBackground.SetActive(false);
		_pausa.SetActive(false);
		_logoMENU.SetActive(false);
		// Celebration objects left by a level are found by their clone names at the scene root and
		// destroyed if present.
		GameObject estrellas = GameObject.Find("/Estrellas(Clone)");
		if (estrellas != null)
		{
			Destroy(estrellas);
		}
		GameObject bienHecho = GameObject.Find("/BienHecho(Clone)");
		if (bienHecho != null)
		{
			Destroy(bienHecho);
		}
		GameObject apagalas = GameObject.Find("/Apagala(Clone)");
		if (apagalas != null)
		{
			Destroy(apagalas);
		}
	}

	/// <summary>
	/// Leaves the game scene. The Preferences object is destroyed, the current game is saved to
	/// profileSelected and the Loader2 scene is loaded. The save comes before the scene load.
	/// </summary>
	public override void SalirDelTodo()
	{
		Destroy(Preferences.Instance().gameObject);
		SavingSystem.Instance().SavePartida(profileSelected);
		Application.LoadLevel("Loader2");
	}

	// On the map this pause button reads "opciones"; in a level it resumes and restarts.
	public override void Reiniciar()
	{
		if (cameraM.activeSelf)
		{
			Opciones();
		}
		else
		{
			// reinicios[level] counts restarts per level for SendInforme, so level must be below
			// 30 here.
			reinicios[level] = reinicios[level] + 1;
			Continuar();
			Restart();
		}
	}

	/// <summary>
	/// Resumes from pause. Animation and time scale come back and the controller's flag is lowered.
	/// On the next frame Update sees paused still set with the flag down and runs its unpause
	/// branch, which hides the menu and removes blur. On the map, Listo marks the map ready again.
	/// </summary>
	public override void Continuar()
	{
		if (animPos > -0.5f)
		{
			animation[animation.clip.name].time = animPos;
			animation.Play();
		}
		Debug.Log("Previous Time scale = " + previousTimeScale);
		Time.timeScale = previousTimeScale;
		pauseController.activatePause = false;
		if (cameraM.activeSelf)
		{
			((Mapa)mapa.GetComponent(typeof(Mapa))).Listo();
		}
	}

	/// <summary>
	/// Puts back the 150×40 button colliders that Update zeroed for 0.25 s when a mouse click
	/// opened the menu, so that click cannot also press a button.
	/// </summary>
	public override void RestoreButtonColliders()
	{
		(demoRapida.collider as BoxCollider).size = new Vector3(150, 40, 0);
		(demoCompleta.collider as BoxCollider).size = new Vector3(150, 40, 0);
		(opciones.collider as BoxCollider).size = new Vector3(150, 40, 0);
	}

	/// <summary>
	/// Back action for the current menu. From the slot list it returns to the main menu. From the
	/// player count it returns to the title in fair builds, and otherwise to the slot list in
	/// loading state. From delete or copy it rebuilds the normal slot list.
	/// </summary>
	public override void Volver()
	{
		if (mainMenu == MainMenu.EligePartida)
		{
			No();
			profile1.SetActive(false);
			profile2.SetActive(false);
			profile3.SetActive(false);
			selectGame.SetActive(false);
			backButton1.SetActive(false);
			deleteButton.SetActive(false);
			copyButton.SetActive(false);
			spinWheel.SetActive(false);
			_panelMainScreen2.SetActive(true);
			// Resets the highlight to the first main-menu entry, matching the demoRapida hover
			// sent next.
			menuItemSelected = 0;
			demoRapida.SendMessage("OnHover", true);
			mainMenu = MainMenu.Principal;
		}
		else if (mainMenu == MainMenu.CuantosJugadores)
		{
			if (versionFeria)
			{
				MostrarPantallaTitulo();
			}
			else
			{
				howManyPlayers.SetActive(false);
				playerNum1.SetActive(false);
				playerNum2.SetActive(false);
				playerNum3.SetActive(false);
				backButton2.SetActive(false);
				((Profile) profile1.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
				((Profile) profile2.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
				((Profile) profile3.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
				profile1.SetActive(false);
				profile2.SetActive(false);
				profile3.SetActive(false);
				((Profile) profile1.GetComponent(typeof (Profile))).ready = false;
				((Profile) profile2.GetComponent(typeof (Profile))).ready = false;
				((Profile) profile3.GetComponent(typeof (Profile))).ready = false;
				profile1.SetActive(true);
				profile2.SetActive(true);
				profile3.SetActive(true);
				selectGame.SetActive(true);
				backButton1.SetActive(false);
				deleteButton.SetActive(false);
				copyButton.SetActive(false);
				spinWheel.SetActive(true);
				// The slot highlighted on return is picked from menuItemSelected.
				if (menuItemSelected == 0)
				{
					profile1.SendMessage("OnHover", true);
				}
				else if (menuItemSelected == 1)
				{
					profile2.SendMessage("OnHover", true);
				}
				else if (menuItemSelected == 2)
				{
					profile3.SendMessage("OnHover", true);
				}
				mainMenu = MainMenu.EligePartida;
			}
		}
		else if (mainMenu == MainMenu.BorrarPartida || mainMenu == MainMenu.CopiarPartida || mainMenu == MainMenu.DondeCopiar)
		{
			whatPartida.SetActive(false);
			whatPartidaCopiar.SetActive(false);
			dondePartida.SetActive(false);
			backButton3.SetActive(false);
			Profile profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
			Profile profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
			Profile profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
			profilez1.cornerBox.SetActive(false);
			profilez2.cornerBox.SetActive(false);
			profilez3.cornerBox.SetActive(false);
			// If any slot is still not ready, all three panels are switched off and marked not
			// ready. The check below then switches them back on.
			if (!profilez1.ready || !profilez2.ready || !profilez3.ready)
			{
				profile1.SetActive(false);
				profile2.SetActive(false);
				profile3.SetActive(false);
				profilez1.ready = false;
				profilez2.ready = false;
				profilez3.ready = false;
			}
			if (!profile1.activeSelf)
			{
				profile1.SetActive(true);
				profile2.SetActive(true);
				profile3.SetActive(true);
			}
			profilez1.EnableProfile();
			profilez2.EnableProfile();
			profilez3.EnableProfile();
			selectGame.SetActive(true);
			backButton1.SetActive(false);
			deleteButton.SetActive(false);
			copyButton.SetActive(false);
			spinWheel.SetActive(true);
			// Delete and copy modes shrink the panels to 2.3. This restores the normal 2.75 size
			// that EligePartida also uses.
			profile1.transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
			profile2.transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
			profile3.transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
			profile1.SendMessage("OnHover", true);
			profile2.SendMessage("OnHover", false);
			profile3.SendMessage("OnHover", false);
			mainMenu = MainMenu.EligePartida;
		}
	}

	/// <summary>
	/// Selects save slot 1 and moves on to the player count.
	/// </summary>
	public override void Perfil1()
	{
		profileSelected = 1;
		PerfilGoAhead();
	}

	/// <summary>
	/// Selects save slot 2 and moves on to the player count.
	/// </summary>
	public override void Perfil2()
	{
		profileSelected = 2;
		PerfilGoAhead();
	}

	/// <summary>
	/// Selects save slot 3 and moves on to the player count.
	/// </summary>
	public override void Perfil3()
	{
		profileSelected = 3;
		PerfilGoAhead();
	}

	/// <summary>
	/// Opens the player-count screen with one player highlighted and sets CuantosJugadores. In fair
	/// or non-full builds the slot becomes 4, which CheckPartida never matches, so Completa always
	/// starts a new game there.
	/// </summary>
	public override void PerfilGoAhead()
	{
		if (versionFeria || !fullVersion)
		{
			profileSelected = 4;
		}
		selectGame.SetActive(false);
		profile1.SetActive(false);
		profile2.SetActive(false);
		profile3.SetActive(false);
		backButton1.SetActive(false);
		deleteButton.SetActive(false);
		copyButton.SetActive(false);
		spinWheel.SetActive(false);
		howManyPlayers.SetActive(true);
		playerNum1.SetActive(true);
		playerNum2.SetActive(true);
		playerNum3.SetActive(true);
		backButton2.SetActive(true);
		playerNum1.SendMessage("OnHover", true);
		mainMenu = MainMenu.CuantosJugadores;
	}

	/// <summary>
	/// Handles winning a level. Level 26 ends on a time bonus. Every other level wins only when no
	/// bombs remain, which triggers music or a sound, a zoom on a chosen character and a recount of
	/// suns. In both paths a score at or above the stored record replaces it, and the total moves
	/// by the difference.
	/// </summary>
	public override void Victoria()
	{
		if (level == 26)
		{
			DerechaFija(true);
			Debug.Log("Victoria en " + Time.realtimeSinceStartup);
			((sonidos) emptySonido.GetComponent(typeof (sonidos))).PlayVictoria();
			introRunning = true;
			target = selectedCharacter.transform;
			Debug.Log("Target=" + target);
			Zoom();
			victoria = true;
			float tiempo = Time.time - timeStartLevel;
			// Time bonus = clamp(5 / seconds × 8000, 1, 50000). For example, 20 s gives 2000, and
			// 0.5 s gives 80000, which is capped at 50000.
			sumarPuntos((int) Mathf.Clamp(5f / tiempo * 8000f, 1f, 50000f));
			// The old record is swapped out of the total. Going from 3000 to 4500 raises
			// puntosTotales by 1500, and an equal score changes nothing.
			if (misRecords[level] <= puntos)
			{
				puntosTotales -= misRecords[level];
				puntosTotales += puntos;
				misRecords[level] = puntos;
			}
			victoriaLetrero = Instantiate(Resources.Load("Prefabs/Victoria"), Vector3.zero, Quaternion.identity) as GameObject;
			if (puntosTotales > record)
			{
				record = puntosTotales;
			}
		}
		else if (bombasRestantes == 0)
		{
			Debug.Log("Victoria en " + Time.realtimeSinceStartup);
			rot = transform.rotation;
			((SmoothFollow2D) GetComponent(typeof (SmoothFollow2D))).SetTarget(selectedCharacter.transform);
			// Level 25 and the last queued level play the victory track once, not looped. Other
			// levels play the short victory sound.
			if (level == 25 || level == levels[levels.Count - 1])
			{
				if (!rentaLia)
				{
					audio.Stop();
				}
				audio.volume = Preferences.GetMusicVolume() / 100f;
				audio.clip = victoryMusic;
				audio.loop = false;
				audio.Play();
			}
			else
			{
				((sonidos) emptySonido.GetComponent(typeof (sonidos))).PlayVictoria();
			}
			// The zoom target is the first character on levels 17 and 24, the second on 14 and 16,
			// and the selected character elsewhere.
			if (level == 17 || level == 24)
			{
				target = characters[0].transform;
			}
			else if (level == 14 || level == 16)
			{
				target = characters[1].transform;
			}
			else
			{
				target = selectedCharacter.transform;
			}
			Debug.Log("Target=" + target);
			Zoom();
			victoria = true;
			// The level's sun flag is written only now, from tieneSol, and soles is recounted from
			// all 30 flags.
			if (tieneSol)
			{
				solCogido[level] = true;
			}
			soles = 0;
			IEnumerator iterator = UnityRuntimeServices.GetEnumerator(solCogido);
			while (iterator.MoveNext())
			{
				if (RuntimeServices.UnboxBoolean(iterator.Current))
				{
					soles++;
				}
			}
			if (misRecords[level] <= puntos)
			{
				puntosTotales -= misRecords[level];
				puntosTotales += puntos;
				misRecords[level] = puntos;
			}
			// Level 25 shows the Gracias prefab with the dark overlay and slows time to 0.33.
			// Other levels show the Victoria banner.
			if (level != 25)
			{
				victoriaLetrero = Instantiate(Resources.Load("Prefabs/Victoria"), Vector3.zero, Quaternion.identity) as GameObject;
			}
			else
			{
				victoriaLetrero = Instantiate(Resources.Load("Prefabs/Gracias"), Vector3.zero, Quaternion.identity) as GameObject;
				_transparentBackground.SetActive(true);
				Time.timeScale = 0.33f;
			}
			introRunning = true;
			if (puntosTotales > record)
			{
				record = puntosTotales;
			}
		}
	}

	/// <summary>
	/// Speeds time to 5× and clears its pending-invoke flag. Update calls it when pause is pressed
	/// during a non-victory intro.
	/// </summary>
	public override void turbo()
	{
		invokingTurbo = false;
		Time.timeScale = 5f;
	}

	/// <summary>
	/// Fades in over half of remainTime and clears its pending-invoke flag.
	/// </summary>
	public override void fastFadeIn()
	{
		invokingFastFadeIn = false;
		fadeIn(remainTime * 0.5f);
	}

	/// <summary>
	/// Runs when the end-of-level stars finish. Before the game is complete, it resets the level's
	/// points and sun, fades out and arms the flags that load the next level one second later. It
	/// records the first-boss stats once, on level 16 in the full version or 14 otherwise. After
	/// the final level, a new record is saved before the exit.
	/// </summary>
	public override void estrellasEnded()
	{
		if (!isDemoCompleta())
		{
			puntos = 0;
			tieneSol = false;
			invokingLoadLevel = true;
			timeToLoadLevel = Time.time + 1f;
			introRunning = false;
			fadeOut();
			Informe informe = (Informe) GetComponent(typeof (Informe));
			if (informe.GetSolesPrimerBoss() < 0 && level == (fullVersion ? 16 : 14))
			{
				informe.SetSolesPrimerBoss(soles);
				informe.SetVidasPrimerBoss(vidas);
				informe.SetPuntosPrimerBoss(puntosTotales);
			}
		}
		else
		{
			fadeOut();
			if (record > recordOriginal)
			{
				SavingSystem.Instance().SaveRecord(record);
				// In a fair-build tournament a new record ends with the record alarm and
				// DestruirTodo after 2 s, and no report is sent.
				if (versionFeria && torneo)
				{
					Invoke("DestruirTodo", 2f);
					showAlarm();
					return;
				}
			}
			SendInforme(false, true);
			Invoke("SalirDelTodo", 2f);
		}
	}

	/// <summary>
	/// Shows the final-record panel, starts its sound and writes the current record into its
	/// message.
	/// </summary>
	public override void showAlarm()
	{
		recordFinal.SetActive(true);
		RecordFinal alarma = (RecordFinal) recordFinal.GetComponent(typeof (RecordFinal));
		alarma.StartSound();
		alarma.SetMessage("récord: " + record);
	}

	/// <summary>
	/// Sets the fade mesh alpha straight to 1, covering the screen at once without a fade.
	/// </summary>
	public override void oscuro()
	{
		Color color = fadeMesh.renderer.material.color;
		color.a = 1f;
		fadeMesh.renderer.material.color = color;
	}

	/// <summary>
	/// Fades in over the default fade time.
	/// </summary>
	public override void fadeIn()
	{
		fadeIn(defaultFadeTime);
	}

	/// <summary>
	/// Clears the pending fade-out flag and fades out over the default time.
	/// </summary>
	public override void fadeOut()
	{
		invokingfadeOut = false;
		fadeOut(defaultFadeTime);
	}

	/// <summary>
	/// Runs a Fade coroutine that moves the fade mesh alpha from 1 to 0 over t seconds.
	/// </summary>
	public override void fadeIn(float t)
	{
		StartCoroutine_Auto(Fade.use.Alpha(fadeMesh.renderer.material, 1f, 0f, t));
	}

	/// <summary>
	/// Runs a Fade coroutine that moves the fade mesh alpha from 0 to 1 over t seconds.
	/// </summary>
	public override void fadeOut(float t)
	{
		StartCoroutine_Auto(Fade.use.Alpha(fadeMesh.renderer.material, 0f, 1f, t));
	}

	/// <summary>
	/// Per-frame input handler. In order, it handles entering or leaving pause, pause-menu and
	/// dialog input, the title-menu states after tiempoMargen, and finally UpdateGameLogic. Every
	/// branch that returns early also skips the game logic for that frame.
	/// </summary>
	public override void Update()
	{
		float horizontal;
		float vertical;
		// The pause controller is looked up only while missing. On that frame the pause branches
		// are skipped, but the rest of Update still runs.
		if (pauseController == null)
		{
			pauseController = (EleckTek.PauseController) GameObject.Find("/Pause Controller").GetComponent(typeof (EleckTek.PauseController));
		}
		else if (pauseController.activatePause)
		{
			if (!paused)
			{
				Debug.Log("PauseController pausad y MainScript no pausado");
				// Pause is refused during a fade, before the map camera exists, while the fade
				// alpha is above 0.1, or during an intro. The controller's flag is cleared so it
				// does not stay raised. During a non-victory intro outside levels 25 and 28, the
				// press speeds the intro up through turbo instead.
				if (Fade.isFading || cameraMapa == null || Fade.fadeObjectAlpha > 0.1f || introRunning)
				{
					pauseController.activatePause = false;
					if (introRunning && !GetVictoria() && level != 25 && level != 28)
					{
						turbo();
					}
					return;
				}
				// Remembers which player pressed pause, so only that player's device drives the
				// pause menu. If none reports a press, the previous value stays.
				if (IBInput.Instance().GetPause(1))
				{
					playerPausing = 1;
				}
				else if (IBInput.Instance().GetPause(2))
				{
					playerPausing = 2;
				}
				else if (IBInput.Instance().GetPause(3))
				{
					playerPausing = 3;
				}
				Debug.Log("Ha pausado el player " + playerPausing);
				// On the title menu the pause key never pauses. It acts as back or cancel for the
				// current screen, then clears the flag and returns.
				if (cameraMapa != null && cameraMapa.activeSelf)
				{
					pauseController.activatePause = false;
					if (Options.Instance().isVisible)
					{
						HideOptions();
					}
					else if (menuStarted)
					{
						if (sino)
						{
							No();
							demoRapida.SendMessage("OnHover", true);
						}
						else if ((mainMenu == MainMenu.Principal || versionFeria && mainMenu == MainMenu.CuantosJugadores) && Time.time - timeInMenu > 0.5f)
						{
							MostrarPantallaTitulo();
						}
						else if (mainMenu == MainMenu.EligePartida)
						{
							// While any slot is still loading, back is ignored and the loading
							// label stays.
							if (!((Profile) profile1.GetComponent(typeof (Profile))).ready || !((Profile) profile2.GetComponent(typeof (Profile))).ready || !((Profile) profile3.GetComponent(typeof (Profile))).ready)
							{
								Debug.Log("########################");
								selectGame.SendMessage("SetKey", "cargando");
								return;
							}
							selectGame.SendMessage("SetKey", "selectGame");
							No();
							profile1.SetActive(false);
							profile2.SetActive(false);
							profile3.SetActive(false);
							selectGame.SetActive(false);
							backButton1.SetActive(false);
							deleteButton.SetActive(false);
							copyButton.SetActive(false);
							spinWheel.SetActive(false);
							_panelMainScreen2.SetActive(true);
							menuItemSelected = 0;
							demoRapida.SendMessage("OnHover", true);
							mainMenu = MainMenu.Principal;
						}
						else if (mainMenu == MainMenu.CuantosJugadores)
						{
							howManyPlayers.SetActive(false);
							playerNum1.SetActive(false);
							playerNum2.SetActive(false);
							playerNum3.SetActive(false);
							backButton2.SetActive(false);
							profile1.SetActive(true);
							profile2.SetActive(true);
							profile3.SetActive(true);
							selectGame.SetActive(true);
							backButton1.SetActive(false);
							deleteButton.SetActive(false);
							copyButton.SetActive(false);
							spinWheel.SetActive(true);
							if (profileSelected == 1)
							{
								profile1.SendMessage("OnHover", true);
							}
							else if (profileSelected == 2)
							{
								profile2.SendMessage("OnHover", true);
							}
							else if (profileSelected == 3)
							{
								profile3.SendMessage("OnHover", true);
							}
							mainMenu = MainMenu.EligePartida;
						}
						else if (mainMenu == MainMenu.BorrarPartida || mainMenu == MainMenu.CopiarPartida || mainMenu == MainMenu.DondeCopiar)
						{
							Volver();
						}
						else if (mainMenu == MainMenu.ConfirmarBorrar || mainMenu == MainMenu.ConfirmarSobreescribir)
						{
							No();
						}
					}
					return;
				}
				// Blur is used only at the highest quality levels. It goes on the map camera when
				// on the map and on this object's camera in a level.
				if (isFantasticOrUltra())
				{
					if (cameraM.activeSelf)
					{
						AddBlur(cameraM);
					}
					else
					{
						AddBlur(gameObject);
					}
				}
				((BombIndicator) bombaM1.GetComponent(typeof (BombIndicator))).OcultarRapido();
				((BombIndicator) bombaM2.GetComponent(typeof (BombIndicator))).OcultarRapido();
				((BombIndicator) bombaM3.GetComponent(typeof (BombIndicator))).OcultarRapido();
				((BombIndicator) bombaM4.GetComponent(typeof (BombIndicator))).OcultarRapido();
				_continuar.SetActive(true);
				_reiniciar.SetActive(true);
				_salir.SetActive(true);
				_pausa.SetActive(true);
				_logoMENU.SetActive(true);
				_transparentBackground.SetActive(true);
				Screen.showCursor = true;
				paused = true;
				// A playing animation has its time saved in animPos for resume. Otherwise
				// ResetAnimation runs.
				if (animation.isPlaying)
				{
					animPos = animation[animation.clip.name].time;
					animation.Stop();
				}
				else
				{
					ResetAnimation();
				}
				// The time scale is slowed rather than stopped, so Time.time still creeps forward
				// for the menu timers below. The thresholds 0.01 on the map and 0.001 in a level
				// both equal about 0.2 real seconds at 0.05 and 0.005 scale.
				previousTimeScale = Time.timeScale;
				Debug.Log("Previous Time scale = " + previousTimeScale);
				Time.timeScale = cameraM.activeSelf ? 0.05f : 0.005f;
				menuItemSelected = 0;
				_continuar.SendMessage("OnHover", true);
				_continuar.SendMessage("PlaySound", true);
				GameObject reiniciarLabel = GameObject.Find("/HUD/MainHUD/Camera/Anchor/Panel/Reiniciar/Label");
				// With no lives left in a level, restart gets no hover message. The navigation
				// below skips it.
				if (vidas > 0 || cameraM.activeSelf)
				{
					_reiniciar.SendMessage("OnHover", false);
				}
				_salir.SendMessage("OnHover", false);
				// On the map the middle pause entry reads "opciones", and in a level it reads
				// "reiniciar". Reiniciar acts accordingly.
				if (cameraM.activeSelf)
				{
					reiniciarLabel.SendMessage("SetKey", "opciones");
				}
				else
				{
					reiniciarLabel.SendMessage("SetKey", "reiniciar");
				}
			}
		}
		else if (paused)
		{
			if (Options.Instance().isVisible)
			{
				pauseController.activatePause = true;
				HideOptions();
				return;
			}
			if (sino)
			{
				pauseController.activatePause = true;
				No();
				return;
			}
			paused = false;
			pauseController.DeactivatePauseProtocol();
			if (animPos > -0.5f)
			{
				animation[animation.clip.name].time = animPos;
				animation.Play();
			}
			if (cameraM.activeSelf)
			{
				((Mapa)mapa.GetComponent(typeof(Mapa))).Listo();
				DestroyBlur(cameraM);
			}
			else
			{
				DestroyBlur(gameObject);
			}
			Debug.Log("Previous Time scale = " + previousTimeScale);
			Time.timeScale = previousTimeScale;
			_continuar.SetActive(false);
			_reiniciar.SetActive(false);
			_salir.SetActive(false);
			_pausa.SetActive(false);
			_logoMENU.SetActive(false);
			_transparentBackground.SetActive(false);
			SI.SetActive(false);
			NO.SetActive(false);
			SEGURO.SetActive(false);
		}

		// If a game went back to the main menu while still paused, pause state is dropped and the
		// time scale restored at once.
		if (paused)
		{
			if (mainMenu == MainMenu.Principal)
			{
				paused = false;
				if (animPos > -0.5f)
				{
					animation[animation.clip.name].time = animPos;
					animation.Play();
				}
				Debug.Log("Previous Time scale = " + previousTimeScale);
				Time.timeScale = previousTimeScale;
				pauseController.activatePause = false;
				return;
			}
			// Re-enables the map camera blur if something disabled it during the pause.
			if (isFantasticOrUltra() && cameraM.activeSelf)
			{
				Blur blur = (Blur) cameraM.GetComponent(typeof (Blur));
				if (blur != null && !blur.enabled)
				{
					blur.enabled = true;
				}
			}
			if (!Options.Instance().isVisible)
			{
				// A hidden overlay means the pause menu was hidden, for example by the options
				// panel, so the pause buttons are shown again.
				if (!_transparentBackground.activeSelf)
				{
					_continuar.SetActive(true);
					_reiniciar.SetActive(true);
					_salir.SetActive(true);
					_pausa.SetActive(true);
					_logoMENU.SetActive(true);
					_transparentBackground.SetActive(true);
					SI.SetActive(false);
					NO.SetActive(false);
					SEGURO.SetActive(false);
				}
				if (!sino)
				{
					vertical = IBInput.Instance().GetVertical(playerPausing);
					// A joystick needs more than 0.1 deflection to move the cursor, while keyboard
					// input counts at any nonzero value.
					float umbral = IBInput.Instance().IsUsingJoystick(playerPausing) ? 0.1f : 0f;
					// The cursor moves once per push. It needs the stick back at rest
					// (sinPulsarMenu) or the short repeat delay, and no held mouse button.
					if (!Input.GetMouseButton(0) && (sinPulsarMenu || Time.time - timeLastMenuChange > (cameraM.activeSelf ? 0.01f : 0.001f)) && Mathf.Abs(vertical) > umbral)
					{
						sinPulsarMenu = false;
						timeLastMenuChange = Time.time;
						if (vertical < 0)
						{
							// Down moves forward and up moves back, wrapping around: down from 2
							// goes to 0, and up from 0 goes to 2.
							menuItemSelected = (menuItemSelected + 1) % 3;
						}
						else
						{
							menuItemSelected = menuItemSelected - 1 >= 0 ? menuItemSelected - 1 : 2;
						}
						if (menuItemSelected == 0)
						{
							_continuar.SendMessage("OnHover", true);
							if (vidas > 0 || cameraM.activeSelf)
							{
								_reiniciar.SendMessage("OnHover", false);
							}
							_salir.SendMessage("OnHover", false);
						}
						else if (menuItemSelected == 1)
						{
							// Restart is unavailable with zero lives in a level, so landing on it
							// continues in the same direction. Down from 0 jumps to 2, and up from
							// 2 jumps to 0.
							if (vidas == 0 && !cameraM.activeSelf)
							{
								if (vertical < 0)
								{
									menuItemSelected = 2;
									_continuar.SendMessage("OnHover", false);
									_salir.SendMessage("OnHover", true);
								}
								else
								{
									menuItemSelected = 0;
									_continuar.SendMessage("OnHover", true);
									_salir.SendMessage("OnHover", false);
								}
							}
							else
							{
								_continuar.SendMessage("OnHover", false);
								_reiniciar.SendMessage("OnHover", true);
								_salir.SendMessage("OnHover", false);
							}
						}
						else if (menuItemSelected == 2)
						{
							_continuar.SendMessage("OnHover", false);
							if (vidas > 0 || cameraM.activeSelf)
							{
								_reiniciar.SendMessage("OnHover", false);
							}
							_salir.SendMessage("OnHover", true);
						}
					}
					else if (vertical == 0)
					{
						sinPulsarMenu = true;
					}
					// On release, the held button gets its OnPress(false) once, and the press is
					// armed again. Collider centres go back to x = 0.
					if (!IBInput.Instance().GetAction(playerPausing))
					{
						if (!sinPulsarAction)
						{
							if (menuItemSelected == 0)
							{
								_continuar.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
								_continuar.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
							}
							else if (menuItemSelected == 1)
							{
								if ((vidas > 0 || cameraM.activeSelf) && _reiniciar.activeSelf)
								{
									_reiniciar.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
									_reiniciar.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
								}
							}
							else if (menuItemSelected == 2)
							{
								_salir.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
								_salir.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
							}
						}
						sinPulsarAction = true;
						SetColliderCenterX(_continuar, 0);
						SetColliderCenterX(_reiniciar, 0);
						SetColliderCenterX(_salir, 0);
					}
					// A new press, on its rising edge only, sends OnPress(true) to the selected
					// entry. Collider centres move to x = 5000 until Action is released.
					if (IBInput.Instance().GetAction(playerPausing) && sinPulsarAction)
					{
						sinPulsarAction = false;
						SetColliderCenterX(_continuar, 5000);
						SetColliderCenterX(_reiniciar, 5000);
						SetColliderCenterX(_salir, 5000);
						if (menuItemSelected == 0)
						{
							_continuar.SendMessage("OnPress", true);
						}
						else if (menuItemSelected == 1)
						{
							_reiniciar.SendMessage("OnPress", true);
						}
						else if (menuItemSelected == 2)
						{
							_salir.SendMessage("OnPress", true);
						}
					}
				}
				else
				{
					SI.SetActive(true);
					NO.SetActive(true);
					SEGURO.SetActive(true);
					// When the island exists, raw Input axes and buttons are read. Otherwise the
					// pausing player's device is read. Threshold 0 here makes any tilt toggle the
					// choice.
					vertical = isla != null ? Input.GetAxis("Vertical") : IBInput.Instance().GetVertical(playerPausing);
					bool accion = isla != null ? Input.GetButton("Action") : IBInput.Instance().GetAction(playerPausing);
					NavegarSiNo(vertical, 0f, accion);
				}
				// While the pause menu is up, nothing below runs, not even UpdateGameLogic.
				return;
			}
			// With options open during pause, the pause UI is hidden so the options panel stands
			// alone. Update then continues below.
			if (_transparentBackground.activeSelf)
			{
				_continuar.SetActive(false);
				_reiniciar.SetActive(false);
				_salir.SetActive(false);
				_pausa.SetActive(false);
				_logoMENU.SetActive(false);
				mainScreen.SetActive(false);
				_transparentBackground.SetActive(false);
				SI.SetActive(false);
				NO.SetActive(false);
				SEGURO.SetActive(false);
			}
		}
		else if (sino)
		{
			// A yes/no dialog outside pause, on the title menu, uses a 0.1 threshold and stops the
			// frame there.
			vertical = isla != null ? Input.GetAxis("Vertical") : IBInput.Instance().GetVertical(playerPausing);
			bool accion = isla != null ? Input.GetButton("Action") : IBInput.Instance().GetAction(playerPausing);
			NavegarSiNo(vertical, 0.1f, accion);
			return;
		}

		// tiempoMargen holds off menu input briefly after transitions: 0.15 s after HideOptions
		// and 0.5 s after the menu opens.
		if (Time.time > tiempoMargen)
		{
			if (mainMenu == MainMenu.Principal)
			{
				if (!menuStarted && !loader)
				{
					// Any key leaves the title after 0.5 s on it. A left click counts only outside
					// the bottom-left quarter. On 1920×1080, a click at (200, 100) is ignored and
					// one at (600, 100) is accepted.
					if (Input.anyKey && (!Input.GetMouseButton(0) || Input.mousePosition.y > Screen.height / 4 || Input.mousePosition.x > Screen.width / 4) && Time.time - timeInMainScreen > 0.5f)
					{
						// A tournament skips the menu and starts the game through CompletaDelayed.
						if (torneo)
						{
							mainMenu = MainMenu.Nada;
							CompletaDelayed();
							_panelMainScreen.SetActive(false);
							_panelMainScreen2.SetActive(false);
							return;
						}
						// A click that opens the menu zeroes the button colliders for 0.25 s, so
						// the same click cannot land on a button.
						if (Input.GetMouseButton(0))
						{
							(demoRapida.collider as BoxCollider).size = Vector3.zero;
							(demoCompleta.collider as BoxCollider).size = Vector3.zero;
							(opciones.collider as BoxCollider).size = Vector3.zero;
							Invoke("RestoreButtonColliders", 0.25f);
						}
						timeInMenu = Time.time;
						_panelMainScreen.SetActive(false);
						_panelMainScreen2.SetActive(true);
						_transparentBackground.SetActive(true);
						// A fair build skips the main buttons and goes straight to the player
						// count, with the move timer reset.
						if (versionFeria)
						{
							sinPulsarMenu = false;
							mainScreen.SetActive(false);
							timeLastMenuChange = Time.time;
							_logoMENU.SetActive(true);
							menuStarted = true;
							_panelMainScreen2.SetActive(false);
							rapida = 0;
							if (isFantasticOrUltra() && cameraMapa.activeSelf)
							{
								AddBlur(cameraMapa);
							}
							tiempoMargen = Time.time + 0.5f;
							PerfilGoAhead();
							return;
						}
						demoRapida.SetActive(true);
						demoCompleta.SetActive(true);
						_logoMENU.SetActive(true);
						mainScreen.SetActive(false);
						opciones.SetActive(true);
						menuStarted = true;
						demoRapida.SendMessage("OnHoverSpecial", true);
						demoCompleta.SendMessage("OnHover", false);
						opciones.SendMessage("OnHover", false);
						rapida = 0;
						if (isFantasticOrUltra() && cameraMapa.activeSelf)
						{
							AddBlur(cameraMapa);
						}
						// On the first entry only, outside fair builds, the three buttons are
						// relabelled "jugar", "opciones" and "salir", and two of them are moved
						// vertically.
						if (!versionNoFeriaIniciada)
						{
							versionNoFeriaIniciada = true;
							opciones.transform.Find("Label").gameObject.SendMessage("SetKey", "opciones");
							demoRapida.transform.Find("Label").gameObject.SendMessage("SetKey", "jugar");
							demoCompleta.transform.Find("Label").gameObject.SendMessage("SetKey", "salir");
							Vector3 posicion = opciones.transform.localPosition;
							posicion.y = -131.4244f;
							opciones.transform.localPosition = posicion;
							posicion = demoRapida.transform.localPosition;
							posicion.y = 0.3315517f;
							demoRapida.transform.localPosition = posicion;
						}
						tiempoMargen = Time.time + 0.5f;
						return;
					}
				}
				else if (!Options.Instance().isVisible)
				{
					vertical = Input.GetAxis("Vertical");
					if (!Input.GetMouseButton(0) && sinPulsarAction && (sinPulsarMenu || Time.time - timeLastMenuChange > 0.5f) && Mathf.Abs(vertical) > 0.1f)
					{
						sinPulsarMenu = false;
						timeLastMenuChange = Time.time;
						if (!versionFeria)
						{
							// Outside fair builds there are three entries: 0 is demoRapida, 1 is
							// opciones and 2 is demoCompleta. Down adds 1 and up adds 2 (minus 1,
							// mod 3), so up from 0 gives 2. A fair build toggles between two
							// entries.
							rapida = vertical < 0 ? (rapida + 1) % 3 : (rapida + 2) % 3;
							opciones.SendMessage("OnHover", rapida == 1);
							demoRapida.SendMessage("OnHover", rapida == 0);
							demoCompleta.SendMessage("OnHover", rapida == 2);
						}
						else
						{
							rapida = (rapida + 1) % 2;
							demoRapida.SendMessage("OnHover", rapida == 0);
							demoCompleta.SendMessage("OnHover", rapida == 1);
						}
					}
					else if (vertical == 0)
					{
						sinPulsarMenu = true;
					}
					GameObject boton = null;
					if (rapida == 0)
					{
						boton = demoRapida;
					}
					else if (rapida == 1)
					{
						// Entry 1 is demoCompleta in a fair build and the options button
						// otherwise. Out-of-range values leave no button.
						boton = versionFeria ? demoCompleta : opciones;
					}
					else if (rapida == 2 && !versionFeria)
					{
						boton = demoCompleta;
					}
					if (!Input.GetButton("Action") && !sinPulsarAction)
					{
						if (boton != null)
						{
							boton.SendMessage("OnPress", false);
							if (boton.activeSelf)
							{
								boton.SendMessage("OnHover", true);
							}
						}
						sinPulsarAction = true;
						SetColliderCenterX(demoCompleta, 0);
						SetColliderCenterX(demoRapida, 0);
						if (!versionFeria)
						{
							SetColliderCenterX(opciones, 0);
						}
					}
					// The Action press goes to the current button once per hold and ends the
					// frame.
					if (Input.GetButton("Action") && sinPulsarAction)
					{
						sinPulsarAction = false;
						SetColliderCenterX(demoCompleta, 5000);
						SetColliderCenterX(demoRapida, 5000);
						if (!versionFeria)
						{
							SetColliderCenterX(opciones, 5000);
						}
						if (boton != null)
						{
							boton.SendMessage("OnPress", true);
						}
						return;
					}
				}
			}
			else if (mainMenu == MainMenu.EligePartida)
			{
				Profile profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
				Profile profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
				Profile profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
				// Until all three profiles report ready, the slot list stays in loading state and
				// the frame ends before any input or game logic.
				if (!profilez1.ready || !profilez2.ready || !profilez3.ready)
				{
					profilez1.cornerBox.SetActive(false);
					profilez2.cornerBox.SetActive(false);
					profilez3.cornerBox.SetActive(false);
					profile1.transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
					profile2.transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
					profile3.transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
					selectGame.SendMessage("SetKey", "cargando");
					return;
				}
				// The spin wheel still being on marks the first ready frame. The label and
				// highlight are restored once, because the wheel is switched off just below.
				if (spinWheel.activeSelf)
				{
					selectGame.SendMessage("SetKey", "selectGame");
					profile1.SendMessage("OnHover", true);
				}
				profile1.collider.enabled = true;
				profile2.collider.enabled = true;
				profile3.collider.enabled = true;
				spinWheel.SetActive(false);
				backButton1.SetActive(true);
				deleteButton.SetActive(true);
				copyButton.SetActive(true);
				backButton3.SetActive(false);
				// With no slot in use, delete and copy are disabled and their labels greyed to
				// half alpha.
				if (!profilez1.IsUsed() && !profilez2.IsUsed() && !profilez3.IsUsed())
				{
					deleteButton.SendMessage("DisableButton");
					deleteButton.transform.Find("deleteLabel").gameObject.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
					copyButton.SendMessage("DisableButton");
					copyButton.transform.Find("copyLabel").gameObject.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
				}
				else
				{
					deleteButton.SendMessage("EnableButton");
					copyButton.SendMessage("EnableButton");
					deleteButton.transform.Find("deleteLabel").gameObject.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
					copyButton.transform.Find("copyLabel").gameObject.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
				}
				// Indexes 0 to 2 are the slots (top row), 3 is back, 4 is delete and 5 is copy
				// (bottom row).
				GameObject[] botones = { profile1, profile2, profile3, backButton1, deleteButton, copyButton };
				horizontal = Input.GetAxis("Horizontal");
				vertical = Input.GetAxis("Vertical");
				if ((sinPulsarMenu || Time.time - timeLastMenuChange > 0.5f) && (Mathf.Abs(horizontal) > 0.1f || Mathf.Abs(vertical) > 0.1f) && sinPulsarAction && !Input.GetMouseButton(0))
				{
					sinPulsarMenu = false;
					timeLastMenuChange = Time.time;
					// On the top row, left wraps 0 to 2 through +2 mod 3. On the bottom row, moves
					// happen only when delete is enabled. Left maps 3→5, 4→3, 5→4, and right maps
					// 3→4, 4→5, 5→3.
					if (horizontal < 0)
					{
						if (menuItemSelected < 3)
						{
							menuItemSelected = (menuItemSelected + 2) % 3;
						}
						else if (deleteButton.collider.enabled)
						{
							menuItemSelected = (menuItemSelected - 1) % 3 + 3;
						}
					}
					else if (horizontal > 0)
					{
						if (menuItemSelected < 3)
						{
							menuItemSelected = (menuItemSelected + 1) % 3;
						}
						else if (deleteButton.collider.enabled)
						{
							menuItemSelected = (menuItemSelected - 2) % 3 + 3;
						}
					}
					else if (menuItemSelected < 3)
					{
						previousMenuItemSelected = menuItemSelected;
						menuItemSelected = 3;
					}
					else
					{
						menuItemSelected = previousMenuItemSelected;
					}
					if (menuItemSelected >= 0 && menuItemSelected <= 5)
					{
						for (int i = 0; i < botones.Length; i++)
						{
							// Slots and back always get hover updates. Delete and copy get them
							// only while their colliders are enabled.
							if (i < 4 || botones[i].collider.enabled)
							{
								botones[i].SendMessage("OnHover", i == menuItemSelected);
							}
						}
					}
				}
				else if (horizontal == 0 && vertical == 0)
				{
					sinPulsarMenu = true;
				}
				if (!Input.GetButton("Action") && !sinPulsarAction)
				{
					if (menuItemSelected >= 0 && menuItemSelected <= 5)
					{
						GameObject boton = botones[menuItemSelected];
						boton.SendMessage("OnPress", false);
						if (boton.activeSelf && (menuItemSelected < 4 || boton.collider.enabled))
						{
							boton.SendMessage("OnHover", true);
						}
					}
					foreach (GameObject boton in botones)
					{
						SetColliderCenterX(boton, 0);
					}
					sinPulsarAction = true;
				}
				if (Input.GetButton("Action") && sinPulsarAction)
				{
					sinPulsarAction = false;
					foreach (GameObject boton in botones)
					{
						SetColliderCenterX(boton, 5000);
					}
					if (menuItemSelected >= 0 && menuItemSelected <= 5)
					{
						botones[menuItemSelected].SendMessage("OnPress", true);
					}
					return;
				}
			}
			else if (mainMenu == MainMenu.CuantosJugadores)
			{
				horizontal = Input.GetAxis("Horizontal");
				vertical = Input.GetAxis("Vertical");
				PlayerNum dosJugadores = (PlayerNum) playerNum2.GetComponent(typeof (PlayerNum));
				PlayerNum tresJugadores = (PlayerNum) playerNum3.GetComponent(typeof (PlayerNum));
				// If the highlight sits on a disabled player count, it falls back one step at a
				// time. With both 2 and 3 disabled, index 2 falls to 1 and then to 0.
				if (menuItemSelected == 2 && !tresJugadores.IsEnabled())
				{
					menuItemSelected = 1;
					playerNum3.SendMessage("OnHover", false);
					playerNum3.SendMessage("DisableButton");
					playerNum2.SendMessage("OnHover", true);
				}
				if (menuItemSelected == 1 && !dosJugadores.IsEnabled())
				{
					menuItemSelected = 0;
					playerNum2.SendMessage("OnHover", false);
					playerNum2.SendMessage("DisableButton");
					playerNum1.SendMessage("OnHover", true);
				}
				if (!Input.GetMouseButton(0) && (sinPulsarMenu || Time.time - timeLastMenuChange > 0.5f) && (Mathf.Abs(horizontal) > 0.1f || Mathf.Abs(vertical) > 0.1f) && sinPulsarAction)
				{
					sinPulsarMenu = false;
					timeLastMenuChange = Time.time;
					bool elegido = false;
					// Steps repeat until an enabled entry is reached. Right from 0 with 2 players
					// disabled skips 1 and lands on 2. Horizontal input on back returns without
					// moving, and vertical input toggles between back and 1 player.
					while (!elegido)
					{
						if (horizontal < 0)
						{
							if (menuItemSelected >= 3)
							{
								return;
							}
							menuItemSelected = (menuItemSelected + 2) % 3;
						}
						else if (horizontal > 0)
						{
							if (menuItemSelected >= 3)
							{
								return;
							}
							menuItemSelected = (menuItemSelected + 1) % 3;
						}
						else if (menuItemSelected < 3)
						{
							menuItemSelected = 3;
						}
						else
						{
							menuItemSelected = 0;
						}
						if (menuItemSelected == 0)
						{
							playerNum1.SendMessage("OnHover", true);
							if (dosJugadores.IsEnabled())
							{
								playerNum2.SendMessage("OnHover", false);
							}
							if (tresJugadores.IsEnabled())
							{
								playerNum3.SendMessage("OnHover", false);
							}
							backButton2.SendMessage("OnHover", false);
							elegido = true;
						}
						else if (menuItemSelected == 1)
						{
							if (dosJugadores.IsEnabled())
							{
								playerNum1.SendMessage("OnHover", false);
								playerNum2.SendMessage("OnHover", true);
								if (tresJugadores.IsEnabled())
								{
									playerNum3.SendMessage("OnHover", false);
								}
								backButton2.SendMessage("OnHover", false);
								elegido = true;
							}
						}
						else if (menuItemSelected == 2)
						{
							if (tresJugadores.IsEnabled())
							{
								playerNum1.SendMessage("OnHover", false);
								if (dosJugadores.IsEnabled())
								{
									playerNum2.SendMessage("OnHover", false);
								}
								playerNum3.SendMessage("OnHover", true);
								backButton2.SendMessage("OnHover", false);
								elegido = true;
							}
						}
						else if (menuItemSelected == 3)
						{
							playerNum1.SendMessage("OnHover", false);
							if (dosJugadores.IsEnabled())
							{
								playerNum2.SendMessage("OnHover", false);
							}
							if (tresJugadores.IsEnabled())
							{
								playerNum3.SendMessage("OnHover", false);
							}
							backButton2.SendMessage("OnHover", true);
							elegido = true;
						}
					}
				}
				else if (horizontal == 0 && vertical == 0)
				{
					sinPulsarMenu = true;
				}
				// A final guard moves the highlight back to one player if it rests on a disabled
				// count.
				if (menuItemSelected == 1 && !dosJugadores.IsEnabled() || menuItemSelected == 2 && !tresJugadores.IsEnabled())
				{
					menuItemSelected = 0;
				}
				GameObject[] botones = { playerNum1, playerNum2, playerNum3, backButton2 };
				if (!Input.GetButton("Action") && !sinPulsarAction)
				{
					if (menuItemSelected >= 0 && menuItemSelected <= 3)
					{
						GameObject boton = botones[menuItemSelected];
						boton.SendMessage("OnPress", false);
						if (boton.activeSelf)
						{
							boton.SendMessage("OnHover", true);
						}
					}
					sinPulsarAction = true;
					foreach (GameObject boton in botones)
					{
						SetColliderCenterX(boton, 0);
					}
				}
				// A fair build ignores Action for 0.5 s after the last menu change, which includes
				// the moment the screen opened, so the key that opened it does not choose a count.
				if (Input.GetButton("Action") && sinPulsarAction && (!versionFeria || Time.time - timeLastMenuChange > 0.5f))
				{
					sinPulsarAction = false;
					foreach (GameObject boton in botones)
					{
						SetColliderCenterX(boton, 5000);
					}
					if (menuItemSelected >= 0 && menuItemSelected <= 3)
					{
						botones[menuItemSelected].SendMessage("OnPress", true);
					}
					return;
				}
			}
			else if (mainMenu == MainMenu.BorrarPartida || mainMenu == MainMenu.CopiarPartida || mainMenu == MainMenu.DondeCopiar)
			{
				// When choosing a copy target, the selectable slots are the ready ones, since
				// BorraCopiaYa marks the source not ready. When choosing what to delete or copy,
				// they are the used slots.
				bool dondeCopiar = mainMenu == MainMenu.DondeCopiar;
				Profile[] perfiles =
				{
					(Profile) profile1.GetComponent(typeof (Profile)),
					(Profile) profile2.GetComponent(typeof (Profile)),
					(Profile) profile3.GetComponent(typeof (Profile))
				};
				GameObject[] perfilesGO = { profile1, profile2, profile3 };
				horizontal = Input.GetAxis("Horizontal");
				vertical = Input.GetAxis("Vertical");
				if ((sinPulsarMenu || Time.time - timeLastMenuChange > 0.5f) && (Mathf.Abs(horizontal) > 0.1f || Mathf.Abs(vertical) > 0.1f) && sinPulsarAction && !Input.GetMouseButton(0))
				{
					sinPulsarMenu = false;
					timeLastMenuChange = Time.time;
					bool elegido = false;
					// This uses the same wrap as the slot list. On the bottom row only back is
					// selectable, so left from 3 passes through 5 and 4 and lands on 3 again.
					while (!elegido)
					{
						if (horizontal < 0)
						{
							menuItemSelected = menuItemSelected < 3 ? (menuItemSelected + 2) % 3 : (menuItemSelected - 1) % 3 + 3;
						}
						else if (horizontal > 0)
						{
							menuItemSelected = menuItemSelected < 3 ? (menuItemSelected + 1) % 3 : (menuItemSelected - 2) % 3 + 3;
						}
						else if (menuItemSelected < 3)
						{
							menuItemSelected = 3;
						}
						else
						{
							menuItemSelected = 0;
						}
						if (menuItemSelected >= 0 && menuItemSelected < 3)
						{
							Profile elegidoPerfil = perfiles[menuItemSelected];
							if (dondeCopiar ? elegidoPerfil.ready : elegidoPerfil.IsUsed())
							{
								for (int i = 0; i < 3; i++)
								{
									if (i == menuItemSelected)
									{
										perfiles[i].cornerBox.SendMessage("Show");
										perfiles[i].cornerBox.SendMessage("OnHover", true);
									}
									else if (!dondeCopiar || perfiles[i].ready)
									{
										perfiles[i].cornerBox.SendMessage("Hide");
										perfiles[i].cornerBox.SendMessage("OnHover", false);
									}
								}
								backButton3.SendMessage("OnHover", false);
								elegido = true;
							}
						}
						else if (menuItemSelected == 3)
						{
							for (int i = 0; i < 3; i++)
							{
								if (!dondeCopiar)
								{
									perfiles[i].cornerBox.SendMessage("OnHover", false);
								}
								else if (perfiles[i].ready)
								{
									perfiles[i].cornerBox.SendMessage("Hide");
									perfiles[i].cornerBox.SendMessage("OnHover", false);
								}
							}
							backButton3.SendMessage("OnHover", true);
							elegido = true;
						}
						// A vertical move onto slot 0 that cannot be selected turns into a
						// rightward search. With only slot 3 used, the search goes 0 → 1 → 2.
						if (!elegido && horizontal == 0)
						{
							horizontal = 1;
						}
					}
				}
				else if (horizontal == 0 && vertical == 0)
				{
					sinPulsarMenu = true;
				}
				GameObject[] botones = { perfiles[0].cornerBox, perfiles[1].cornerBox, perfiles[2].cornerBox, backButton3 };
				if (!Input.GetButton("Action") && !sinPulsarAction)
				{
					if (menuItemSelected >= 0 && menuItemSelected <= 3)
					{
						GameObject boton = botones[menuItemSelected];
						boton.SendMessage("OnPress", false);
						// The hover returns only if both the slot panel and its corner box are
						// active.
						bool activo = menuItemSelected < 3 ? perfilesGO[menuItemSelected].activeSelf && boton.activeSelf : boton.activeSelf;
						if (activo)
						{
							boton.SendMessage("OnHover", true);
						}
					}
					foreach (GameObject boton in botones)
					{
						SetColliderCenterX(boton, 0);
					}
					sinPulsarAction = true;
				}
				if (Input.GetButton("Action") && sinPulsarAction)
				{
					sinPulsarAction = false;
					foreach (GameObject boton in botones)
					{
						SetColliderCenterX(boton, 5000);
					}
					if (menuItemSelected >= 0 && menuItemSelected <= 3)
					{
						botones[menuItemSelected].SendMessage("OnPress", true);
					}
					return;
				}
			}
			else if (mainMenu == MainMenu.ConfirmarBorrar || mainMenu == MainMenu.ConfirmarSobreescribir)
			{
				NavegarSiNo(Input.GetAxis("Vertical"), 0.1f, Input.GetButton("Action"));
				return;
			}
		}
		// Reached only on frames where no menu branch returned.
		UpdateGameLogic();
	}

	/// <summary>
	/// Handles a two-choice yes/no dialog. Any vertical input past umbral flips si and moves the
	/// hover. Repeats need the stick back at rest or 0.5 s of scaled time, which at a 0.005 time
	/// scale means 100 real seconds. The press and release of Action work as in the menus, acting
	/// on SI or NO.
	/// </summary>
	private void NavegarSiNo(float vertical, float umbral, bool accion)
	{
		if (!Input.GetMouseButton(0) && (sinPulsarMenu || Time.time - timeLastMenuChange > 0.5f) && Mathf.Abs(vertical) > umbral)
		{
			sinPulsarMenu = false;
			timeLastMenuChange = Time.time;
			si = !si;
			SI.SendMessage("OnHover", si);
			NO.SendMessage("OnHover", !si);
		}
		else if (vertical == 0)
		{
			sinPulsarMenu = true;
		}
		if (!accion)
		{
			if (!sinPulsarAction)
			{
				if (si)
				{
					SI.SendMessage("OnPress", false);
					if (SI.activeSelf)
					{
						SI.SendMessage("OnHover", true);
					}
				}
				else
				{
					NO.SendMessage("OnPress", false);
					if (NO.activeSelf)
					{
						NO.SendMessage("OnHover", true);
					}
				}
			}
			sinPulsarAction = true;
			SetColliderCenterX(SI, 0);
			SetColliderCenterX(NO, 0);
		}
		if (accion && sinPulsarAction)
		{
			sinPulsarAction = false;
			SetColliderCenterX(SI, 5000);
			SetColliderCenterX(NO, 5000);
			if (si)
			{
				SI.SendMessage("OnPress", true);
			}
			else
			{
				NO.SendMessage("OnPress", true);
			}
		}
	}

	/// <summary>
	/// Returns to the title screen from the menu. The time is stored, and Update requires 0.5 s on
	/// the title before a key opens the menu again. Menu panels and player-count buttons are hidden
	/// and the state becomes Principal. Map camera blur is removed.
	/// </summary>
	private void MostrarPantallaTitulo()
	{
		timeInMainScreen = Time.time;
		menuStarted = false;
		_panelMainScreen.SetActive(true);
		_panelMainScreen2.SetActive(false);
		_transparentBackground.SetActive(false);
		demoRapida.SetActive(false);
		demoCompleta.SetActive(false);
		_logoMENU.SetActive(false);
		mainScreen.SetActive(true);
		playerNum1.SetActive(false);
		playerNum2.SetActive(false);
		playerNum3.SetActive(false);
		howManyPlayers.SetActive(false);
		backButton2.SetActive(false);
		mainMenu = MainMenu.Principal;
		if (!versionFeria)
		{
			opciones.SetActive(false);
		}
		if (cameraMapa.activeSelf)
		{
			DestroyBlur(cameraMapa);
		}
	}

	/// <summary>
	/// Adds a blur effect only if the object has none, so repeated pauses do not stack effects:
	/// downsample 1, size 3, two iterations, standard Gauss.
	/// </summary>
	private void AddBlur(GameObject go)
	{
		Blur blur = (Blur) go.GetComponent(typeof (Blur));
		if (blur == null)
		{
			blur = (Blur) go.AddComponent(typeof (Blur));
			blur.downsample = 1;
			blur.blurSize = 3f;
			blur.blurIterations = 2;
			blur.blurType = Blur.BlurType.StandardGauss;
			blur.blurShader = blurShader;
		}
	}

	/// <summary>
	/// Removes the blur effect if present. Objects without one are left alone.
	/// </summary>
	private static void DestroyBlur(GameObject go)
	{
		Blur blur = (Blur) go.GetComponent(typeof (Blur));
		if (blur != null)
		{
			Destroy(blur);
		}
	}

	/// <summary>
	/// Moves a button's BoxCollider centre on x. The menus use 5000 while Action is held and 0
	/// after release. The object must have a BoxCollider.
	/// </summary>
	private static void SetColliderCenterX(GameObject go, float x)
	{
		BoxCollider box = go.collider as BoxCollider;
		Vector3 center = box.center;
		center.x = x;
		box.center = center;
	}

	/// <summary>
	/// Asks before copying over a slot that is in use. Only the target slot is shown, with its
	/// details, under the "overwrite" text, and "yes" is highlighted. SalirYa performs the copy on
	/// "yes", and No cancels back to the slot list.
	/// </summary>
	public override void ConfirmarSobreescribir()
	{
		mainMenu = MainMenu.ConfirmarSobreescribir;
		si = true;
		((Profile) profile1.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
		((Profile) profile2.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
		((Profile) profile3.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
		if (menuItemSelected == 0)
		{
			profile2.SetActive(false);
			profile3.SetActive(false);
			((Profile) profile1.GetComponent(typeof (Profile))).ShowOnlyDetails();
		}
		else if (menuItemSelected == 1)
		{
			profile1.SetActive(false);
			profile3.SetActive(false);
			((Profile) profile2.GetComponent(typeof (Profile))).ShowOnlyDetails();
		}
		else if (menuItemSelected == 2)
		{
			profile1.SetActive(false);
			profile2.SetActive(false);
			((Profile) profile3.GetComponent(typeof (Profile))).ShowOnlyDetails();
		}
		seguroPartida.SetActive(true);
		seguroPartida.SendMessage("SetKey", "overwrite");
		windowBack.SetActive(true);
		_logoMENU.SetActive(false);
		_transparentBackground.SetActive(false);
		dondePartida.SetActive(false);
		SI.SetActive(true);
		NO.SetActive(true);
		backButton3.SetActive(false);
		SI.SendMessage("OnHover", true);
	}

	/// <summary>
	/// Action on a corner box in delete or copy mode. In delete mode it opens the delete
	/// confirmation, and SalirYa deletes. In copy mode it marks the chosen slot as the source and
	/// moves to target selection. In target selection, an empty target is copied into at once, and
	/// a used target asks for confirmation first.
	/// </summary>
	public override IEnumerator BorraCopiaYa()
	{
		if (mainMenu == MainMenu.BorrarPartida)
		{
			mainMenu = MainMenu.ConfirmarBorrar;
			si = true;
			((Profile) profile1.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
			((Profile) profile2.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
			((Profile) profile3.GetComponent(typeof (Profile))).cornerBox.SetActive(false);
			if (menuItemSelected == 0)
			{
				profile2.SetActive(false);
				profile3.SetActive(false);
				((Profile) profile1.GetComponent(typeof (Profile))).ShowOnlyDetails();
			}
			else if (menuItemSelected == 1)
			{
				profile1.SetActive(false);
				profile3.SetActive(false);
				((Profile) profile2.GetComponent(typeof (Profile))).ShowOnlyDetails();
			}
			else if (menuItemSelected == 2)
			{
				profile1.SetActive(false);
				profile2.SetActive(false);
				((Profile) profile3.GetComponent(typeof (Profile))).ShowOnlyDetails();
			}
			seguroPartida.SetActive(true);
			seguroPartida.SendMessage("SetKey", "seguroPartida");
			windowBack.SetActive(true);
			_logoMENU.SetActive(false);
			_transparentBackground.SetActive(false);
			whatPartida.SetActive(false);
			SI.SetActive(true);
			NO.SetActive(true);
			backButton3.SetActive(false);
			SI.SendMessage("OnHover", true);
		}
		else if (mainMenu == MainMenu.CopiarPartida)
		{
			mainMenu = MainMenu.DondeCopiar;
			Profile profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
			Profile profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
			Profile profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
			if (menuItemSelected == 0)
			{
				profilez1.cornerBox.SendMessage("Hide");
				// Setting ready to false is how the source is marked. The copy calls later take
				// the slot that is not ready as the source.
				profilez1.ready = false;
				profilez1.DisableProfile();
				profilez2.EnableProfile();
				profilez3.EnableProfile();
				profilez1.cornerBox.SetActive(false);
				profilez2.cornerBox.SetActive(true);
				profilez3.cornerBox.SetActive(true);
				((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
				((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
				((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
				profilez2.cornerBox.SendMessage("Show");
				profilez2.cornerBox.SendMessage("OnHover", true);
				profilez3.cornerBox.SendMessage("Hide");
				// The first highlighted target is the first other slot: a source of 0 highlights
				// slot 1, and a source of 1 or 2 highlights slot 0.
				menuItemSelected = 1;
			}
			else if (menuItemSelected == 1)
			{
				profilez2.cornerBox.SendMessage("Hide");
				profilez2.ready = false;
				profilez2.DisableProfile();
				profilez1.EnableProfile();
				profilez3.EnableProfile();
				profilez1.cornerBox.SetActive(true);
				profilez2.cornerBox.SetActive(false);
				profilez3.cornerBox.SetActive(true);
				((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
				((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
				((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
				profilez1.cornerBox.SendMessage("Show");
				profilez1.cornerBox.SendMessage("OnHover", true);
				profilez3.cornerBox.SendMessage("Hide");
				menuItemSelected = 0;
			}
			else if (menuItemSelected == 2)
			{
				profilez3.cornerBox.SendMessage("Hide");
				profilez3.ready = false;
				profilez3.DisableProfile();
				profilez1.EnableProfile();
				profilez2.EnableProfile();
				profilez1.cornerBox.SetActive(true);
				profilez2.cornerBox.SetActive(true);
				profilez3.cornerBox.SetActive(false);
				((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
				((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
				((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
				profilez1.cornerBox.SendMessage("Show");
				profilez1.cornerBox.SendMessage("OnHover", true);
				profilez2.cornerBox.SendMessage("Hide");
				menuItemSelected = 0;
			}
			whatPartidaCopiar.SetActive(false);
			dondePartida.SetActive(true);
			backButton3.SetActive(true);
		}
		else if (mainMenu == MainMenu.DondeCopiar)
		{
			Profile profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
			Profile profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
			Profile profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
			if (menuItemSelected == 0)
			{
				if (profilez1.IsUsed())
				{
					ConfirmarSobreescribir();
				}
				else
				{
					profile1.SetActive(false);
					profile2.SetActive(false);
					profile3.SetActive(false);
					spinWheel.SetActive(true);
					dondePartida.SetActive(false);
					if (!profilez2.ready)
					{
						yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(2, 1));
					}
					else
					{
						yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(3, 1));
					}
					profilez1.ready = false;
					profilez2.ready = false;
					profilez3.ready = false;
					// After the copy, Volver still sees DondeCopiar and profiles that are not
					// ready, so it rebuilds the slot list in loading state.
					Volver();
				}
			}
			else if (menuItemSelected == 1)
			{
				if (profilez2.IsUsed())
				{
					ConfirmarSobreescribir();
				}
				else
				{
					profile1.SetActive(false);
					profile2.SetActive(false);
					profile3.SetActive(false);
					spinWheel.SetActive(true);
					dondePartida.SetActive(false);
					if (!profilez1.ready)
					{
						yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(1, 2));
					}
					else
					{
						yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(3, 2));
					}
					profilez1.ready = false;
					profilez2.ready = false;
					profilez3.ready = false;
					Volver();
				}
			}
			else if (menuItemSelected == 2)
			{
				if (profilez3.IsUsed())
				{
					ConfirmarSobreescribir();
				}
				else
				{
					profile1.SetActive(false);
					profile2.SetActive(false);
					profile3.SetActive(false);
					spinWheel.SetActive(true);
					dondePartida.SetActive(false);
					if (!profilez1.ready)
					{
						yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(1, 3));
					}
					else
					{
						yield return StartCoroutine_Auto(SavingSystem.Instance().Copy(2, 3));
					}
					profilez1.ready = false;
					profilez2.ready = false;
					profilez3.ready = false;
					Volver();
				}
			}
		}
	}

	/// <summary>
	/// Enters delete mode. Slots shrink to 2.3 and show their corner boxes, and the first used slot
	/// becomes the selection. Unused slots are disabled and the slot colliders switched off. The
	/// other buttons are replaced by back and the delete heading. EligePartida switches the
	/// colliders back on.
	/// </summary>
	public override void BorrarPerfil()
	{
		mainMenu = MainMenu.BorrarPartida;
		profile1.SetActive(true);
		profile2.SetActive(true);
		profile3.SetActive(true);
		profile1.transform.localScale = new Vector3(2.3f, 2.3f, 2.2f);
		profile2.transform.localScale = new Vector3(2.3f, 2.3f, 2.2f);
		profile3.transform.localScale = new Vector3(2.3f, 2.3f, 2.2f);
		Profile profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
		Profile profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
		Profile profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
		profilez1.cornerBox.SetActive(true);
		profilez2.cornerBox.SetActive(true);
		profilez3.cornerBox.SetActive(true);
		Debug.Log("Borrar Perfil");
		if (profilez1.IsUsed())
		{
			Debug.Log("P1 is Used");
			((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
			((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			profilez1.cornerBox.SendMessage("Show");
			profilez1.cornerBox.SendMessage("OnHover", true);
			profilez2.cornerBox.SendMessage("Hide");
			profilez3.cornerBox.SendMessage("Hide");
			menuItemSelected = 0;
		}
		else if (profilez2.IsUsed())
		{
			Debug.Log("P2 is Used");
			((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
			((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			profilez2.cornerBox.SendMessage("Show");
			profilez2.cornerBox.SendMessage("OnHover", true);
			profilez1.cornerBox.SendMessage("Hide");
			profilez3.cornerBox.SendMessage("Hide");
			menuItemSelected = 1;
		}
		else if (profilez3.IsUsed())
		{
			Debug.Log("P3 is Used");
			((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
			profilez3.cornerBox.SendMessage("Show");
			profilez3.cornerBox.SendMessage("OnHover", true);
			profilez1.cornerBox.SendMessage("Hide");
			profilez2.cornerBox.SendMessage("Hide");
			menuItemSelected = 2;
		}
		if (!profilez1.IsUsed())
		{
			Debug.Log("P1 is not used");
			profilez1.DisableProfile();
		}
		if (!profilez2.IsUsed())
		{
			Debug.Log("P2 is not used");
			profilez2.DisableProfile();
		}
		if (!profilez3.IsUsed())
		{
			Debug.Log("P3 is not used");
			profilez3.DisableProfile();
		}
		Debug.Log(profilez1.IsUsed() + ", " + profilez2.IsUsed() + ", " + profilez3.IsUsed());
		profile1.collider.enabled = false;
		profile2.collider.enabled = false;
		profile3.collider.enabled = false;
		backButton1.SetActive(false);
		backButton3.SetActive(true);
		deleteButton.SetActive(false);
		copyButton.SetActive(false);
		selectGame.SetActive(false);
		whatPartida.SetActive(true);
	}

	/// <summary>
	/// Enters copy mode in the same way as delete mode, with CopiarPartida as the state and the
	/// copy heading shown instead. BorraCopiaYa then takes the selected used slot as the copy
	/// source.
	/// </summary>
	public override void CopiarPerfil()
	{
		mainMenu = MainMenu.CopiarPartida;
		profile1.SetActive(true);
		profile2.SetActive(true);
		profile3.SetActive(true);
		profile1.transform.localScale = new Vector3(2.3f, 2.3f, 2.2f);
		profile2.transform.localScale = new Vector3(2.3f, 2.3f, 2.2f);
		profile3.transform.localScale = new Vector3(2.3f, 2.3f, 2.2f);
		Profile profilez1 = (Profile) profile1.GetComponent(typeof (Profile));
		Profile profilez2 = (Profile) profile2.GetComponent(typeof (Profile));
		Profile profilez3 = (Profile) profile3.GetComponent(typeof (Profile));
		profilez1.cornerBox.SetActive(true);
		profilez2.cornerBox.SetActive(true);
		profilez3.cornerBox.SetActive(true);
		Debug.Log("Copiar Perfil");
		if (profilez1.IsUsed())
		{
			Debug.Log("P1 is Used");
			((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
			((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			profilez1.cornerBox.SendMessage("Show");
			profilez1.cornerBox.SendMessage("OnHover", true);
			profilez2.cornerBox.SendMessage("Hide");
			profilez3.cornerBox.SendMessage("Hide");
			menuItemSelected = 0;
		}
		else if (profilez2.IsUsed())
		{
			Debug.Log("P2 is Used");
			((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
			((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			profilez2.cornerBox.SendMessage("Show");
			profilez2.cornerBox.SendMessage("OnHover", true);
			profilez1.cornerBox.SendMessage("Hide");
			profilez3.cornerBox.SendMessage("Hide");
			menuItemSelected = 1;
		}
		else if (profilez3.IsUsed())
		{
			Debug.Log("P3 is Used");
			((CornerBox) profilez1.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez2.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = false;
			((CornerBox) profilez3.cornerBox.GetComponent(typeof (CornerBox))).seleccionado = true;
			profilez3.cornerBox.SendMessage("Show");
			profilez3.cornerBox.SendMessage("OnHover", true);
			profilez1.cornerBox.SendMessage("Hide");
			profilez2.cornerBox.SendMessage("Hide");
			menuItemSelected = 2;
		}
		if (!profilez1.IsUsed())
		{
			Debug.Log("P1 is not used");
			profilez1.DisableProfile();
		}
		if (!profilez2.IsUsed())
		{
			Debug.Log("P2 is not used");
			profilez2.DisableProfile();
		}
		if (!profilez3.IsUsed())
		{
			Debug.Log("P3 is not used");
			profilez3.DisableProfile();
		}
		Debug.Log(profilez1.IsUsed() + ", " + profilez2.IsUsed() + ", " + profilez3.IsUsed());
		profile1.collider.enabled = false;
		profile2.collider.enabled = false;
		profile3.collider.enabled = false;
		backButton1.SetActive(false);
		backButton3.SetActive(true);
		deleteButton.SetActive(false);
		copyButton.SetActive(false);
		selectGame.SetActive(false);
		whatPartida.SetActive(false);
		whatPartidaCopiar.SetActive(true);
	}
	#endregion
}
