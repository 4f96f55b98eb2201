using System;
using UnityEngine;

/// <summary>
/// The popup list of an option on the options screen. A click opens it and a second click, or
/// leaving the option, closes it; while it is open Up and Down move along its entries and choose
/// each one at once. Its label shows the entry chosen.
/// </summary>
[Serializable]
public class UIOptionList : MonoBehaviour
{
	public GameObject label;
	public bool abierta;
	protected int indice;

	public virtual int Entradas()
	{
		return 0;
	}

	public virtual string Nombre(int i)
	{
		return "";
	}

	public virtual void Elegir(int i)
	{
	}

	public virtual Options Menu()
	{
		return ((MenuElement) GetComponent(typeof(MenuElement))).rootMenu;
	}

	public virtual void Mostrar(int i)
	{
		indice = i;
		label.SendMessage("SetText", Nombre(i));
	}

	public virtual void Abrir(bool a)
	{
		abierta = a;
		Menu().popup = a;
	}

	public virtual void OnClick()
	{
		Abrir(!abierta);
	}

	public virtual void OnSelect(bool seleccionada)
	{
		if (!seleccionada)
			Abrir(false);
	}

	public virtual void Up()
	{
		Mover(indice - 1);
	}

	public virtual void Down()
	{
		Mover(indice + 1);
	}

	public virtual void Mover(int i)
	{
		// The list stops at its first and last entries.
		if (i >= 0 && i < Entradas())
		{
			Mostrar(i);
			Elegir(i);
		}
	}
}
