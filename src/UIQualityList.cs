using System;
using UnityEngine;

/// <summary>
/// The quality list of the options screen: the quality levels by name, lowest first.
/// </summary>
[Serializable]
public class UIQualityList : UIOptionList
{
	public virtual void Establecer(int nivel)
	{
		Mostrar(nivel);
	}

	public override int Entradas()
	{
		return QualitySettings.names.Length;
	}

	public override string Nombre(int i)
	{
		return QualitySettings.names[i];
	}

	public override void Elegir(int i)
	{
		Menu().SetQualityLevel(i);
	}
}
