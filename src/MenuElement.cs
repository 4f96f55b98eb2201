/*
 * Links a menu entry to its root Options and to neighbouring entries.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuElement : MonoBehaviour
{
	public Options rootMenu;
	
	public GameObject elementoArriba;
	
	public GameObject elementoAbajo;
	
	public GameObject elementoIzquierda;
	
	public GameObject elementoDerecha; 	
}
