/*
 * Drives one save-slot card in a profile picker. CheckUsed asks SavingSystem whether the slot
 * holds a save. For a used slot, ShowUsed loads it, fills the percent, lives and sun labels, and
 * schedules a level preview that LateUpdate renders two frames later. For an empty slot, ShowNew
 * shows the new label and calls QuitarTextura at once. QuitarTextura on profiles 1 and 2 sets the
 * right neighbour's refresh to 1, so slots are checked one after another. Profile 1 keeps itself
 * and both neighbours parked at x 5000 until all three are ready, then moves them to their
 * startPositionx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Profile : MonoBehaviour
{
	/// <summary>
	/// Filled lazily in Awake, CheckUsed and ShowUsed, so whichever of these runs first finds the
	/// singletons without relying on call order.
	/// </summary>
	private MainScript mainScript;
	private SavingSystem savingSystem;
	public GameObject newLabel;
	public GameObject percentLabel;
	public GameObject corazon;
	public GameObject sol;
	public GameObject corazonLabel;
	public GameObject solLabel;
	public GameObject textura;
	public GameObject border;
	public Profile elementoIzquierda;
	public Profile elementoDerecha;
	/// <summary>
	/// Set true by ShowUsed and false by ShowNew; QuitarTextura, ShowAllAgain, DisableProfile and
	/// EnableProfile choose their branch by it.
	/// </summary>
	private Boolean used;
	
	private SavingSystem.Partida partida;
	
	/// <summary>
	/// Step counter read by LateUpdate: 1 re-runs CheckUsed, 2 waits one frame, 3 renders the
	/// preview, 0 is idle.
	/// </summary>
	private int refresh;
	/// <summary>
	/// Set by QuitarTextura; profile 1 moves the row on screen only after its own flag and both
	/// neighbours' flags are true.
	/// </summary>
	public bool ready;
	public int profileNumber;
	/// <summary>
	/// Local x the card is moved to by profile 1 once the row is ready; the parked value 5000 is a
	/// world x, so the two are in different spaces.
	/// </summary>
	public float startPositionx;

	public GameObject cornerBox;

	/// <summary>
	/// Parks the card far off screen in world space so it stays hidden while its contents load.
	/// </summary>
	public virtual void Awake ()
	{
		Vector3 position = transform.position;
		position.x = 5000;
		transform.position = position;
		// Unity's Object bool test is false for a null or destroyed reference, so the singleton is
		// fetched only when the field is empty.
		mainScript = !mainScript ? MainScript.Instance() : mainScript;
		savingSystem = !savingSystem ? SavingSystem.Instance() : savingSystem;
	}

	public virtual void CheckUsed ()
	{
		// Clears any pending re-check or render, so a render scheduled by an earlier ShowUsed is
		// dropped.
		refresh = 0;
		mainScript = !mainScript ? MainScript.Instance() : mainScript;
		savingSystem = !savingSystem ? SavingSystem.Instance() : savingSystem;
		if (savingSystem.IsProfileUsed(profileNumber))
		StartCoroutine_Auto(ShowUsed ());
		else
		ShowNew ();
	}

	public virtual bool IsUsed ()
	{
		return used;
	}

	public virtual SavingSystem.Partida GetPartida ()
	{
		return partida;
	}

	public virtual void OnEnable ()
	{
		// Only profile 1 starts the loading chain, and only while it is not yet ready, so
		// re-enabling a finished row does not reload it.
		if (profileNumber == 1 && !ready)
		{
			Vector3 position = transform.position;
			position.x = 5000;
			transform.position = position;
			Vector3 leftPosition = elementoIzquierda.transform.position;
			leftPosition.x = 5000;
			elementoIzquierda.transform.position = leftPosition;
			Vector3 rightPosition = elementoDerecha.transform.position;
			rightPosition.x = 5000;
			elementoDerecha.transform.position = rightPosition;
			CheckUsed ();
		}
	}

	public virtual IEnumerator ShowUsed ()
	{
		mainScript = !mainScript ? MainScript.Instance() : mainScript;
		savingSystem = !savingSystem ? SavingSystem.Instance() : savingSystem;
		newLabel.SetActive(false);
		percentLabel.SetActive(true);
		corazon.SetActive(true);
		sol.SetActive(true);
		corazonLabel.SetActive(true);
		solLabel.SetActive(true);
		textura.SetActive(true);
		border.SetActive(true);
		// Waits for the load coroutine to finish; GetPartida is read right after because
		// SavingSystem returns the save it last loaded.
		yield return StartCoroutine_Auto(savingSystem.LoadPartida(profileNumber));
		partida = savingSystem.GetPartida();
		int soles = 0;
		int completados = 0;
		int lunas = 0;
		int perfectos = 0;
		// Counts the true entries in the sun array.
		IEnumerator solesEnumerator = UnityRuntimeServices.GetEnumerator(partida.soles);
		while (solesEnumerator.MoveNext())
		{
			bool s = RuntimeServices.UnboxBoolean(solesEnumerator.Current);
			if (s)
			soles++;
		}
		// Any score above 0 counts as completed; from index 1 on, a score above the z value of
		// that level's record also counts as perfect, while index 0 is never counted as perfect.
		int index = 0;
		while (index < Enumerable.Count<int>(partida.misRecords))
		{
			int puntos = partida.misRecords[index];
			if (puntos > 0)
			completados++;
			if (index > 0)
			if (!(puntos <= LevelLoader.Instance().GetRecord(index).z))
			perfectos++;
			index++;
		}
		IEnumerator lunasEnumerator = UnityRuntimeServices.GetEnumerator(partida.lunas);
		while (lunasEnumerator.MoveNext())
		{
			bool s = RuntimeServices.UnboxBoolean(lunasEnumerator.Current);
			if (s)
			lunas++;
		}
		// Example: 10 completed, 4 suns, 2 moons and 3 perfect give 3 + 0.6 + 2.5 + 0.6 = 6.7,
		// which Mathf.Floor turns into 6%.
		float percentFloat = completados * 0.3f + soles * 0.15f + lunas * 1.25f + perfectos * 0.2f;
		int percent = (int) Mathf.Floor(percentFloat);
		percentLabel.SendMessage("SetText", percent + "%");
		// A negative lives value is shown as x5.
		corazonLabel.SendMessage("SetText", "x" + (partida.vidas < 0 ? 5 : partida.vidas));
		solLabel.SendMessage("SetText", "x" + soles);
		used = true;
		// Schedules the preview render rather than drawing it here.
		ShowLevel ();
	}

	public virtual void ShowLevel ()
	{
		refresh = 2;
	}

	public virtual void LateUpdate ()
	{
		// Runs the re-check that a left neighbour requested through QuitarTextura.
		if (refresh == 1)
		{
			CheckUsed ();
			refresh = 0;
		}
		// The else means a 2 becomes 3 in this call and renders only on the next LateUpdate, which
		// leaves one whole frame between ShowLevel and RenderTextura.
		if (refresh == 2)
		refresh++;
		else
		{
			if (refresh == 3)
			{
				refresh = 0;
				RenderTextura ();
			}
		}
		if (profileNumber == 1 && ready)
		{
			// A world x above 1000 means the card is still parked, so the move happens once, when
			// all three cards are ready.
			if (!(transform.position.x <= 1000) && elementoDerecha.ready && elementoIzquierda.ready)
			{
				Debug.Log("Reubicando " + elementoIzquierda + " a " + elementoIzquierda.startPositionx);
				Debug.Log("Reubicando " + elementoDerecha + " a " + elementoDerecha.startPositionx);
				Vector3 position = transform.localPosition;
				position.x = startPositionx;
				transform.localPosition = position;
				Vector3 leftPosition = elementoIzquierda.gameObject.transform.localPosition;
				leftPosition.x = elementoIzquierda.startPositionx;
				elementoIzquierda.gameObject.transform.localPosition = leftPosition;
				Vector3 rightPosition = elementoDerecha.gameObject.transform.localPosition;
				rightPosition.x = elementoDerecha.startPositionx;
				elementoDerecha.gameObject.transform.localPosition = rightPosition;
			}
		}
	}

	/// <summary>
	/// Loads the saved level with its time of day so the textura object can render it. The saved
	/// dayIndex is 1-based: a value of 0 becomes -1 and wraps to the last entry, and values past
	/// the end wrap by modulo. For example, with 4 entries a dayIndex of 6 gives 5 % 4 = 1.
	/// </summary>
	public virtual void RenderTextura ()
	{
		GroundScript.TimeOfDay timeOfDay = default(GroundScript.TimeOfDay);
		int index = GetPartida().dayIndex - 1;
		int count = Enumerable.Count<GroundScript.TimeOfDay>(mainScript.GetDayArray());
		if (index < 0)
		index = count - 1;
		timeOfDay = mainScript.GetDayArray()[index % count];
		LevelLoader.Instance().LoadLevelOnly(timeOfDay, GetPartida().level);
		// Turns on the main camera with a skybox clear before the render is requested.
		Camera cam = (Camera) mainScript.gameObject.GetComponent(typeof(Camera));
		cam.enabled = true;
		cam.clearFlags = CameraClearFlags.Skybox;
		Debug.Log("Antes del mesaje " + profileNumber + " = " + Time.realtimeSinceStartup);
		textura.SendMessage("StartRenderTexture");
	}

	/// <summary>
	/// Marks this card as finished. For a used slot it also sets mainScript.quitarTextura. Profiles
	/// 1 and 2 set their right neighbour's refresh to 1, so that neighbour runs CheckUsed on its
	/// next LateUpdate, giving the order 1, 2, 3.
	/// </summary>
	public virtual void QuitarTextura ()
	{
		if (used)
		mainScript.quitarTextura = true;
		ready = true;
		Debug.Log("Quitar Textura " + profileNumber);
		if (profileNumber == 1 || profileNumber == 2)
		elementoDerecha.refresh = 1;
	}

	/// <summary>
	/// Turns the card into an enlarged details panel at fixed local coordinates. The x equals
	/// profile 2's column, and the card keeps no frame or percent. Its collider is disabled so it
	/// cannot be selected.
	/// </summary>
	public virtual void ShowOnlyDetails ()
	{
		transform.Find("Background").gameObject.SetActive(false);
		transform.Find("Numero").gameObject.SetActive(false);
		border.SetActive(false);
		percentLabel.SetActive(false);
		Vector3 position = transform.localPosition;
		position.x = 32.59604f;
		transform.localPosition = position;
		position = transform.localPosition;
		position.y = 68.5f;
		transform.localPosition = position;
		collider.enabled = false;
		transform.localScale = new Vector3(3.3f, 3.3f, 2.2f);
	}

	/// <summary>
	/// Restores the grid layout. Percent and border come back only for used slots. The x is chosen
	/// by profileNumber, and any other number keeps its current x.
	/// </summary>
	public virtual void ShowAllAgain ()
	{
		transform.Find("Background").gameObject.SetActive(true);
		transform.Find("Numero").gameObject.SetActive(true);
		if (used)
		{
			percentLabel.SetActive(true);
			border.SetActive(true);
		}
		Vector3 position;
		if (profileNumber == 1)
		{
			position = transform.localPosition;
			position.x = -376.7585f;
			transform.localPosition = position;
		}
		else if (profileNumber == 2)
		{
			position = transform.localPosition;
			position.x = 32.59604f;
			transform.localPosition = position;
		}
		else if (profileNumber == 3)
		{
			position = transform.localPosition;
			position.x = 441.5523f;
			transform.localPosition = position;
		}
		transform.localScale = new Vector3(2.75f, 2.75f, 2.2f);
		position = transform.localPosition;
		position.y = -225.8917f;
		transform.localPosition = position;
		collider.enabled = true;
	}

	/// <summary>
	/// Dims every visible part to half grey and half alpha, pushes the icons and preview to z 4.5,
	/// and disables the corner box collider so that slot cannot be picked.
	/// </summary>
	public virtual void DisableProfile ()
	{
		Debug.Log("Desactivando... " + gameObject.name);
		if (!used)
		{
			transform.Find("Background").gameObject.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			if (newLabel.activeSelf)
			newLabel.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			transform.Find("Numero").gameObject.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			cornerBox.collider.enabled = false;
		}
		else
		{
			transform.Find("Background").gameObject.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			transform.Find("Numero").gameObject.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			percentLabel.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			Vector3 corazonPosition = corazon.transform.localPosition;
			corazonPosition.z = 4.5f;
			corazon.transform.localPosition = corazonPosition;
			corazonLabel.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			Vector3 solPosition = sol.transform.localPosition;
			solPosition.z = 4.5f;
			sol.transform.localPosition = solPosition;
			solLabel.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			Vector3 texturaPosition = textura.transform.localPosition;
			texturaPosition.z = 4.5f;
			textura.transform.localPosition = texturaPosition;
			border.SendMessage("SetColor", new Vector4(0.5f, 0.5f, 0.5f, 0.5f));
			cornerBox.collider.enabled = false;
		}
	}

	/// <summary>
	/// Reverses DisableProfile with full colours and icons back at negative z; the preview goes to
	/// -5, slightly in front of the icons at -4.5.
	/// </summary>
	public virtual void EnableProfile ()
	{
		Debug.Log("Activando... " + gameObject.name);
		if (!used)
		{
			transform.Find("Background").gameObject.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
			if (newLabel.activeSelf)
			newLabel.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
			transform.Find("Numero").gameObject.SendMessage("SetColor", new Vector4(0f, 0.5568f, 1f, 1f));
			cornerBox.collider.enabled = true;
		}
		else
		{
			transform.Find("Background").gameObject.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
			transform.Find("Numero").gameObject.SendMessage("SetColor", new Vector4(0f, 0.5568f, 1f, 1f));
			percentLabel.SendMessage("SetColor", new Vector4(1f, 0.7647f, 0f, 1f));
			Vector3 corazonPosition = corazon.transform.localPosition;
			corazonPosition.z = -4.5f;
			corazon.transform.localPosition = corazonPosition;
			corazonLabel.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
			Vector3 solPosition = sol.transform.localPosition;
			solPosition.z = -4.5f;
			sol.transform.localPosition = solPosition;
			solLabel.SendMessage("SetColor", new Vector4(1f, 0.9647f, 0f, 1f));
			Vector3 texturaPosition = textura.transform.localPosition;
			texturaPosition.z = -5f;
			textura.transform.localPosition = texturaPosition;
			border.SendMessage("SetColor", new Vector4(1f, 1f, 1f, 1f));
			cornerBox.collider.enabled = true;
		}
	}

	/// <summary>
	/// An empty slot has no preview to render, so QuitarTextura runs immediately to mark it ready
	/// and pass the chain to the right neighbour.
	/// </summary>
	public virtual void ShowNew ()
	{
		newLabel.SetActive(true);
		percentLabel.SetActive(false);
		corazon.SetActive(false);
		sol.SetActive(false);
		corazonLabel.SetActive(false);
		solLabel.SetActive(false);
		textura.SetActive(false);
		border.SetActive(false);
		used = false;
		QuitarTextura ();
	}
}
