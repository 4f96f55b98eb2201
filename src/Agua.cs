using UnityEngine;

/// <summary>
/// The level's water (the penguin tests it itself, by its layer): a rabbit that comes in drowns;
/// a turtle swims while it is in it (Agua) and stops when it leaves (NoAgua).
/// </summary>
[System.Serializable]
public class Agua : MonoBehaviour {

	public virtual void OnTriggerEnter(Collider other)
	{
		IBPlayer jugador = (IBPlayer)other.GetComponent(typeof(IBPlayer));
		if (jugador is Rabbit)
			jugador.Ahogar();
		else if (jugador)
			jugador.Agua();
	}

	public virtual void OnTriggerExit(Collider other)
	{
		IBPlayer jugador = (IBPlayer)other.GetComponent(typeof(IBPlayer));
		if (jugador)
			jugador.NoAgua();
	}
}
