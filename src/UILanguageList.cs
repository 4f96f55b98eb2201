using System;
using UnityEngine;

/// <summary>
/// The language list of the options screen, its entries in the order of Language.
/// </summary>
[Serializable]
public class UILanguageList : UIOptionList
{
	protected static string[] nombres = {"español", "english", "français", "português", "deutsch", "italiano"};

	public virtual void Establecer(string nombre)
	{
		Mostrar(Array.IndexOf(nombres, nombre));
	}

	public override int Entradas()
	{
		return nombres.Length;
	}

	public override string Nombre(int i)
	{
		return nombres[i];
	}

	public override void Elegir(int i)
	{
		Menu().SetLanguage((Language) i);
	}
}
