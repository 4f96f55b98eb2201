using System;
using UnityEngine;

/// <summary>
/// The resolution list of the options screen: the screen's modes, smallest first.
/// </summary>
[Serializable]
public class UIResolutionList : UIOptionList
{
	public virtual void Establecer(Resolution r)
	{
		// A stored size that the screen does not list is shown as it is; Down then starts
		// from the first mode.
		indice = Array.FindIndex(Screen.resolutions, m => m.width == r.width && m.height == r.height);
		label.SendMessage("SetText", r.width + "x" + r.height);
	}

	public override int Entradas()
	{
		return Screen.resolutions.Length;
	}

	public override string Nombre(int i)
	{
		return Screen.resolutions[i].width + "x" + Screen.resolutions[i].height;
	}

	public override void Elegir(int i)
	{
		Menu().SetResolution(Screen.resolutions[i]);
	}
}
