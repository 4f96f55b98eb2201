using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Makes each bomb's fuse when a level is loaded: a rope from the bomb's top to its end point,
/// handed to the bomb, with the flame lit at its tip.
/// </summary>
[System.Serializable]
public class CreadorDeMechas : MonoBehaviour {

	/// <summary>
	/// paquete holds "x,y,z,x,y,z,/bombName" (the fuse's start and end) and the bomb itself.
	/// </summary>
	public virtual void InitConPosiciones(List<object> paquete)
	{
		string[] args = ((string)paquete[0]).Split(',');
		CultureInfo cultura = new CultureInfo("en-US");
		Vector3 inicio = new Vector3(float.Parse(args[0], cultura), float.Parse(args[1], cultura), float.Parse(args[2], cultura));
		Vector3 fin = new Vector3(float.Parse(args[3], cultura), float.Parse(args[4], cultura), float.Parse(args[5], cultura));
		GameObject bomb = (GameObject)paquete[1];
		Bomba bomba = (Bomba)bomb.GetComponent(typeof(Bomba));

		GameObject cuerda = new GameObject("Mecha" + bomb.name.Substring(5));
		cuerda.tag = "Cuerda";
		Mecha mecha = (Mecha)cuerda.AddComponent(typeof(Mecha));

		GameObject fuego = Instantiate(Resources.Load("Prefabs/Llama"), fin, Quaternion.identity) as GameObject;
		fuego.SetActive(true);
		Llama llama = (Llama)fuego.GetComponent(typeof(Llama));
		llama.SetBomba(bomba);
		// Lengths reach the flame as percentages of the whole fuse, so the whole fuse is 100/100.
		llama.SetMaximumLength(1f);

		mecha.Init(bomba, inicio, fin, llama);
		bomba.SetMecha(cuerda);
	}
}
